/*
 * Puts the scene in Magic mode before every test, then checks Explode Other, Explode Self and
 * Teleport by the objects left in the scene, the player's and camera's state and the captured log.
 */
using NUnit.Framework;
using UnityEngine;

public class MagicModeTests : SceneTest
{
    [SetUp]
    public void ToMagic()
    {
        // Two changes go OnFoot, Building, Magic.
        Tap("Change Game Mode");
        Tap("Change Game Mode");
    }

    [Test]
    public void ExplodeOtherBreaksTheCrateIntoBlocksThatGoAfterThirtySeconds()
    {
        GameObject crate = GameObject.Find("Crate");
        Tap("Explode Other");
        AudioSource strike = GameObject.Find("One shot audio").GetComponent<AudioSource>();
        Assert.That(strike.clip.name, Is.EqualTo("Strike SFX"));
        Assert.That(strike.isPlaying, Is.True);
        // A destroyed Unity object converts to false while the reference is still held.
        Assert.That((bool)crate, Is.False);
        Assert.That(Blocks, Is.EqualTo(125));
        // After thirty seconds of frames all 125 pieces must be gone.
        Frames(30);
        Assert.That(Blocks, Is.EqualTo(0));
    }

    [Test]
    public void ExplodeOtherLeavesTheGround()
    {
        // Pitching down aims at the ground, which Explode Other must leave in place.
        Tap("Look", 0, -100);
        Tap("Explode Other");
        Assert.That(Blocks, Is.EqualTo(0));
        Assert.That(GameObject.Find("Ground"), Is.Not.Null);
    }

    [Test]
    public void ExplodeSelfKeepsTheCameraAndItsBlocksGoAfterThirtySeconds()
    {
        Vector3 view = CameraTransform.position;
        Tap("Explode Self");
        Assert.That(Player, Is.Null);
        Assert.That(Blocks, Is.EqualTo(125));
        Frames(30);
        Assert.That(Blocks, Is.EqualTo(0));
        Assert.That(CameraTransform.GetComponent<Camera>().fieldOfView, Is.EqualTo(110));
        AssertNear(CameraTransform.position, view.x, view.y, view.z);
        Assert.That(log.ToString(), Does.Not.Contain("Exception"));
    }

    [Test]
    public void TeleportMovesOntoTheGroundAimedAtAndNotIntoTheSky()
    {
        Tap("Look", 0, -100);
        Tap("Teleport");
        AssertNear(Player.transform.position, -4, 1, 0);
        // Looking far up aims at the sky, so this teleport must not move the player.
        Tap("Look", 0, 1000);
        Tap("Teleport");
        AssertNear(Player.transform.position, -4, 1, 0);
    }
}
