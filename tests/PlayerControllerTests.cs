/*
 * Exercises PlayerController's switching between Movement, Swimming and Falling, its collision hit
 * and water flags, first-person turning with a camera, collider end points and angle clamping.
 * Each test gets a fresh scene from the constructor, which clears the engine, builds ground and a
 * water box, and configures a player. Go teleports the player and then steps the engine, so each
 * assertion reads the state after those frames.
 */
using UnityEngine;
using Xunit;

public class PlayerControllerTests
{
    readonly PlayerController player;
    Transform t => player.transform;
    string State => player.animator.state;

    // A player standing on a floor, beside shallow water at z 2 to 4.
    public PlayerControllerTests()
    {
        Engine.Clear();
        Scene.Box(0, -0.5f, 0, new Vector3(20, 1, 20), "Ground");
        Scene.Box(0, 0.25f, 3, new Vector3(2, 0.5f, 2)).layer = LayerMask.NameToLayer("Water");
        var go = new GameObject("Personaje") { layer = LayerMask.NameToLayer("Ignore Raycast") };
        go.transform.position = new Vector3(0, 1, 0);
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<Animator>().state = "Movement";
        player = go.AddComponent<PlayerController>();
        // Only the Water layer is in the mask, so the ground is not reported as a hit until a test
        // widens the mask.
        player.collisionLayers = 1 << LayerMask.NameToLayer("Water");
        player.jumpInHeight2 = 0.5f;
        player.swimming.allowSwimming = true;
    }

    /// <summary>
    /// The x coordinate is always reset to 0, so only height and depth along z vary between calls.
    /// </summary>
    void Go(float y, float z, int frames)
    {
        t.position = new Vector3(0, y, z);
        Engine.Run(frames);
    }

    [Fact]
    public void WaterSwimsAndLeavingItReturnsToMovementOnGroundOrFalling()
    {
        Go(1, 3, 1);
        Assert.Equal("Swimming", State);
        Go(1, 0, 2);
        Assert.Equal("Movement", State);
        // At height 1.3 above the water the player still swims, but leaving the water from there
        // gives Falling instead of Movement.
        Go(1.3f, 3, 1);
        Assert.Equal("Swimming", State);
        Go(1.3f, 0, 2);
        Assert.Equal("Falling", State);
        // Height 9 is far above the water box's top at 0.5, so the water no longer makes the
        // player swim.
        Go(9, 3, 1);
        Assert.Equal("Falling", State);
    }

    [Fact]
    public void SwimmingMetLongAfterLeavingTheWaterStays()
    {
        // Sixty frames on dry ground come before the forced Swimming state, which the next frame
        // is expected to keep.
        Go(1, 0, 60);
        player.animator.state = "Swimming";
        Engine.Run(1);
        Assert.Equal("Swimming", State);
    }

    [Fact]
    public void OtherCollidersLeaveTheTimersRunningUntilFiveSecondsOutOfWater()
    {
        Engine.Run(199);
        Assert.Null(player.hit.transform);
        // -5 sets every bit except bit 2, so every layer joins the mask except layer 2, which is
        // Ignore Raycast and holds the player itself.
        player.collisionLayers = -5;
        Engine.Run(1);
        Assert.True(player.hit.transform.gameObject.CompareTag("Ground"));
        Assert.False(player.inWater || player.notInWaterCollider);
        Engine.Run(60);
        Assert.True(player.notInWaterCollider);
    }

    [Fact]
    public void FirstPersonTurnsWithTheCameraFromTheSecondLateUpdate()
    {
        var camara = Scene.Make<Camera>(0, 2, -5);
        camara.transform.eulerAngles = new Vector3(30, 90, 0);
        player.playerCamera = camara;
        player.movement.firstPerson.firstPersonInputButton = "Fire1";
        player.movement.firstPerson.switchToFirstPersonIfInputButtonPressed = true;
        player.movement.firstPerson.onlyRotateWithCamera = true;
        player.firstPersonStart = true;
        Engine.Run(1);
        // On the first frame the yaw has not yet followed the camera's 90.
        Assert.Equal(0, t.eulerAngles.y);
        Engine.Run(1);
        Assert.Equal(90, t.eulerAngles.y, 2);
        // Once in the water, the pitch also follows the camera's 30.
        Go(1, 3, 2);
        Assert.Equal(30, t.eulerAngles.x, 2);
        // Holding Fire1 for two frames clears both first-person flags.
        Engine.Run(2, "Fire1");
        Assert.False(player.firstPersonStart || player.inFirstPersonMode);
    }

    [Fact]
    public void CharacterControllerPointsAreHalfItsHeightFromTheCentre()
    {
        var controller = Scene.Make<CharacterController>(5, 1, 0).gameObject.AddComponent<PlayerController>();
        Engine.Run(1);
        // With the controller at y 1, the points at 0 and 2 lie one unit below and above it.
        Assert.Equal(new[] { 0f, 2f }, new[] { controller.colliderBottom2.y, controller.colliderTop2.y });
    }

    /// <summary>
    /// 800 minus one turn of 360 gives 440, and no second turn is taken even though 440 is still
    /// above 360.
    /// </summary>
    [Fact]
    public void ClampAngleTakesOffOnlyOneTurn() => Assert.Equal(440, PlayerController.ClampAngle(800, -1000, 1000));
}
