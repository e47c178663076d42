using UnityEngine;

/// <summary>
/// Forwards both collisions and trigger entries to Game_LM.main, passing this part and the other
/// object's GameObject.
/// </summary>
public class StickPart_LM : MonoBehaviour
{
    public LayerMask airMask;
    Collider2D col;

    void Start()
    {
        col = GetComponent<Collider2D>();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        Game_LM.main.HandlePartCollision(gameObject, col.gameObject);
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        Game_LM.main.HandlePartCollision(gameObject, col.gameObject);
    }
}
