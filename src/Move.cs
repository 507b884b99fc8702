/*
 * Reads the input axes each frame to turn and walk, then each physics step runs Jump, Crouching,
 * Dive and Long_Jump in that order against shared state: Update's x and y, the speeds Crouching
 * zeroes and the jumpForce Dive zeroes. All motion is applied with transform.Translate and Rotate
 * rather than through the Rigidbody, and the actions drive Animator bools alongside their flags.
 */
using UnityEngine;

/// <summary>
/// Local character controller: Update turns and walks, FixedUpdate runs jump, crouch, dive and long jump, and
/// collisions trigger the wall jump.
/// </summary>
public class Move : MonoBehaviour
{
    [Header("salto")]
    public float jumpForce = 10f;
    /// <summary>
    /// Set true on touching a Ground or Wall collider and false on leaving one.
    /// </summary>
    public bool isGrounded = true;

    [Header("movement")]
    public float velocidadMovimiento;
    public float velosidadRotacion;
    public Animator anim;
    /// <summary>
    /// Axis values in -1..1 written each frame by Update and read in FixedUpdate by Crouching and
    /// Long_Jump, which see the latest frame's value.
    /// </summary>
    public float x;
    public float y;
    public bool FlipRigt;
    public bool IsKid;
    public bool Movement;
    public float velosidadY;
    [Header("Wall_jump")]
    public Rigidbody rb;

    /// <summary>
    /// True from entering a Wall contact until leaving it; Wall_Jumping requires it.
    /// </summary>
    public bool Walll;
    public float Speed_wall, Speed_wall_Jump;

    [Header("crouching")]
    public bool Crouchingg, Bakflip;
    public float jumpforses;
    public float down_Speed;

    public bool saltar;
    /// <summary>
    /// Seconds Space has been held, reset on release; it bounds the jump lift.
    /// </summary>
    public float saltar_T;

    [Header("Ground_Pound")]
    public float velosidad_Negativa;
    /// <summary>
    /// Seconds O has been held, reset to 0 on release.
    /// </summary>
    public float velosidadTiempo;
    public bool Ground_Poundd;

    [Header("buseo")]
    public float DiveSpeed;
    public bool Divee;
    public float ForzesJump, Divee_T, grabedad;

    [Header("salto_largo")]
    public float LonggSpeed;
    public bool LonggJump;
    public float ForzessJump, Longg_T;
    /// <summary>
    /// Start-time copies of the walk, turn and jump values, restored when crouch or dive is
    /// released.
    /// </summary>
    float velocidadInicial, rotacionInicial, saltoInicial;
    void Start()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        velocidadInicial = velocidadMovimiento;
        rotacionInicial = velosidadRotacion;
        saltoInicial = jumpForce;
    }

    void Update()
    {

        x = Input.GetAxis("Horizontal");
        y = Input.GetAxis("Vertical");

        // Rotate takes degrees, so turning is velosidadRotacion degrees per second at full axis,
        // e.g. 90 * 0.016 = 1.44 degrees in one 60 fps frame.
        transform.Rotate(0, x * Time.deltaTime * velosidadRotacion, 0);
        // Translate defaults to local space, so this walks along the current facing, and y below 0
        // walks backwards.
        transform.Translate(0, 0, y * Time.deltaTime * velocidadMovimiento);

        anim.SetFloat("VelX", x);
        anim.SetFloat("VelY", y);


    }

    void Jump()
    {
        // Space lifts until 0.32 s of holding, and releasing resets the timer. The timer grows
        // first, so at a 0.02 s step and jumpForce 10 that is 15 steps of 0.2, 3.0 units.
        if (Input.GetKey(KeyCode.Space))
        {
            saltar_T += 1f * Time.deltaTime;
            if (saltar_T < 0.32f)
            {
                saltar = true;
                anim.SetBool("saltar", true);
                transform.Translate(Vector3.up * jumpForce * Time.fixedDeltaTime);
            }
            else
            {
                saltar = false;
                anim.SetBool("saltar", false);
            }

        }
        else
        {
            saltar = false;
            anim.SetBool("saltar", false);
            saltar_T = 0f;
        }
        //ground_pound
        if (Input.GetKey(KeyCode.O))
        {
            // Ground pound uses the same held-key window as the jump but for 0.35 s, moving along
            // local forward; inside FixedUpdate Time.deltaTime returns the fixed step.
            velosidadTiempo += 1f * Time.deltaTime;
            if (velosidadTiempo < 0.35f)
            {
                Ground_Poundd = true;
                anim.SetBool("grounde_pound", true);
                transform.Translate(Vector3.forward * velosidad_Negativa * Time.deltaTime);
            }
            else
            {
                Ground_Poundd = false;
                anim.SetBool("grounde_pound", false);
            }

        }
        else
        {
            Ground_Poundd = false;
            anim.SetBool("grounde_pound", false);
            velosidadTiempo = 0;
        }

    }
    void FixedUpdate()
    {
        // Order matters: Dive zeroes jumpForce after Jump has run, so on the first L step Jump
        // still lifts fully and the zero takes effect from the next step; Long_Jump also reads
        // Space, so with y below 0.59 it adds its own lift to Jump's.
        Jump();
        Crouching();
        Dive();
        Long_Jump();

    }


    //crouching
    void Crouching()
    {

        if (Input.GetKey(KeyCode.LeftShift))
        {
            // Crouch is blocked only with the vertical axis fully back at -1; crouching zeroes the
            // speeds Update uses until LeftShift is released.
            if (y > -1f)
            {
                Crouchingg = true;
                anim.SetBool("crouchingg", true);
                velosidadRotacion = 0;
                velocidadMovimiento = 0;
            }

        }
        else
        {
            Crouchingg = false;
            anim.SetBool("crouchingg", false);
            // Written every step LeftShift is up, so any runtime change to velocidadMovimiento or
            // velosidadRotacion is overwritten by the Start values.
            velocidadMovimiento = velocidadInicial;
            velosidadRotacion = rotacionInicial;
            // Backflip needs the vertical axis above -0.99, so it is skipped only when pulled
            // almost fully back.
            if (y > -0.99f)//bakrflip
            {
                // Space also drives Jump this step, so both lifts add. The net backflip rise per
                // step is (jumpforses - down_Speed) * dt, e.g. (10 - 4) * 0.02 = 0.12.
                if (Input.GetKey(KeyCode.Space))
                {
                    Crouchingg = false;
                    Bakflip = true;
                    anim.SetBool("bakflip", true);
                    anim.SetBool("crouchingg", false);
                    transform.Translate(Vector3.down * down_Speed * Time.deltaTime);
                    transform.Translate(Vector3.up * jumpforses * Time.deltaTime);
                }
                else
                {
                    Bakflip = false;
                    anim.SetBool("bakflip", false);
                }

            }
            else
            {
                Bakflip = false;
                anim.SetBool("bakflip", false);
            }
        }
    }

    //Dive
    void Dive()
    {
        if (Input.GetKey(KeyCode.L))
        {
            Divee_T += 1f * Time.deltaTime;
            if (Divee_T < 0.35f)
            {
                Divee = true;
                // Until L is released, Jump lifts by zero.
                jumpForce = 0;
                anim.SetBool("divee", true);
                // Forward distance scales with DiveSpeed squared: DiveSpeed 5 at a 0.02 s step
                // moves 25 * 0.02 = 0.5 units per step.
                transform.Translate(Vector3.forward * DiveSpeed * DiveSpeed * Time.fixedDeltaTime);
                transform.Translate(Vector3.up * ForzesJump * Time.fixedDeltaTime);
            }
            else
            {
                Divee = false;
                anim.SetBool("divee", false);

            }
        }
        else
        {
            Divee = false;
            anim.SetBool("divee", false);
            Divee_T = 0f;
            // Restored every step L is up, so runtime changes to jumpForce revert to the Start
            // value.
            jumpForce = saltoInicial;
        }
    }
    //Long_jump
    void Long_Jump()
    {
        // Long jump only runs with the vertical axis below 0.59; pushing further forward skips the
        // whole block, so Longg_T is neither advanced nor reset until y drops again.
        if (y < 0.59f)
        {
            if (Input.GetKey(KeyCode.Space))
            {
                Longg_T += 1f * Time.deltaTime;
                if (Longg_T < 0.35f)
                {
                    // Clears the crouch flag Crouching may have set earlier in this step, without
                    // touching its Animator bool.
                    Crouchingg = false;
                    LonggJump = true;
                    anim.SetBool("longgjump", true);
                    transform.Translate(Vector3.forward * LonggSpeed * Time.fixedDeltaTime);
                    transform.Translate(Vector3.up * ForzessJump * Time.fixedDeltaTime);
                }
                else
                {
                    LonggJump = false;
                    anim.SetBool("longgjump", false);

                }
            }
            else
            {
                LonggJump = false;
                anim.SetBool("longgjump", false);
                Longg_T = 0f;
            }
        }

    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            isGrounded = true;
            anim.SetBool("Wall_Jump", false);
        }
        // Wall_Jumping runs only here, once per new Wall contact, so Space must already be held
        // when the contact starts.
        if (collision.gameObject.CompareTag("Wall"))
        {

            Walll = true;
            Wall_Jumping();
            // Written after Wall_Jumping, so it replaces the false that call may set.
            isGrounded = true;
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            isGrounded = false;
        }
        if (collision.gameObject.CompareTag("Wall"))
        {
            isGrounded = false;
            Walll = false;
        }

    }
    //Wall_jump_Function
    void Wall_Jumping()
    {

        // Walll is always true when called from OnCollisionEnter, so Space alone decides.
        if (Input.GetKey(KeyCode.Space) && Walll == true)
        {
            // One displacement per contact, down by Speed_wall and up by Speed_wall_Jump; with
            // both times at 0.02 s, values 20 and 5 give (20 - 5) * 0.02 = 0.3 units of net rise.
            transform.Translate(Vector3.down * Speed_wall * Time.fixedDeltaTime);
            transform.Translate(Vector3.up * Speed_wall_Jump * Time.deltaTime);
            isGrounded = false;
            FlipRigt = true;
            // Turns a fixed 180 degrees around Y, reversing the character's facing.
            transform.Rotate(0, 180, 0 * velosidadRotacion * Time.deltaTime);
            anim.SetBool("Wall_Jump", true);

        }
        else
        {
            anim.SetBool("Wall_Jump", false);
        }
    }
}
