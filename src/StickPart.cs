using UnityEngine;

/// <summary>
/// Hands every collision of this body part to Game.main, along with its own GameObject. A breaking
/// joint on "r_arm2" calls Grab(false).
/// </summary>
public class StickPart : MonoBehaviour
{
    public LayerMask airMask;
    Collider2D col;

    void Start()
    {
        col = GetComponent<Collider2D>();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        Game.main.HandlePartCollision(gameObject, col);
    }
    void OnJointBreak2D(Joint2D joint)
    {
        if (gameObject.name == "r_arm2")
        {
            Game.main.Grab(false);
        }
    }
}
