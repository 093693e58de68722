using System.Linq;
using Assets.Code;
using Assets.Code.Resource;
using Example;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's stand-in keeps one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The player's side: opens scene 0 as the example does, gives input at the screen's pixels,
    /// runs frames and reads what the screen shows.
    /// </summary>
    internal static class Play
    {
        /// <summary>
        /// Scene 0 with one resource of the type moved to the point, and none of the others, so
        /// that no test rests on where they fall.
        /// </summary>
        public static RootResource Open(string type = null, Vector3 at = default)
        {
            Input.SetAxis("Horizontal", 0);
            Input.SetAxis("Vertical", 0);
            GameScene.Open();

            RootResource kept = null;
            foreach (var resource in Object.FindObjectsOfType<RootResource>())
            {
                if (kept == null && resource.GetResourceTypeName() == type)
                    (kept = resource).transform.position = at;
                else
                    Object.Destroy(resource.gameObject);
            }

            Frames(1);
            return kept;
        }

        public static void Frames(int count)
        {
            for (var i = 0; i < count; i++)
                Engine.RunFrame();
        }

        public static void Key(KeyCode key)
        {
            Input.PressKey(key);
            Frames(1);
        }

        public static void Click(Vector3 world)
        {
            Input.mousePosition = Pixel(world);
            Input.PressMouseButton(0);
            Frames(1);
        }

        /// <summary>
        /// Selects the node at from and starts a root whose prototype then follows the cursor to
        /// the point, drawn as it may be placed there.
        /// </summary>
        public static void StartRoot(Vector3 from, Vector3 to)
        {
            Click(from);
            Key(KeyCode.Space);
            Input.mousePosition = Pixel(to);
            Frames(3);
        }

        public static void Grow(Vector3 from, Vector3 to)
        {
            StartRoot(from, to);
            Key(KeyCode.Space);
        }

        public static string Hud() => Program.Hud();

        public static long Energy() => long.Parse(Object.FindObjectsOfType<TMP_Text>().Single(t => t.name == "energy").text);

        public static RootNode Node(Vector3 at) => Object.FindObjectsOfType<RootNode>().Single(n => Vector3.Distance(n.GetPosition(), at) < 0.01f);

        public static string Material(Component component) => component.GetComponent<Renderer>().material.name;

        /// <summary>
        /// The segment that starts at the point.
        /// </summary>
        public static Vector3 Segment(Vector3 at)
            => Object.FindObjectsOfType<ScaleAdjuster>().Single(s => Vector3.Distance(s.transform.position, at) < 0.01f).transform.localScale;

        private static Vector3 Pixel(Vector3 world)
        {
            var cam = Object.FindObjectOfType<Camera>();
            var pixelsPerUnit = cam.pixelHeight / (2 * cam.orthographicSize);
            var offset = (world - cam.transform.position) * pixelsPerUnit;
            return new Vector3(offset.x + cam.pixelWidth / 2f, offset.y + cam.pixelHeight / 2f, 0);
        }
    }
}
