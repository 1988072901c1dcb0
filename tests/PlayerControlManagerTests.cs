/*
 * Checks the control manager's mode cycle through the three input maps of its shared
 * PlayerControls, reading each map's enabled flag, and how it handles a second instance and being
 * disabled and enabled.
 */
using System;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerControlManagerTests : SceneTest
{
    private static bool[] Enabled()
    {
        PlayerControls c = PlayerControlManager.Controls;
        return new[] { c.OnFoot.enabled, c.Building.enabled, c.Magic.enabled };
    }

    [Test]
    public void ChangeGameModeWalksTheCycleWithOnlyTheCurrentMapAnswering()
    {
        Assert.That(Enabled(), Is.EqualTo(new[] { true, false, false }));
        // Clearing the captured console output leaves only the switch messages for the final
        // check.
        log.GetStringBuilder().Clear();
        string[] modes = { "OnFoot", "Building", "Magic" };
        for (int i = 1; i <= 3; i++)
        {
            Assert.That(Device.Press("Change Game Mode"), Is.True);
            Engine.RunFrame();
            Assert.That(PlayerControlManager.CurrentMode.ToString(), Is.EqualTo(modes[i % 3]));
            // Step i lands on mode i % 3, so at i = 3 the cycle is back at OnFoot and only that
            // map is on.
            Assert.That(Enabled(), Is.EqualTo(new[] { i % 3 == 0, i % 3 == 1, i % 3 == 2 }));
        }
        Assert.That(log.ToString().Trim().Split(Environment.NewLine),
            Is.EqualTo(new[] { "Switched to Building mode", "Switched to Magic mode", "Switched to OnFoot mode" }));
    }

    [Test]
    public void ASecondManagerIsDestroyedAndAManagerEnabledAgainEnablesOnlyItsMode()
    {
        PlayerControls first = PlayerControlManager.Controls;
        GameObject second = new GameObject("Second");
        second.AddComponent<PlayerControlManager>();
        Engine.RunFrame();
        // The cast is false once Unity has destroyed the object.
        Assert.That((bool)second, Is.False);
        Assert.That(PlayerControlManager.Controls, Is.SameAs(first));
        Assert.That(Enabled(), Is.EqualTo(new[] { true, false, false }));

        Tap("Change Game Mode");
        GameObject manager = GameObject.Find("PlayerControlManager");
        // Disabling turns every map off; enabling again turns on only Building, the mode set by
        // the tap above.
        manager.SetActive(false);
        Assert.That(Enabled(), Is.EqualTo(new[] { false, false, false }));
        manager.SetActive(true);
        Assert.That(Enabled(), Is.EqualTo(new[] { false, true, false }));
    }
}
