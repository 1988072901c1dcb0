// Stand-in for the Unity engine (not Unity's code): camera, animator, audio, assets and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float fieldOfView { get; set; } = 60f;
        public bool allowMSAA { get; set; } = true;
        public RenderTexture targetTexture { get; set; }
    }

    public class RenderTexture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    // Keeps the values set.
    public class Animator : Component
    {
        private readonly Dictionary<int, bool> values = new Dictionary<int, bool>();

        public static int StringToHash(string name) => name.Aggregate(17, (h, c) => unchecked(h * 31 + c));
        public void SetBool(int id, bool value) => values[id] = value;
        public void SetTrigger(int id) => values[id] = true;

        // (host)
        public bool GetBool(string name) => values.TryGetValue(StringToHash(name), out bool v) && v;
    }

    // Reads the Resources folder beside the build; an asset holds its file's name.
    public static class Resources
    {
        private static string Folder(string path) => Path.Combine(AppContext.BaseDirectory, "Resources", path);

        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Folder(Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file is null ? null : new T { name = Path.GetFileNameWithoutExtension(file) };
        }

        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            string folder = Folder(path);
            if (!Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }
}
