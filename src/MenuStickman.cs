/*
 * Waits 2.2 seconds, then applies a clockwise torque each frame until about one second of frame
 * time has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuStickman : MonoBehaviour
{
    Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        StartCoroutine(start());
    }

    IEnumerator start()
    {
        yield return new WaitForSeconds(2.2f);
        float t = 0;
        while(t < 1)
        {
            t += Time.deltaTime;
            rb.AddTorque(-11);
            yield return new WaitForEndOfFrame();
        }
    }
}
