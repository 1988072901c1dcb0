// The start: does the engine's part. It builds the scene that Unity's scene file would hold, runs
// the frames, and takes typed commands as the input device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set by BuildScene and read by Status, so Status needs BuildScene to have run first; crate is
    /// kept only so Status can report whether it still exists.
    /// </summary>
    private static GameObject player, crate;
    private static Camera playerCamera;
    private static List<Image> images;

    public static void Main()
    {
        BuildScene();
        // One frame runs before the first report, so each active script's Start and first
        // FixedUpdate and Update have run.
        Engine.RunFrame();
        Console.WriteLine(Status());
        string line;
        // ReadLine gives null at the end of input, which ends the program; each command is
        // followed by exactly one status line.
        while ((line = Console.ReadLine()) != null)
        {
            Command(line.Trim());
            Console.WriteLine(Status());
        }
    }

    // `Move 0 1`, `Jump`, `release Move` or `wait 1.5`; then one frame, or the frames asked for.
    private static void Command(string line)
    {
        // Runs of spaces count as one separator, so "Move  0 1" reads like "Move 0 1".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        string name = line;
        bool reached = true;
        if (words.Length == 2 && words[0] == "wait")
        {
            // Seconds become whole frames at the fixed step: "wait 1.5" gives 1.5 / 0.02 = 75
            // frames. The number is read in the invariant culture that BuildScene sets.
            frames = (int)Math.Round(float.Parse(words[1]) / Time.deltaTime);
        }
        else if (words.Length > 1 && words[0] == "release")
        {
            // Eight characters cover "release" and the space after it, so a name of several words
            // such as "Change Game Mode" stays whole.
            name = line.Substring(8).Trim();
            // False when no enabled map holds the name, even though a release still clears that
            // action in disabled maps.
            reached = Device.Release(name);
        }
        else if (words.Length > 2 && float.TryParse(words[^2], out float x) && float.TryParse(words[^1], out float y))
        {
            name = string.Join(" ", words[..^2]);
            reached = Device.Press(name, new Vector2(x, y));
        }
        else if (line.Length > 0)
        {
            // Anything else is a button press named by the whole line; an empty line presses
            // nothing, keeps reached true and just runs one frame.
            reached = Device.Press(line);
        }
        if (!reached) Console.WriteLine($"No enabled action is named \"{name}\".");
        for (int i = 0; i < frames; i++) Engine.RunFrame();
    }

    // The scene, with the serialized fields set as Unity would set them.
    public static void BuildScene()
    {
        // Fixes the number format for parsing in Command and for the numbers in Status, so "1.5"
        // means one and a half whatever the machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Removes any earlier scene, so BuildScene can be run again.
        Engine.Clear();
        new GameObject("PlayerControlManager").AddComponent<PlayerControlManager>();
        Block("Ground", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20)).tag = "Ground";
        crate = Block("Crate", new Vector3(-6, 1, 0), new Vector3(2, 2, 2));
        Block("Wall", new Vector3(0, 5, -7), new Vector3(20, 10, 1));
        GameObject box = new GameObject("Box");
        // Inactive template; its copies are named "Box(Clone)", which Status counts as blocks.
        box.SetActive(false);
        box.AddComponent<BoxCollider>();
        box.AddComponent<Rigidbody>();

        // Layer 2 is Ignore Raycast, so raycasts made without a mask pass through the player.
        player = new GameObject("Player") { layer = 2 };
        GameObject cameraObject = Child("Player Camera", player.transform);
        cameraObject.transform.localRotation = Quaternion.Euler(20, 0, 0);
        playerCamera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraHandler>();
        Transform bone = player.transform;
        // Builds a five-deep chain of children under the player; bone ends as "head", lifted 1.5
        // above its parent.
        foreach (string name in new[] { "Armature", "b.spine", "t.spine", "neck", "head" }) bone = Child(name, bone).transform;
        bone.localPosition = new Vector3(0, 1.5f, 0);
        // Moved after its children are attached, so they follow it: the camera ends at (0, 1, 0)
        // and the head at (0, 2.5, 0).
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<CharacterController>();
        player.AddComponent<Animator>();
        PlayerMove move = player.AddComponent<PlayerMove>();
        Set(move, "spawnPoint", new Vector3(0, 1, 0));
        Set(move, "deathYThreshold", -10f);
        MagicMode magic = player.AddComponent<MagicMode>();
        Set(magic, "explodeForce", 1f);
        Set(magic, "box", box);

        GameObject canvas = new GameObject("Canvas");
        images = Enumerable.Range(0, 6).Select(i => Child("Image", canvas.transform).AddComponent<Image>()).ToList();
        ControlsUI ui = canvas.AddComponent<ControlsUI>();
        Set(ui, "controlsImages", images);
        // Each private Sprite field of ControlsUI gets a sprite named after that field, so the hud
        // part of Status shows which fields' sprites are on screen.
        foreach (FieldInfo field in typeof(ControlsUI).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(Sprite)))
        {
            field.SetValue(ui, new Sprite { name = field.Name });
        }
    }

    public static string Status()
    {
        Vector3 look = playerCamera.transform.rotation.eulerAngles;
        Animator animator = player.GetComponent<Animator>();
        // player and crate turn false once destroyed, because a destroyed object converts to
        // false.
        return $"mode={PlayerControlManager.CurrentMode} player={(player ? player.transform.position.ToString() : "gone")} " +
            $"yaw={player.transform.rotation.eulerAngles.y:F1} grounded={animator.GetBool("IsGrounded")} " +
            $"walking={animator.GetBool("IsWalking")} sprinting={animator.GetBool("IsSprinting")} " +
            $"camera={playerCamera.transform.position} look=({look.x:F1}, {look.y:F1}) fov={playerCamera.fieldOfView} " +
            $"blocks={Engine.Objects.Count(g => g.name == "Box(Clone)")} crate={(bool)crate} " +
            $"hud={string.Join("|", images.Where(i => i.gameObject.activeSelf).Select(i => i.sprite?.name))}";
    }

    private static GameObject Block(string name, Vector3 position, Vector3 size)
    {
        GameObject g = new GameObject(name);
        g.transform.position = position;
        g.AddComponent<BoxCollider>().size = size;
        return g;
    }

    private static GameObject Child(string name, Transform parent)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        return g;
    }

    /// <summary>
    /// Writes a private instance field by reflection; a misspelled name makes GetField return null,
    /// so the call throws a NullReferenceException.
    /// </summary>
    private static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
