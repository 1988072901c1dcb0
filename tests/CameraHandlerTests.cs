/*
 * Drives the scene's Look, Change Game Mode and Zoom actions and checks the camera that results:
 * its yaw and pitch, where it orbits around the head or stops short of the wall, each view's pitch
 * limits, the first- or third-person placement each mode gives, and the field of view and look
 * speed zoom sets.
 */
using NUnit.Framework;
using UnityEngine;

public class CameraHandlerTests : SceneTest
{
    private static Vector3 Look => CameraTransform.rotation.eulerAngles;

    [Test]
    public void TheCameraOrbitsBehindTheHeadAndStopsInFrontOfTheWall()
    {
        // The Wall stands behind: the camera sits half a unit in front of it.
        AssertNear(CameraTransform.position, 0, 6.325f, -6.1f);
        // A horizontal delta of 720 turns the yaw by 720 × 0.25 = 180 degrees, as 360 later adds
        // 90.
        Tap("Look", 720, 0);
        Assert.That(Look.y, Is.EqualTo(180).Within(0.01));
        AssertNear(CameraTransform.position, -1, 7.75f, 8);

        // Disabled and enabled again, the camera still answers Look.
        GameObject camera = CameraTransform.gameObject;
        camera.SetActive(false);
        camera.SetActive(true);
        Tap("Look", 360, 0);
        Assert.That(Look.y, Is.EqualTo(270).Within(0.01));
    }

    [Test]
    public void PitchIsHeldWithinEachViewsLimits()
    {
        // Euler angles report a negative pitch as 360 minus it: OnFoot holds pitch between -35
        // (325) and 50, and Building, from the third pass on, between -90 (270) and 80.
        float[] limits = { 50, 325, 80, 270 };
        for (int i = 0; i < 4; i++)
        {
            if (i == 2) Tap("Change Game Mode");
            Tap("Look", 0, i % 2 == 0 ? -1000 : 1000);
            Assert.That(Look.x, Is.EqualTo(limits[i]).Within(0.01));
        }
    }

    [Test]
    public void LeavingOnFootGivesFirstPersonAndLeavingMagicThirdPerson()
    {
        Tap("Change Game Mode");
        Tap("Look", 720, 0);
        AssertNear(CameraTransform.position, 0, 4, 0);
        Assert.That(Player.transform.rotation.eulerAngles.y, Is.EqualTo(180).Within(0.01));
        Tap("Change Game Mode");
        Tap("Change Game Mode");
        AssertNear(CameraTransform.position, -1, 7.75f, 8);
    }

    [Test]
    public void ZoomSetsTheFieldOfViewAndTheLookSpeed()
    {
        Tap("Change Game Mode");
        Tap("Change Game Mode");
        Camera camera = CameraTransform.GetComponent<Camera>();
        Tap("Zoom In");
        Tap("Look", 100, 0);
        Assert.That(camera.fieldOfView, Is.EqualTo(15));
        Assert.That(Look.y, Is.EqualTo(275).Within(0.01));
        // At field of view 90 a 100-unit Look adds 100 × 0.25 = 25 degrees, from 275 to 300.
        Tap("Zoom Out");
        Tap("Look", 100, 0);
        Assert.That(camera.fieldOfView, Is.EqualTo(90));
        Assert.That(Look.y, Is.EqualTo(300).Within(0.01));
    }
}
