/*
 * Drives the level scene frame by frame through Play and checks the player's movement, facing,
 * jumping, crouching and parenting, then the camera, fade and cursor. Each test begins with
 * Play.Level, which reloads scene 1 with a deleted prefs file and random seed 1 and then moves the
 * player to a start point (default (-10, -2)). Because of this, no test depends on another.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// This is an expression-bodied property, so it reads the singleton again on every access and
    /// never holds a player from before a reload.
    /// </summary>
    static Player Player => global::Player.Instance;
    static Vector3 At => Player.transform.position;

    [Fact]
    public void ArrowsRunAndTurnUpToTheLevelsEdge()
    {
        Play.Level();
        // Holding right for 50 frames from x -10 ends at -7, which is 3 units or 0.06 per frame. A
        // positive scale x means the player faces right.
        Play.Frames(50, KeyCode.RightArrow);
        Assert.Equal(-7, At.x, 2);
        Assert.True(Player.transform.localScale.x > 0);
        // Holding left for 25 frames moves back 1.5 units, the same 0.06 per frame, and the sign
        // of the scale flips.
        Play.Frames(25, KeyCode.LeftArrow);
        Assert.Equal(-8.5f, At.x, 2);
        Assert.True(Player.transform.localScale.x < 0);
        // At 0.06 per frame, 150 frames would carry the player 9 units, to -17.5. The edge instead
        // stops it between -13.57 and -13.5.
        Play.Frames(150, KeyCode.LeftArrow);
        Assert.InRange(At.x, -13.57f, -13.5f);
    }

    [Fact]
    public void UpArrowJumpsAndThePlayerLandsAgain()
    {
        Play.Level();
        Play.Frames(2);
        // Press spends two frames, key down and then key up, so the jump input is held for a
        // single frame.
        Play.Press(KeyCode.UpArrow);
        Play.Frames(20);
        Assert.True(At.y > -1);
        Assert.False(Player.OnGround);
        Play.Frames(60);
        Assert.True(Player.OnGround);
        // The player lands exactly on the default start height of -2, with vertical velocity back
        // at zero.
        Assert.Equal(0, Player.PlayerRigidBody.velocity.y);
        Assert.Equal(-2, At.y, 2);
    }

    [Fact]
    public void CrouchingSlowsThePlayerUntilReleased()
    {
        Play.Level();
        // Holding down as well, the player covers only about 1 unit in 50 frames, against 3 units
        // in the first test.
        Play.Frames(50, KeyCode.DownArrow, KeyCode.RightArrow);
        Assert.True(Player.Crounch);
        Assert.Equal(-9, At.x, 0.05f);
        // Releasing down clears Crounch, and the normal speed returns, so x ends near -6.
        Play.Frames(50, KeyCode.RightArrow);
        Assert.False(Player.Crounch);
        Assert.Equal(-6, At.x, 1);
    }

    [Fact]
    public void TheMovingPlatformCarriesThePlayerUntilItStepsOff()
    {
        // The player starts at (-5.5, -2). After 50 idle frames it is a child of Platform and
        // stands 1 unit above its own start height.
        Play.Level(-5.5f, -2);
        var platform = GameObject.Find("Platform").transform;
        Play.Frames(50);
        Assert.Equal(platform, Player.transform.parent);
        Assert.Equal(1, platform.localPosition.y, 0.05f);
        Assert.Equal(-1, At.y, 0.05f);
        Play.Frames(60, KeyCode.RightArrow);
        // Walking off the platform removes the parent. During the next 100 idle frames x stays put
        // while y falls back to -2.
        Assert.Null(Player.transform.parent);
        var left = At;
        Play.Frames(100);
        Assert.Equal(left.x, At.x, 2);
        Assert.Equal(-2, At.y, 2);
    }

    [Fact]
    public void JumpingUpThroughTheOneWayPlatformLandsOnIt()
    {
        // From x -12.5 a jump passes up through the one-way platform, and the player rests on it
        // at -0.8 instead of at -2.
        Play.Level(-12.5f, -2);
        Play.Frames(2);
        Play.Press(KeyCode.UpArrow);
        Play.Frames(100);
        Assert.True(Player.OnGround);
        Assert.Equal(-0.8f, At.y, 2);
    }

    [Fact]
    public void TheKillZoneReloadsTheLevelAndStaysOne()
    {
        // Starting at 8.5 over the kill zone, within 100 frames the level reloads and the player
        // is back at x -10. Only one DontDestroyOnload object exists after the reload.
        Play.Level(8.5f, -2);
        Play.Frames(100);
        Assert.Equal(-10, At.x, 2);
        Assert.Single(Object.FindObjectsOfType<DontDestroyOnload>());
    }

    [Fact]
    public void TheCameraFollowsThePlayerWithinItsBoundsLetterboxed()
    {
        // The camera rect height of 0.75 equals (4/3)/(16/9), the ratio of 800x600 to 1920x1080,
        // which leaves bars of 0.125 above and below.
        Screen.SetResolution(800, 600, false);
        Play.Level();
        Play.Frames(1);
        var camera = GameObject.Find("Caméra");
        // With the player at -10 the camera holds at -7. After 200 frames to the right it matches
        // the player's x exactly.
        Assert.Equal(-7, camera.transform.position.x);
        Assert.Equal(new Rect(0, 0.125f, 1, 0.75f), camera.GetComponent<Camera>().rect);
        Play.Frames(200, KeyCode.RightArrow);
        Assert.Equal(At.x, camera.transform.position.x);
        // The screen size outlives the test, so it is set back to 1920x1080 here.
        Screen.SetResolution(1920, 1080, false);
    }

    [Fact]
    public void TheLevelFadesInFromBlack()
    {
        Play.Level();
        var fade = GameObject.Find("Fade").GetComponent<SpriteRenderer>();
        Play.Frames(1);
        // After one frame the fade alpha is 0.98, and by frame 51 it is fully transparent.
        Assert.Equal(new Color(0, 0, 0, 0.98f), fade.color);
        Play.Frames(50);
        Assert.Equal(new Color(0, 0, 0, 0), fade.color);
    }

    [Fact]
    public void TheCursorIsHiddenAndLocked()
    {
        Play.Level();
        Play.Frames(1);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }
}
