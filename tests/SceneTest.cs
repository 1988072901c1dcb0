using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.InputSystem;

// Each test starts from the example's scene, and drives it through the device and the frames.
public abstract class SceneTest
{
    protected StringWriter log;

    [SetUp]
    public void BuildScene()
    {
        log = new StringWriter();
        Console.SetOut(log);
        Program.BuildScene();
        // The controller finds the ground on its second frame.
        Frames(0.04f);
    }

    protected static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Engine.RunFrame();
    }

    // Presses an action for one frame.
    protected static void Tap(string action, float x = 0, float y = 0)
    {
        Device.Press(action, new Vector2(x, y));
        Engine.RunFrame();
        Device.Release(action);
    }

    protected static GameObject Player => GameObject.Find("Player");
    protected static Transform CameraTransform => GameObject.Find("Player Camera").transform;
    protected static int Blocks => Engine.Objects.Count(g => g.name == "Box(Clone)");
    protected static string Hud => Program.Status().Split("hud=")[1];

    protected static void AssertNear(Vector3 actual, float x, float y, float z) =>
        Assert.That(actual.ToString(), Is.EqualTo(new Vector3(x, y, z).ToString()));
}
