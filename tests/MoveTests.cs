/*
 * Tests the Move script on a bare object, and three other scene scripts, by running frames with
 * held inputs and checking position, rotation, Animator bools and fields. xUnit makes a new
 * instance for each test, so each constructor first clears the static Engine world. Every expected
 * number comes from frames of the fixed 0.02 s delta time.
 */
using UnityEngine;
using Xunit;

public class MoveTests
{
    readonly Move move;
    Vector3 At => move.transform.position;
    /// <summary>
    /// Reading a bool that Move never set throws KeyNotFoundException rather than giving false.
    /// </summary>
    bool On(string parameter) => move.anim.bools[parameter];

    public MoveTests()
    {
        Engine.Clear();
        var go = new GameObject("Personaje");
        // Added before Move so the Animator already exists when AddComponent runs Move's Awake.
        go.AddComponent<Animator>();
        move = go.AddComponent<Move>();
    }

    [Fact]
    public void SpaceLiftsFifteenStepsOfJumpForceThenStops()
    {
        Engine.Run(1, "Space");
        Assert.True(On("saltar"));
        // The timer grows before its check, so the step that reaches 0.32 s no longer lifts.
        Engine.Run(29, "Space");
        // 3.0 is 15 lifting steps of 10 × 0.02, where 10 is the jumpForce that the dive test shows
        // after its reset.
        Assert.Equal(3.0f, At.y, 3);
        Assert.False(On("saltar"));
    }

    [Fact]
    public void VerticalWalksHorizontalTurnsAndLeftShiftCrouchesToAStopUntilReleased()
    {
        move.velocidadMovimiento = 5;
        move.velosidadRotacion = 90;
        Engine.Run(1, "Vertical=1");
        Engine.Run(1, "Horizontal=1");
        // One frame of Vertical=1 moves 5 × 0.02 = 0.1, and one frame of Horizontal=1 turns 90 ×
        // 0.02 = 1.8 degrees.
        Assert.Equal(0.1f, At.z, 4);
        Assert.Equal(1.8f, move.transform.eulerAngles.y, 3);
        Engine.Run(1, "LeftShift");
        Assert.True(move.Crouchingg && On("crouchingg"));
        Assert.Equal(0, move.velocidadMovimiento + move.velosidadRotacion);
        Engine.Run(2, "Vertical=1");
        // Going from 0.1 to 0.3 in two frames is 0.1 per frame again, so releasing LeftShift
        // restored the walking speed.
        Assert.Equal(0.3f, At.z, 3);
    }

    [Fact]
    public void BackflipNeedsSpaceWithoutPullingFullyBack()
    {
        move.jumpForce = 0;
        move.jumpforses = 10;
        move.down_Speed = 4;
        Engine.Run(1, "Space");
        Assert.True(move.Bakflip);
        // Update reads the axis after FixedUpdate, so the backflip sees it a frame later.
        Engine.Run(1, "Vertical=-1");
        Assert.False(On("bakflip"));
        Engine.Run(1, "Space", "Vertical=-1");
        Assert.False(move.Bakflip);
        Assert.Equal(0.12f, At.y, 4);
    }

    [Fact]
    public void DiveMovesForwardForOverAThirdOfASecondAndHoldsTheJumpForceAtZero()
    {
        move.DiveSpeed = 5;
        Engine.Run(20, "L");
        // Movement stops after 17 frames, because 17 × 0.02 = 0.34 s is the first step past a
        // third of a second.
        Assert.Equal(17 * 0.5f, At.z, 3);
        Assert.Equal(0, move.jumpForce);
        Assert.False(On("divee"));
        Engine.Run(1);
        Assert.Equal(10, move.jumpForce);
    }

    [Fact]
    public void GroundPoundWhileOIsHeldForOverAThirdOfASecond()
    {
        move.velosidad_Negativa = 5;
        // 17 frames of 0.02 s is 0.34 s, just past a third of a second; the 18th frame ends the
        // pound.
        Engine.Run(17, "O");
        Assert.True(move.Ground_Poundd);
        Engine.Run(1, "O");
        Assert.False(move.Ground_Poundd);
        Assert.Equal(1.7f, At.z, 4);
    }

    [Fact]
    public void LongJumpMovesForwardAndUpWhileSpaceIsHeldBrieflyAndReleaseResetsIt()
    {
        move.jumpForce = 0;
        move.LonggSpeed = 5;
        move.ForzessJump = 2;
        Engine.Run(17, "Space");
        Assert.True(On("longgjump"));
        // 0.68 = 17 × 2 × 0.02 and 1.7 = 17 × 5 × 0.02, from ForzessJump and LonggSpeed over 17
        // frames.
        Assert.Equal(new[] { 0, 0.68f, 1.7f }, new[] { At.x, At.y, At.z }, (a, b) => System.Math.Abs(a - b) < 1e-4);
        Engine.Run(1, "Space");
        Assert.False(On("longgjump"));
        // One frame without Space resets the long jump, so the next press starts it again.
        Engine.Run(1);
        Engine.Run(1, "Space");
        Assert.True(On("longgjump"));
    }

    [Fact]
    public void TouchingAWallWithSpaceJumpsAndTurns()
    {
        move.jumpForce = 0;
        move.Speed_wall = 2;
        move.Speed_wall_Jump = 10;
        move.gameObject.AddComponent<Rigidbody>();
        move.gameObject.AddComponent<CapsuleCollider>();
        // The wall spans z 0.5 to 1.5, and the capsule of radius 0.5 at z 0 reaches z 0.5, so
        // their bounds touch, which counts as contact.
        Scene.Box(0, 0, 1, new Vector3(4, 2, 1), "Wall");
        Engine.Run(1, "Space");
        Assert.Equal(0.16f, At.y, 4);
        Assert.Equal(180, move.transform.eulerAngles.y, 3);
    }
}

public class SceneScriptTests
{
    public SceneScriptTests() => Engine.Clear();

    [Fact]
    public void TripleJumpLiftsBothJumpsEachFrame()
    {
        var saltador = Scene.Make<triplejump>(0, 0, 0);
        Engine.Run(1, "Space");
        Assert.Equal(802 * 0.02f, saltador.transform.position.y, 3);
    }

    [Fact]
    public void WallsClimbWhileOnAWallUntilAGroundContact()
    {
        var trepador = Scene.Make<walls>(0, 0.6f, 0);
        trepador.Speed_wall = 1;
        trepador.Speed_wall_Jump = 5;
        trepador.gameObject.AddComponent<Rigidbody>();
        trepador.gameObject.AddComponent<BoxCollider>();
        Engine.Run(1, "Space");
        var muro = Scene.Box(0, 0.6f, 1, new Vector3(4, 4, 1), "Wall");
        Engine.Run(1, "Space");
        // With Speed_wall 1 and Speed_wall_Jump 5, one frame on the wall adds 0.02 to x and 0.1 to
        // y, taking y from 0.6 to 0.7.
        Assert.Equal(0.02f, trepador.transform.position.x, 4);
        Assert.Equal(0.7f, trepador.transform.position.y, 4);
        muro.SetActive(false);
        Engine.Run(2, "Space");
        // With the wall inactive, Engine drops the contact and climbing pauses.
        Assert.Equal(0.7f, trepador.transform.position.y, 4);
        muro.SetActive(true);
        Engine.Run(1, "Space");
        Assert.Equal(0.8f, trepador.transform.position.y, 4);
        Scene.Box(0, 0, 0, new Vector3(10, 1, 10), "Ground");
        Engine.Run(1, "Space");
        // The ground spans y -0.5 to 0.5, and the climber's unit box at 0.8 starts at 0.3, so they
        // overlap and climbing stops.
        Assert.Equal(0.8f, trepador.transform.position.y, 4);
    }

    [Fact]
    public void HiddenUiElementsRejectClicks()
    {
        var boton = Scene.Make<IgnoreUiRaycastWhenInactive>(0, 0, 0);
        Assert.True(boton.IsRaycastLocationValid(new Vector2(1, 1), null));
        boton.gameObject.SetActive(false);
        // Deactivating the object is enough to flip the answer, and the null camera is accepted.
        Assert.False(boton.IsRaycastLocationValid(new Vector2(1, 1), null));
    }
}
