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

        // Plays on a new object at that point; as the stand-in's clips have no length, it stays.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject g = new GameObject("One shot audio");
            g.transform.position = position;
            AudioSource source = g.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
        }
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
        public static T Load<T>(string path) where T : Object, new() =>
            LoadAll<T>(Path.GetDirectoryName(path)).FirstOrDefault(a => a.name == Path.GetFileName(path));

        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }
}
