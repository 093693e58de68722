// Stand-in for the Unity engine: the player loop and the loaded scene, and the scene manager.
// Unity runs the loop itself; here Unity's part calls Engine.RunFrame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> scene = new();
        private static readonly List<Object> destroyed = new();

        internal static bool Loading { get; private set; }

        /// <summary>
        /// A scene load asked for in the last frame, then Start for new behaviours, FixedUpdate,
        /// the physics step, Update, and last the objects destroyed during the frame.
        /// </summary>
        public static void RunFrame()
        {
            SceneManagement.SceneManager.TakePendingLoad()?.Invoke();

            foreach (var behaviour in Behaviours(false))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }

            foreach (var behaviour in Behaviours(true))
                Send(behaviour, "FixedUpdate");
            Physics.Step();
            foreach (var behaviour in Behaviours(true))
                Send(behaviour, "Update");

            foreach (var obj in destroyed.Distinct().ToList())
                Remove(obj);
            destroyed.Clear();
            Input.EndFrame();
        }

        /// <summary>
        /// Every object of the scene is destroyed, the new one is built, and Awake is sent once all
        /// its objects exist with their fields set.
        /// </summary>
        internal static void Load(Action build)
        {
            scene.Clear();
            destroyed.Clear();
            Physics.Reset();

            Loading = true;
            try
            {
                build();
            }
            finally
            {
                Loading = false;
            }

            foreach (var obj in scene.ToList())
                Awaken(obj, false);
        }

        internal static IEnumerable<GameObject> SceneObjects() => scene;

        internal static void Register(GameObject obj) => scene.Add(obj);

        internal static void Destroy(Object obj) => destroyed.Add(obj);

        internal static void Awaken(GameObject obj, bool withChildren = true)
        {
            foreach (var component in obj.components.ToList())
                Send(component, "Awake");
            for (var i = 0; withChildren && i < obj.transform.childCount; i++)
                Awaken(obj.transform.GetChild(i).gameObject);
        }

        internal static void Send(GameObject obj, string message, params object[] args)
        {
            foreach (var component in obj.components.ToList())
                Send(component, message, args);
        }

        internal static void Send(Component component, string message, params object[] args)
        {
            var method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (component is MonoBehaviour && method != null && method.GetParameters().Length == args.Length)
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private static List<MonoBehaviour> Behaviours(bool started)
            => scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.started == started).ToList();

        private static void Remove(Object obj)
        {
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }

            var gameObject = (GameObject)obj;
            gameObject.transform.SetParent(null, false);
            scene.Remove(gameObject);
            for (var i = 0; i < gameObject.transform.childCount; i++)
                Remove(gameObject.transform.GetChild(i).gameObject);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes are built by code that Unity's part registers under a build index.
    /// </summary>
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> scenes = new();
        private static Action pendingLoad;

        public static void RegisterScene(int sceneBuildIndex, Action build) => scenes[sceneBuildIndex] = build;

        /// <summary>
        /// The scene is loaded when the next frame begins, as the engine does.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            var build = scenes[sceneBuildIndex];
            pendingLoad = () => Engine.Load(build);
        }

        internal static Action TakePendingLoad()
        {
            var load = pendingLoad;
            pendingLoad = null;
            return load;
        }
    }
}
