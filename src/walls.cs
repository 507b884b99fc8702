/*
 * Moves the object right and up each frame Space is held while touching a Wall-tagged collider;
 * the collision callbacks set and clear the contact flag.
 */
using UnityEngine;

public class walls : MonoBehaviour
{
    public float speed;
    public float jump = 20f;
    public bool isGrounded = true;
    public Rigidbody rb;

    public bool Walll;
    public float Speed_wall, Speed_wall_Jump;
    public bool Movee;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        // Translate uses local space, so right is relative to the object's facing.
        if (Input.GetKey(KeyCode.Space) && Walll == true)
        {
            Walll = true;
            // Both steps scale by frame time.
            transform.Translate(Vector3.right * Speed_wall * Time.deltaTime);
            transform.Translate(Vector3.up * Speed_wall_Jump * Time.deltaTime);
            isGrounded = false;
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            isGrounded = true;
            Walll = false;
        }
        if (collision.gameObject.CompareTag("Wall"))
        {
            // Only a contact start sets Walll, so leaving another collider while still against a
            // wall stops the lift until a new contact begins.
            Walll = true;
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            isGrounded = false;
        }
        // Leaving any collider, a wall or the ground, clears Walll.
        Walll = false;
    }
}
