// Stand-in for the Unity engine's UI (not Unity's code).
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Component { }
}
