/*
 * Lifts the object while Space is held, in two stacked steps that share one timer measured in
 * frame time.
 */
using UnityEngine;

public class triplejump : MonoBehaviour
{
    private Vector3 moveDirection;
    public float jumpForce;
    public float secondJump;
    public float thirdJumpTimer;
    public bool firstJumpActive, secondJumpActive;
    public float timerrJump;
    public bool jump;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Space))
        {
            // Releasing Space leaves the timer as is, so a later press continues the same window.
            timerrJump += 1f * Time.deltaTime;
            if (timerrJump < 0.35f)
            {
                jumpForce = 2;
                jump = true;
                transform.Translate(Vector3.up * jumpForce * Time.deltaTime);
            }
            else
            {
                jump = false;
                // Resetting to 0 restarts the window, so holding Space lifts in repeating 0.35 s
                // cycles.
                timerrJump = 0;
            }
            if (Input.GetKey(KeyCode.Space))
            {
                if (timerrJump < 0.36f)
                {
                    // While both lifts apply, a 0.016 s frame rises (2 + 800) * 0.016, about 12.8
                    // units.
                    secondJump = 800;
                    jump = true;
                    transform.Translate(Vector3.up * secondJump * Time.deltaTime);
                }
                else
                {
                    jump = false;
                    timerrJump = 0;
                }
            }
        }
    }


}
