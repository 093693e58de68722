// Stand-in for the Unity engine: objects, game objects, components and Unity's messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    /// <summary>
    /// The base of everything the engine knows. Destroy waits for the end of the frame.
    /// </summary>
    public class Object
    {
        private string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        /// <summary>
        /// Clones a game object, or the game object of a component, with its children into the
        /// loaded scene, and sends Awake to the clone's components once all of them exist.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var component = original as Component;
            var source = component == null ? original as GameObject : component.gameObject;
            var clone = source.Clone();
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Awaken(clone);

            return (T)(component == null ? clone : (Object)clone.components[source.components.IndexOf(component)]);
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        /// <summary>
        /// Only objects of the loaded scene are found, never a prefab.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
            => Engine.SceneObjects().SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
            => (T)Activator.CreateInstance(typeof(T), true);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal readonly bool isPrefab;

        public int layer { get; set; }

        public Transform transform { get; }

        /// <summary>
        /// A new game object belongs to the loaded scene.
        /// </summary>
        public GameObject(string name) : this(name, false)
        {
        }

        private GameObject(string name, bool isPrefab)
        {
            this.name = name;
            this.isPrefab = isPrefab;
            transform = (Transform)Add(typeof(Transform));
            if (!isPrefab)
                Engine.Register(this);
        }

        /// <summary>
        /// Stands for a prefab asset: it is in no scene, gets no messages and is never found; it
        /// is only cloned.
        /// </summary>
        public static GameObject CreatePrefab(string name) => new(name, true);

        public T AddComponent<T>() where T : Component
        {
            var component = Add(typeof(T));
            if (!isPrefab && !Engine.Loading)
                Engine.Send(component, "Awake");

            return (T)component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        private Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);

            return component;
        }

        /// <summary>
        /// Components are new instances with their public and [SerializeField] fields copied, and
        /// all of an engine component's; the other fields are fresh.
        /// </summary>
        internal GameObject Clone()
        {
            var clone = new GameObject(name) { layer = layer };
            clone.transform.localPosition = transform.localPosition;
            clone.transform.rotation = transform.rotation;
            clone.transform.localScale = transform.localScale;

            foreach (var component in components.Skip(1))
            {
                var copy = clone.Add(component.GetType());
                for (var type = component.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public
                                 | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField))
                                || type.Assembly == typeof(Object).Assembly))
                            field.SetValue(copy, field.GetValue(component));
                    }
                }
            }

            for (var i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.Clone().transform.SetParent(clone.transform, false);

            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
    }

    /// <summary>
    /// Gets Awake, Start, FixedUpdate, Update, OnTriggerStay and OnTriggerExit by name, private
    /// methods included, as the engine sends them.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }
}
