// Stand-in for the Unity engine: the camera, renderers, materials and animation. Nothing is drawn;
// each part only keeps what the screen would show.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    /// <summary>
    /// An orthographic camera looking along +z, onto a screen of pixelWidth by pixelHeight whose
    /// pixel (0, 0) is the bottom left corner.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        public int pixelWidth { get; set; } = 800;

        public int pixelHeight { get; set; } = 600;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var unitsPerPixel = 2 * orthographicSize / pixelHeight;
            var offset = new Vector3((pos.x - pixelWidth / 2f) * unitsPerPixel, (pos.y - pixelHeight / 2f) * unitsPerPixel, 0);

            return new Ray(transform.position + offset, Vector3.forward);
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> flags = new();

        public void SetBool(string name, bool value) => flags[name] = value;

        public bool GetBool(string name) => flags.TryGetValue(name, out var value) && value;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}
