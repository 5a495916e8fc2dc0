/*
 * Checks level play. Each fact starts a fresh game through Start.Level, which rewrites the prefs
 * file and the captured output. It drives the game with a command script that Start.Do splits on
 * "; ", then asserts on the Front ball's Movement, its Animator state, its Collision flags, the
 * camera and UI objects found by name. All facts share Start's static state, so they depend on the
 * assembly attribute in Start that turns off parallel test runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// This is evaluated on every access, so after another Start.Level it finds the ball of the
    /// newly loaded scene, not the old one.
    /// </summary>
    private static Movement Front => Start.Ball("Front");

    /// <summary>
    /// Only Animator layer 0 is checked, so the names must be states of the base layer.
    /// </summary>
    private static bool State(Movement ball, string name) => ball.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(name);

    // Walks the Front ball to the left wall and climbs it to y = 4, in the Shooter's line.
    private static void ClimbIntoTheShootersLine()
    {
        Start.Do("stick -1 0; wait 1.5; stick 0 1; hold Z 1; stick 0 0; hold Z 0.1");
    }

    [Fact]
    public void TheLevelFadesInFromBlackOnAWhiteBackground()
    {
        Start.Level(1);
        // BlackTop starts nearly opaque (alpha 0.9 to 1) and must reach alpha 0 within 1.1
        // seconds.
        Assert.InRange(Start.Find("BlackTop").GetComponent<Image>().color.a, 0.9f, 1);
        Start.Do("wait 1.1");
        Assert.True(Start.Find("BlackTop").GetComponent<Image>().color.a <= 0);
        Assert.Equal(Color.white, Camera.main.backgroundColor);
    }

    [Fact]
    public void TheStickAndTheArrowsWalkAndCJumpsAndLands()
    {
        Start.Level(1);
        Start.Do("stick 1 0; wait 0.5");
        // The two moves imply one speed of about 6.8 units a second. It reaches -1.6 after 0.5 s
        // to the right, then -5 after 0.5 s back to the left, so the start was near x -5 and stick
        // and arrows move alike.
        Assert.InRange(Front.transform.localPosition.x, -1.8f, -1.4f);
        Assert.True(State(Front, "Run"));
        Start.Do("stick 0 0; hold LeftArrow 0.5");
        Assert.InRange(Front.transform.localPosition.x, -5.2f, -4.8f);
        // Running left turns the ball to face 180 degrees about y.
        Assert.Equal(180, Front.transform.localEulerAngles.y, 1);
        Start.Do("tap JumpButton0; wait 0.1");
        Assert.True(Front.transform.localPosition.y > 1);
        Assert.True(State(Front, "Jump"));
        Start.Do("wait 1");
        // One second after the jump the ball is back at local y 0.5, its resting height, and idle.
        Assert.Equal(0.5f, Front.transform.localPosition.y, 2);
        Assert.True(State(Front, "Idle"));
    }

    [Fact]
    public void AHeldJumpGoesHigherThanATappedOne()
    {
        Start.Level(1);
        Start.Do("press C; wait 0.3");
        // This is the height 0.3 s after a tapped C. The later C held for 0.32 s is measured at
        // nearly the same moment after launch and must be over one unit higher.
        var tapped = Front.transform.localPosition.y;
        Start.Do("wait 1; hold C 0.32");
        Assert.True(Front.transform.localPosition.y > tapped + 1);
    }

    [Fact]
    public void AtAWallZGrabsAndClimbsAtHalfSpeedAndCJumpsAway()
    {
        Start.Level(1);
        Start.Do("stick -1 0; wait 1.5");
        // Walking left for 1.5 s reaches the left wall, and only that side's flag is set.
        Assert.True(Front.GetComponent<Collision>().onLeftWall);
        Assert.False(Front.GetComponent<Collision>().onRightWall);
        Start.Do("stick 0 1; hold Z 0.5");
        Assert.True(Front.wallGrab);
        // Climbing up runs at 3.5, half the magnitude of the -7 asserted below for climbing down.
        Assert.Equal(3.5f, Front.rb.velocity.y, 2);
        Start.Do("stick 0 -1; hold Z 0.1");
        Assert.Equal(-7, Front.rb.velocity.y, 2);
        Start.Do("stick 0 1; hold Z 0.5; stick -1 0; wait 0.3");
        Assert.False(Front.wallGrab);
        // Letting Z go while still pushing into the wall turns the grab into a slide.
        Assert.True(Front.wallSlide);
        Assert.True(State(Front, "Slide"));
        var y = Front.transform.localPosition.y;
        Start.Do("wait 0.2");
        // A drop of 0.6 to 1 unit in 0.2 s bounds the slide at about 3 to 5 units a second.
        Assert.InRange(y - Front.transform.localPosition.y, 0.6f, 1);
        Start.Do("press C");
        // The wall jump off the left wall sends the ball right (positive x) and up.
        Assert.True(Front.rb.velocity.x > 0 && Front.rb.velocity.y > 0);
        Assert.True(Front.wallJumped);
    }

    [Fact]
    public void XDashesAlongTheInputOnceUntilLanding()
    {
        Start.Level(1);
        Start.Do("press X");
        // Without any direction input, X gives no dash and the velocity stays zero.
        Assert.Equal(Vector2.zero, Front.rb.velocity);
        Start.Do("stick 1 1; wait 0.1; press X");
        // 14.14 is 20 × cos 45°, so the diagonal dash has the same 20-unit speed as the later
        // straight dash to the left.
        Assert.Equal(14.14f, Front.rb.velocity.x, 1);
        Assert.Equal(14.14f, Front.rb.velocity.y, 1);
        Assert.Equal(1, Start.Find("GhostTrail").GetComponent<GhostTrail>().ghosts);
        Assert.Single(Camera.main.GetComponent<RippleEffect>().ripples);
        Assert.True(Front.isDashing);
        Start.Do("wait 0.1");
        Assert.InRange(Front.rb.drag, 10, 14);
        Start.Do("wait 0.1; press X");
        // A second X before landing adds no ghost, so the dash stays spent in the air.
        Assert.Equal(1, Start.Find("GhostTrail").GetComponent<GhostTrail>().ghosts);
        // Waiting 1.5 s with no input lets the ball land, and the dash is available again.
        Start.Do("stick 0 0; wait 1.5; stick -1 0; press X");
        Assert.Equal(-20, Front.rb.velocity.x, 1);
        Assert.Equal(0, Front.rb.drag, 1);
    }

    [Fact]
    public void FallingBelowTheDeadLineFreezesThePlayerAndBringsItBack()
    {
        Start.Level(1);
        var rebirths = 0;
        Front.BeforeRebirth.AddListener(() => rebirths++);
        ClimbIntoTheShootersLine();
        Assert.Equal(1, Start.Bullets);
        Front.transform.localPosition = new Vector3(15, 2);
        Start.Do("wait 0.5");
        // The death also removes the Shooter's bullet; Start.Bullets counts only active objects
        // named Bullet.
        Assert.Equal(0, Start.Bullets);
        Assert.True(Front.deathParticle.isPlaying);
        var frozen = Front.transform.localPosition;
        Start.Do("wait 0.5");
        // During the next 0.5 s the ball stays frozen and BeforeRebirth has not fired yet.
        Assert.Equal(frozen, Front.transform.localPosition);
        Assert.Equal(0, rebirths);
        Start.Do("wait 1.5");
        // By 2.5 s after the death the ball is back at rebir_pos, BeforeRebirth has fired exactly
        // once, and the player can move.
        Assert.Equal(Front.rebir_pos, Front.transform.localPosition);
        Assert.Equal(1, rebirths);
        Assert.True(Front.canMove);
    }

    [Fact]
    public void TheShooterFiresOnlyWhenThePlayerIsFirstInItsLineAndItsBulletKillsEveryCopy()
    {
        Start.Level(1);
        Start.Do("wait 1");
        // Before the climb the Shooter holds its fire, so no bullet is active after 1 s.
        Assert.Equal(0, Start.Bullets);
        ClimbIntoTheShootersLine();
        Assert.Equal(1, Start.Bullets);
        // After 1.4 s more on the wall, the death shows on the balls of all three surfaces at once
        // and none of them can fall.
        Start.Do("hold Z 1.4");
        foreach (var surface in new[] { "Front", "Side", "Bottom" })
        {
            Assert.True(Start.Ball(surface).deathParticle.isPlaying);
            Assert.False(Start.Ball(surface).canFall);
        }
        Start.Do("wait 3");
        Assert.Equal(Front.rebir_pos, Front.transform.localPosition);
        Assert.Equal(0, Start.Bullets);
    }

    [Fact]
    public void BulletsStopWhileThePlayerIsPausedAndGoOnAfter()
    {
        Start.Level(1);
        ClimbIntoTheShootersLine();
        var bullet = GameObject.Find("BulletHolder/Bullet");
        // Escape pauses the game. Comparing x across a 0.5 s wait shows the bullet held, and after
        // Escape again it moves at -20 along x.
        Start.Do("press Escape; wait 0.5");
        var x = bullet.transform.position.x;
        Start.Do("wait 0.5");
        Assert.Equal(x, bullet.transform.position.x);
        Start.Do("press Escape; wait 0.1");
        Assert.Equal(-20, bullet.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void TheBottomShooterAimsAtAPlayerNearAndInClearLine()
    {
        Start.Level(1);
        // Alpha3 switches to the Bottom surface, and the 1.5 s wait lets the switch finish, so its
        // ball is no longer paused.
        Start.Do("press Alpha3; wait 1.5");
        var bottom = Start.Ball("Bottom");
        Assert.False(bottom.pause);
        Assert.Equal(0, Start.Bullets);
        // At (-6, 8) the ball gets no bullet, and the shooter's rotation does not change over 0.5
        // s.
        bottom.transform.localPosition = new Vector3(-6, 8);
        Start.Do("wait 0.5");
        Assert.Equal(0, Start.Bullets);
        var aim = Start.Find("BottomShooter").transform.rotation;
        Start.Do("wait 0.5");
        Assert.Equal(aim, Start.Find("BottomShooter").transform.rotation);
        // Moving down for 0.72 s stops the ball near y 3 with gravityScale 0. Within 0.1 s a
        // bullet is fired.
        Start.Do("stick 0 -1; wait 0.72; stick 0 0");
        Assert.Equal(0, bottom.rb.gravityScale);
        Assert.InRange(bottom.transform.localPosition.y, 2.8f, 3.2f);
        Start.Do("wait 0.1");
        Assert.Equal(1, Start.Bullets);
        var shooter = Start.Find("BottomShooter").transform;
        // The shooter's local up axis (0, 1, 0) is taken as its muzzle direction, and it must
        // match the normalized direction to the ball to two decimals.
        var muzzle = shooter.rotation * new Vector3(0, 1, 0);
        var toPlayer = (bottom.transform.localPosition - shooter.localPosition).normalized;
        Assert.Equal(toPlayer.x, muzzle.x, 2);
        Assert.Equal(toPlayer.y, muzzle.y, 2);
    }

    [Fact]
    public void TheCameraFollowsThePlayerWithinItsLimits()
    {
        Start.Level(1);
        Start.Do("wait 0.1");
        // The expected x is 5 / 0.1603751 ≈ 31.18 and y is 2 + 0.5 / 0.1603751 ≈ 5.12. After
        // walking left, x must be 8 / 0.1603751 ≈ 49.88.
        Assert.Equal(5 / 0.1603751f, Camera.main.transform.position.x, 1);
        Assert.Equal(2 + 0.5f / 0.1603751f, Camera.main.transform.position.y, 1);
        Start.Do("stick -1 0; wait 1.5");
        Assert.Equal(8 / 0.1603751f, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void ReachingTheFinalShowsTheEndAndUnlocksTheNextDoor()
    {
        Start.Level(1);
        // 0.1 s after the ball is placed at (10.5, 0.5), the EndAnimation exists and the saved
        // progress is 1.
        Front.transform.localPosition = new Vector3(10.5f, 0.5f);
        Start.Do("wait 0.1");
        Assert.NotNull(Start.Find("EndAnimation"));
        Assert.Equal(1, LevelProgress.Progress);
        // BackButton leads to MenuSkip. In view 1 the click at (-1, 5, -5) goes to FrontDoor1,
        // which the new progress has opened.
        Start.Do("tap BackButton; press Alpha1; wait 1.1");
        Assert.Contains("scene MenuSkip", Start.Output);
        Start.Click(new Vector3(-1, 5, -5));
        Start.Do("wait 5.1");
        Assert.Equal("DoorOpen", Start.Find("FrontDoor1").GetComponent<MeshRenderer>().material.name);

        // With LevelProgress already 2 in the prefs, finishing level 1 does not lower it.
        Start.Level(1, "OpeningShowed=1\nLevelProgress=2");
        Front.transform.localPosition = new Vector3(10.5f, 0.5f);
        Start.Do("wait 0.1");
        Assert.Equal(2, LevelProgress.Progress);
    }
}
