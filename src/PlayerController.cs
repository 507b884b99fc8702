/*
 * Drives a player's water detection, ground check, swim and fall animations, and first-person
 * rotation each frame. Update advances the timers, calls Swim, then derives inWater and the
 * grounded flag from what Swim found. Swim recomputes the collider's top, bottom, left and right
 * points from whichever collider is in use, and casts rays between them to find water. LateUpdate
 * toggles first-person mode on input and turns the player to follow the camera. State passes
 * between frames through public fields, so several decisions read values set in the previous
 * frame.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour

{
    public Animator animator;
    public CharacterController characterController;
    public Rigidbody rigidBody;
    public Camera playerCamera;
    /// <summary>
    /// Vertical offset subtracted from every water ray's start point in Swim, so water this far
    /// below the collider can still be detected.
    /// </summary>
    public float jumpInHeight2;
    public LayerMask collisionLayers;
    public Grounded grounded = new Grounded();
    public Swimming swimming = new Swimming();
    public Movement movement = new Movement();

    public bool inWater, notInWaterCollider, currentlyOnWall, currentlyClimbingWall, turnBack, back2;
    public bool firstPersonStart, enabledLastUpdate, inFirstPersonMode;
    /// <summary>
    /// Timers count seconds. noCollisionWithWaterTimer is zero only in a frame where Swim hit
    /// water. xDeg and yDeg hold the camera's yaw and pitch, copied in Update.
    /// </summary>
    public float outOfWaterTimer, noCollisionWithWaterTimer, noCollisionWithWaterSplashTimer, xDeg, yDeg;
    public RaycastHit hit;
    /// <summary>
    /// Probe points that Swim recomputes each frame; the ground raycast in Update also reads
    /// colliderBottom2.
    /// </summary>
    public Vector3 colliderBottom2, colliderTop2, colliderLeft2, colliderRight2;

    [System.Serializable]
    public class Grounded
    {
        public bool currentlyGrounded;
    }

    [System.Serializable]
    public class Swimming
    {
        public bool allowSwimming;
    }

    [System.Serializable]
    public class Movement
    {
        public FirstPerson firstPerson = new FirstPerson();
    }

    [System.Serializable]
    public class FirstPerson
    {
        public string firstPersonInputButton;
        public bool switchToFirstPersonIfInputButtonPressed, onlyRotateWithCamera;
    }

    void Start()
    {
        // Any Inspector assignment is overwritten here. A missing component leaves its field null,
        // and Swim and Update test these fields before use.
        animator = GetComponent<Animator>();
        characterController = GetComponent<CharacterController>();
        rigidBody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        noCollisionWithWaterTimer += Time.deltaTime;
        noCollisionWithWaterSplashTimer += Time.deltaTime;
        // This reads last frame's inWater, so it counts seconds since the player last registered
        // in water; Swim reads it to limit the exit animation to the first second.
        outOfWaterTimer = inWater ? 0 : outOfWaterTimer + Time.deltaTime;
        Swim();
        // Swim sets the timer back to 0 when its rays meet water.
        inWater = noCollisionWithWaterTimer == 0;
        // Checking the current state first stops the crossfade from restarting every frame while
        // swimming.
        if (inWater && animator != null && !animator.GetCurrentAnimatorStateInfo(0).IsName("Swimming"))
        {
            animator.CrossFade("Swimming", 0.0075f, -1, 0);
        }
        // Casts from 0.1 above the collider bottom down 0.2, so ground up to 0.1 below counts. It
        // runs after Swim, so the bottom point is current, but Swim itself read last frame's
        // grounded value.
        grounded.currentlyGrounded = Physics.Raycast(colliderBottom2 + 0.1f * Vector3.up, Vector3.down, out _, 0.2f);
        // Update runs before LateUpdate, so a toggle made in LateUpdate takes effect here on the
        // next frame.
        inFirstPersonMode = firstPersonStart;
        if (playerCamera)
        {
            xDeg = playerCamera.transform.eulerAngles.y;
            yDeg = playerCamera.transform.eulerAngles.x;
        }
    }


    private void Swim()
    {
        // If player is at dry land and has a player controller animator, start or return to movement
        if (animator != null && !inWater)
        {
            // Only a Swimming or Falling state is replaced on land.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Swimming") || animator.GetCurrentAnimatorStateInfo(0).IsName("Falling"))
            {
                if (outOfWaterTimer < 1.0f)
                {
                    // For example, 0.5 s after leaving water, a grounded player goes to Movement,
                    // while an airborne player not on a wall goes to Falling.
                    if (grounded.currentlyGrounded)
                    {
                        animator.CrossFade("Movement", 0.0075f, -1, 0);
                    }
                    else if (!currentlyOnWall && !currentlyClimbingWall)
                    {
                        animator.CrossFade("Falling", 0.0075f, -1, 0);
                    }
                    animator.speed = 1;
                }
            }
        }
        // An enabled CharacterController takes priority. Otherwise the Rigidbody object's own
        // collider sets the span: half the capsule height, the sphere radius, or half the box
        // height.
        if (characterController && characterController.enabled)
        {
            colliderBottom2 = characterController.bounds.center - characterController.height * 0.5F * Vector3.up;
            colliderTop2 = characterController.bounds.center + characterController.height * 0.5F * Vector3.up;
        }
        else if (rigidBody)
        {
            if (GetComponent<CapsuleCollider>())
            {
                colliderBottom2 = GetComponent<Collider>().bounds.center - GetComponent<CapsuleCollider>().height * 0.5F * Vector3.up;
                colliderTop2 = GetComponent<Collider>().bounds.center + GetComponent<CapsuleCollider>().height * 0.5F * Vector3.up;
            }
            else if (GetComponent<SphereCollider>())
            {
                colliderBottom2 = GetComponent<Collider>().bounds.center - GetComponent<SphereCollider>().radius * Vector3.up;
                colliderTop2 = GetComponent<Collider>().bounds.center + GetComponent<SphereCollider>().radius * Vector3.up;
            }
            else if (GetComponent<BoxCollider>())
            {
                colliderBottom2 = GetComponent<Collider>().bounds.center - GetComponent<BoxCollider>().size.y * 0.5F * Vector3.up;
                colliderTop2 = GetComponent<Collider>().bounds.center + GetComponent<BoxCollider>().size.y * 0.5F * Vector3.up;
            }
        }

        // The side points lie along world x only, so the width rays do not turn with the player.
        if (characterController && characterController.enabled)
        {
            colliderLeft2 = characterController.bounds.center - characterController.radius * 0.5f * Vector3.right;
            colliderRight2 = characterController.bounds.center + characterController.radius * 0.5f * Vector3.right;
        }
        else if (rigidBody)
        {
            if (GetComponent<CapsuleCollider>())
            {
                colliderLeft2 = GetComponent<Collider>().bounds.center - GetComponent<CapsuleCollider>().radius * Vector3.right;
                colliderRight2 = GetComponent<Collider>().bounds.center + GetComponent<CapsuleCollider>().radius * Vector3.right;
            }
            else if (GetComponent<SphereCollider>())
            {
                colliderLeft2 = GetComponent<Collider>().bounds.center - GetComponent<SphereCollider>().radius * Vector3.right;
                colliderRight2 = GetComponent<Collider>().bounds.center + GetComponent<SphereCollider>().radius * Vector3.right;
            }
            else if (GetComponent<BoxCollider>())
            {
                colliderLeft2 = GetComponent<Collider>().bounds.center - GetComponent<BoxCollider>().size.x * 0.5f * Vector3.right;
                colliderRight2 = GetComponent<Collider>().bounds.center + GetComponent<BoxCollider>().size.x * 0.5f * Vector3.right;
            }
        }

        // Each ray starts jumpInHeight2 below its end point and runs the collider's height or width
        // toward the opposite end, so water slightly beneath or beside the collider counts. Later
        // casts run only if earlier ones miss, and hit keeps the first hit found.
        float height = (colliderTop2 - colliderBottom2).magnitude, width = (colliderRight2 - colliderLeft2).magnitude;
        if (Physics.Raycast(colliderBottom2 - new Vector3(0, jumpInHeight2, 0), (colliderTop2 - colliderBottom2), out hit, height, collisionLayers) || Physics.Raycast(colliderTop2 - new Vector3(0, jumpInHeight2, 0), (colliderBottom2 - colliderTop2), out hit, height, collisionLayers)
            || Physics.Raycast(colliderLeft2 - new Vector3(0, jumpInHeight2, 0), (colliderRight2 - colliderLeft2), out hit, width, collisionLayers)
            || Physics.Raycast(colliderRight2 - new Vector3(0, jumpInHeight2, 0), (colliderLeft2 - colliderRight2), out hit, width, collisionLayers))
        {

            // NameToLayer returns -1 when no layer is named Water, and then no hit counts. A hit
            // on any other layer in collisionLayers leaves the timers running.
            if (hit.transform.gameObject.layer == LayerMask.NameToLayer("Water") && swimming.allowSwimming)
            {
                noCollisionWithWaterTimer = 0;
                noCollisionWithWaterSplashTimer = 0;
            }
        }

        if (inWater)
        {
            notInWaterCollider = false;
        }
        else
        {
            // Once set, notInWaterCollider stays true until inWater clears it, which happens five
            // or more seconds after the last water hit.
            if (noCollisionWithWaterTimer >= 5)
            {
                notInWaterCollider = true;
            }
        }
    }

    /// <summary>
    /// Wraps only once: -370 becomes -10 before clamping, while -730 becomes -370 and is then
    /// clamped to min.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
        {
            angle += 360;
        }
        if (angle > 360)
        {
            angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }

    // Required for camera mounted directly onto the player GameObject (First-person camera, third-person camera with null pivot transform, etc.)

    void LateUpdate()
    {
        // When switching is enabled, pressing the button flips first-person mode. When switching
        // is disabled, the mode is forced off every frame.
        if (Input.GetButtonDown(movement.firstPerson.firstPersonInputButton) && movement.firstPerson.switchToFirstPersonIfInputButtonPressed)
        {
            if (firstPersonStart)
            {
                firstPersonStart = false;
            }
            else
            {
                firstPersonStart = true;
            }
        }
        else if (!movement.firstPerson.switchToFirstPersonIfInputButtonPressed)
        {
            firstPersonStart = false;
        }

        // enabledLastUpdate is false during the first LateUpdate, so camera rotation starts on the
        // second call. Any wall, climb or turn flag blocks it.
        if (enabledLastUpdate && movement.firstPerson.onlyRotateWithCamera && !currentlyClimbingWall && !turnBack && !back2 && !currentlyOnWall && inFirstPersonMode)
        {
            if (!inWater)
            {
                // On land only the yaw follows the camera, keeping the player upright.
                transform.eulerAngles = new Vector3(0, playerCamera.transform.eulerAngles.y, 0);

            }
            else
            {
                // In water the player takes the camera's pitch and yaw copied in Update, so it can
                // tilt up or down while swimming.
                transform.localRotation = Quaternion.Euler(yDeg, xDeg, 0);
            }
        }
            enabledLastUpdate = true;
    }
}
