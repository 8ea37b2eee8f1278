/*
 * Drives the scene built by Game through xUnit facts, feeding Play the same lines Main would read.
 * xUnit makes a new instance for each fact, so the field below builds a new Game, with its
 * Engine.Reset, before every test. Checks compare Vector3's two-decimal text, TagScript flags, the
 * cursor state, or console output caught by Printed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays a fresh scene through the start's own code.
public class GameTests
{
    readonly Game game = new Game();

    Vector3 Position => game.local.transform.position;

    /// <summary>
    /// Swaps Console.Out for a StringWriter while play runs, catching what the stub Animator and
    /// Gizmos print, then puts the old writer back.
    /// </summary>
    static string Printed(Action play)
    {
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        play();
        Console.SetOut(console);
        return printed.ToString();
    }

    [Fact]
    public void WalkAndSprintGoWhereThePlayerFacesAndDiagonalsAreNotFaster()   // J1
    {
        game.Play("1 W");
        game.Play("0.5 W LeftShift");
        game.Play("0.02 MouseX=90");            // facing +x, right is -z
        game.Play("0.4 W D");
        // 1 s at 5 reaches z = 5, and 0.5 s sprinting at 10 reaches z = 10; then 0.4 s forward
        // (+x) and right (-z) at 5, split over two axes, moves 2 / √2 ≈ 1.41 on each.
        Assert.Equal("(1.41, 1.00, 8.59)", Position.ToString());
    }

    [Fact]
    public void JumpRisesAboutJumpHeightLandsAndCannotJumpInMidAir()   // J2
    {
        float top = 0;
        for (int frame = 0; frame < 100; frame++)
        {
            game.Play(frame is 1 or 20 or 40 ? "0.02 Space" : "0.02");   // on the ground, then in the air
            top = Math.Max(top, Position.y);
        }
        // The root starts at y = 1, so a rise of about jumpHeight 2 peaks near 3.
        Assert.InRange(top, 2.8f, 3.2f);
        // After 100 frames, which is 2 s, it is back on the ground at y = 1, to 3 decimals.
        Assert.Equal(1, Position.y, 3);
    }

    [Fact]
    public void RemotePlayerIgnoresInputAndOnlyItsCameraIsOff()   // J3
    {
        game.Play("0.5 W Space Mouse0 MouseX=5");
        Assert.Equal("(0.00, 1.00, 15.00) (0.00, 0.00, 1.00)", $"{game.remote.transform.position} {game.remote.transform.forward}");
        Assert.False(Game.Head(game.remote).gameObject.activeInHierarchy);
        Assert.True(Game.Head(game.local).gameObject.activeInHierarchy);
    }

    [Fact]
    public void MouseTurnsTheBodyAndPitchesOnlyTheCameraWithinNinetyDegrees()   // J4
    {
        game.Play("0.2 MouseX=9 MouseY=30");    // 90 degrees right, 600 up asked for
        Assert.Equal(1, game.local.transform.forward.x, 3);
        // A head forward.y of 1 means the pitch stopped at straight up.
        Assert.Equal(1, Game.Head(game.local).forward.y, 3);
    }

    [Fact]
    public void CursorLocksAtStartEscapeFreesItAndAClickLocksItAgain()   // J5
    {
        game.Play("0.02");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        game.Play("0.1 Escape");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        game.Play("0.1 Mouse0");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void FollowCameraIsAtThePlayerAfterEachFrame()   // J6
    {
        game.Play("0.3 W D Space");
        Assert.Equal(Position, game.followCam.transform.position);
    }

    [Fact]
    public void SwordAttackIgnoresClicksInItsCooldownAndItsTimersReset()   // J7
    {
        var tag = game.local.GetComponent<TagScript>();
        Assert.Contains("trigger Attack", Printed(() => game.Play("0.02 Mouse0")));
        Assert.True(tag.IsAttacking && !tag.canAttack);
        Assert.Empty(Printed(() => { game.Play("0.3"); game.Play("0.02 Mouse0"); }));
        game.Play("0.8");                       // t = 1.14: past 1 s, inside AttackCooldown 1.5
        Assert.False(tag.IsAttacking || tag.canAttack);
        game.Play("0.5");
        Assert.True(tag.canAttack);
    }

    [Fact]
    public void AttackRangeGizmoIsABlackWireSphereAtTheAttackPoint()   // J10
    {
        var attackPoint = game.local.GetComponent<TagScript>().attackPoint.position;
        Assert.Contains($"wire sphere at {attackPoint} radius 0.5 in black", Printed(Engine.DrawGizmos));
    }

    [Fact]
    public void CannonSpawnsOneSnowballAtTheFirePointEachCooldown()   // J8
    {
        game.Play("0.02 MouseY=30");            // up, at nothing
        game.Play("0.02 Mouse0");
        Assert.Equal(game.local.GetComponent<CannonManager>().firePoint.position, Assert.Single(game.Snowballs).transform.position);
        game.Play("0.02");
        game.Play("0.02 Mouse0");               // inside coolDownTime 0.5
        game.Play("0.5");
        Assert.Single(game.Snowballs);
        game.Play("0.02 Mouse0");
        Assert.Equal(2, game.Snowballs.Count());
    }

    [Fact]
    public void SnowballFliesForwardUntilItTouchesSomethingOrTwoSecondsPass()   // J9
    {
        game.Play("0.3 Mouse0");                // at the remote player ahead, 14 frames of flight
        // The ball starts at the fire point (0, 1.6, 1), which is 0.6 up at the head and 1 ahead,
        // so 14 frames cover 8.4 on z, 0.6 a frame.
        Assert.Equal("(0.00, 1.60, 9.40)", Assert.Single(game.Snowballs).transform.position.ToString());
        game.Play("0.2");
        // At 0.6 a frame, ten more frames would reach z = 15.4, past the near face of the remote
        // player's box at z = 14.5.
        Assert.Empty(game.Snowballs);
        game.Play("0.02 MouseX=90");
        // Mouse0 held for the whole line counts as pressed only in its first frame, so there is
        // one ball, still alive after 1.9 s and gone 0.2 s later.
        game.Play("1.9 Mouse0");                // aside, at nothing
        Assert.Single(game.Snowballs);
        game.Play("0.2");
        Assert.Empty(game.Snowballs);
    }
}
