/*
 * Drives the player with Move, Sprint and Jump for set spans of simulated time and checks its
 * position, facing and Animator flags: walking and sprinting speed, a single jump's height, and a
 * fall off the ground back to spawn.
 */
using System;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerMoveTests : SceneTest
{
    private static bool Flag(string name) => Player.GetComponent<Animator>().GetBool(name);

    [Test]
    public void WalkingGoesFiveUnitsASecondAlongTheCameraAndSprintingTen()
    {
        Device.Press("Move", new Vector2(1, 1));
        Frames(1);
        // Five units a second along the diagonal (1, 1) gives 5 / √2 ≈ 3.54 on each axis after one
        // second.
        AssertNear(Player.transform.position, 3.54f, 1, 3.54f);
        Assert.That(Player.transform.rotation.eulerAngles.y, Is.EqualTo(135).Within(0.5));
        Assert.That(Flag("IsWalking"), Is.True);
        Device.Release("Move");
        Engine.RunFrame();
        Assert.That(Flag("IsWalking"), Is.False);

        Device.Press("Sprint");
        Device.Press("Move", new Vector2(0, 1));
        Frames(0.5f);
        // Sprinting doubles it: 10 × 0.5 s adds 5 to z, from 3.54 to 8.54.
        AssertNear(Player.transform.position, 3.54f, 1, 8.54f);
        Assert.That(Flag("IsSprinting"), Is.True);
    }

    [Test]
    public void AJumpRisesAboutThreeAndLandsAndAJumpInTheAirIsIgnored()
    {
        Tap("Jump");
        Frames(0.2f);
        Assert.That(Flag("IsGrounded"), Is.False);
        // Still airborne 0.2 seconds in, this second jump must not lift the player again, so the
        // peak stays near 4, three above the start height of 1.
        Tap("Jump");
        float peak = 0;
        for (int i = 0; i < 50; i++)
        {
            Engine.RunFrame();
            peak = Math.Max(peak, Player.transform.position.y);
        }
        Assert.That(peak, Is.EqualTo(4).Within(0.2));
        AssertNear(Player.transform.position, 0, 1, 0);
        Assert.That(Flag("IsGrounded"), Is.True);
    }

    [Test]
    public void WalkingOffTheEdgeFallsBackToTheSpawnPoint()
    {
        Device.Press("Move", new Vector2(1, 0));
        // At five a second this is 12 units along x, after which the player must be below y = 0.
        Frames(2.4f);
        Device.Release("Move");
        Assert.That(Player.transform.position.y, Is.LessThan(0));
        Frames(1.5f);
        AssertNear(Player.transform.position, 0, 1, 0);
        Assert.That(Flag("IsGrounded"), Is.True);

        // Steered back under the ground while falling, the player still comes back on top of it.
        Device.Press("Move", new Vector2(1, 0));
        Frames(2.2f);
        Device.Release("Move");
        Frames(0.4f);
        Device.Press("Move", new Vector2(-1, 0));
        Frames(0.2f);
        Device.Release("Move");
        Frames(1.5f);
        AssertNear(Player.transform.position, 0, 1, 0);
    }
}
