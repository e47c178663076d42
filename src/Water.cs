using UnityEngine;

/// <summary>
/// Plays its attached AudioSource whenever a trigger collider on an object named "root_spine"
/// enters.
/// </summary>
public class Water : MonoBehaviour
{
    AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.name == "root_spine")
        {
            audioSource.Play();
        }
    }
}
