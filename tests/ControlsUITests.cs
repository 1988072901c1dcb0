/*
 * Reads the HUD part of the program's status, a '|'-joined list of sprite and hint names, while
 * cycling game modes and pressing the scale and rotate axes, so it pins down which hints each mode
 * shows and how an axis entry swaps between its Pressed and Released names.
 */
using NUnit.Framework;
using UnityEngine;
using UnityEngine.InputSystem;

public class ControlsUITests : SceneTest
{
    [Test]
    public void ThePanelShowsEachModesHints()
    {
        // The starting OnFoot mode shows a single sprite and no axis hints.
        Assert.That(Hud, Is.EqualTo("buildGamemodeSprite"));
        Tap("Change Game Mode");
        Assert.That(Hud, Is.EqualTo("magicGamemodeSprite|01 Scale Up X Released|03 Scale Up Y Released|05 Scale Up Z Released|shrinkSprite|rotateModeSprite"));
        Tap("Change Game Mode");
        Assert.That(Hud, Is.EqualTo("thirdPersonGamemodeSprite|explodeSprite|teleportSprite"));
        Tap("Change Game Mode");
        Assert.That(Hud, Is.EqualTo("buildGamemodeSprite"));
    }

    [Test]
    public void AnAxisShowsPressedAndReleasedWhenScalingUpScalingDownAndRotating()
    {
        Tap("Change Game Mode");
        Device.Press("Scale/Rotate X");
        Assert.That(Hud, Does.Contain("|00 Scale Up X Pressed|"));
        Device.Release("Scale/Rotate X");
        Assert.That(Hud, Does.Contain("|01 Scale Up X Released|"));

        // Switching to scaling down turns shrinkSprite into expandSprite and moves the axis
        // entries to their Scale Down names.
        Tap("Change Scale Mode");
        Assert.That(Hud, Does.EndWith("|expandSprite|rotateModeSprite"));
        Device.Press("Scale/Rotate Y");
        Assert.That(Hud, Does.Contain("|08 Scale Down Y Pressed|"));
        Device.Release("Scale/Rotate Y");
        Assert.That(Hud, Does.Contain("|09 Scale Down Y Released|"));

        Tap("Change Building Mode");
        string rotating = "magicGamemodeSprite|3 Rotate X Released|1 Rotate Y Released|5 Rotate Z Released|scaleModeSprite";
        Assert.That(Hud, Is.EqualTo(rotating));
        // A second Change Building Mode leaves rotation on; only Change Scale Mode leads back to
        // scaling, and it keeps the scale-down choice.
        Tap("Change Building Mode");
        Assert.That(Hud, Is.EqualTo(rotating));
        Device.Press("Scale/Rotate Z");
        Assert.That(Hud, Does.EndWith("|4 Rotate Z Pressed|scaleModeSprite"));
        Device.Release("Scale/Rotate Z");
        Assert.That(Hud, Is.EqualTo(rotating));

        Tap("Change Scale Mode");
        Assert.That(Hud, Does.EndWith("|expandSprite|rotateModeSprite"));

        // Disabled and enabled again, the panel still answers a press once.
        GameObject canvas = GameObject.Find("Canvas");
        canvas.SetActive(false);
        canvas.SetActive(true);
        // A single press must toggle once, from expandSprite to shrinkSprite; two toggles would
        // end back on expandSprite.
        Tap("Change Scale Mode");
        Assert.That(Hud, Does.EndWith("|shrinkSprite|rotateModeSprite"));
    }
}
