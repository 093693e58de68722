using System;
using System.Collections;
using System.Reflection;
using Assets.Code;
using Assets.Code.Resource;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// Scene 0 as Unity would load it: its objects, the prefabs they name and the values of their
    /// serialized fields.
    /// </summary>
    public static class GameScene
    {
        public const int RootLayer = 8;
        public const int GroundLayer = 9;
        public const int ResourceLayer = 10;
        private const int SpawnAreaLayer = 2;
        private const int Seed = 7;

        /// <summary>
        /// Sets the collision matrix, registers the scene as scene 0, loads it and runs the first
        /// frame. The fixed seed places the resources the same way on every start.
        /// </summary>
        public static void Open()
        {
            UnityEngine.Random.InitState(Seed);
            Physics.IgnoreLayerCollision(RootLayer, GroundLayer);
            Physics.IgnoreLayerCollision(RootLayer, ResourceLayer);
            Physics.IgnoreLayerCollision(RootLayer, SpawnAreaLayer);
            SceneManager.RegisterScene(0, Build);
            SceneManager.LoadScene(0);
            Engine.RunFrame();
        }

        public static void Build()
        {
            var placeable = new Material("Placeable");

            Node(new GameObject("StartNode"), placeable);
            var prototype = Node(GameObject.CreatePrefab("RootNode"), placeable);
            prototype.gameObject.AddComponent<Rigidbody>();

            var segment = GameObject.CreatePrefab("RootSegment");
            segment.AddComponent<ScaleAdjuster>();
            segment.AddComponent<Renderer>().material = new Material("Root");

            var water = ScriptableObject.CreateInstance<RootResourceType>();
            water.name = "Water";
            var growth = ScriptableObject.CreateInstance<RootResourceType>();
            growth.name = "Growth";

            var camera = new GameObject("Camera");
            camera.transform.position = new Vector3(0, -4, -10);
            var cam = camera.AddComponent<Camera>();
            cam.orthographicSize = 6;
            var movement = Set(camera.AddComponent<CameraMovement>(), "speed", 5f);
            (movement.minX, movement.maxX, movement.minY, movement.maxY) = (-10, 10, -30, 0);

            var ground = new GameObject("Ground") { layer = GroundLayer };
            ground.transform.position = new Vector3(0, -45, 5);
            ground.AddComponent<BoxCollider>().size = new Vector3(100, 110, 10);

            var spawnArea = new GameObject("ResourceSpawnArea") { layer = SpawnAreaLayer };
            spawnArea.transform.position = new Vector3(0, -8, 0);
            var spawnBox = spawnArea.AddComponent<BoxCollider>();
            spawnBox.size = new Vector3(12, 12, 0);
            var placement = Set(spawnArea.AddComponent<ResourcesPlacement>(), "maskToDelete", (LayerMask)(1 << ResourceLayer));
            Set(placement, "spawnCollider", spawnBox);
            SetList(placement, "resourcesPrefabs",
                Spawn("Water", Resource("Water", water, 3), 8, 12, new AnimationCurve(new Keyframe(0, 50), new Keyframe(14, 100))),
                Spawn("Growth", Resource("Growth", growth, 2), 6, 10, new AnimationCurve(new Keyframe(0, 30), new Keyframe(14, 80))));

            var tree = new GameObject("Tree");
            var treeManagement = Set(tree.AddComponent<TreeManagementBootstrap>(), "tickLength", 0.1f);
            SetList(tree.AddComponent<BehaviourFactoryBootstrap>(), "assignment",
                new (string, object)[] { ("resource", water), ("scriptType", "Water") },
                new (string, object)[] { ("resource", growth), ("scriptType", "Growth") });
            var bootstrap = Set(tree.AddComponent<RootPlacementBootstrap>(), "original", prototype);
            Set(bootstrap, "cam", cam);
            Set(bootstrap, "positionMask", (LayerMask)(1 << GroundLayer));
            Set(bootstrap, "resourceMask", (LayerMask)(1 << ResourceLayer));
            Set(tree.AddComponent<RootPlacementInput>(), "cam", cam);
            Set(tree.GetComponent<RootPlacementInput>(), "selectionMask", (LayerMask)(1 << RootLayer));
            var manipulator = Set(tree.AddComponent<RendererManipulator>(), "placableMaterial", placeable);
            Set(manipulator, "nonPlacableMaterial", new Material("NotPlaceable"));
            Set(manipulator, "selectedMaterial", new Material("Selected"));
            Set(manipulator, "nonSelectedMaterial", new Material("Unselected"));
            tree.AddComponent<RootRenderer>();
            Set(tree.AddComponent<RootSpawner>(), "rootPrefab", segment);
            var score = tree.AddComponent<ScoreCounter>();

            var hud = Set(new GameObject("HUD").AddComponent<UIUpdater>(), "treeManagementBootstrap", treeManagement);
            Set(hud, "scoreCounter", score);
            foreach (var (field, label) in new[] { ("waterVal", "water"), ("nutVal", "growth"), ("energyVal", "energy"), ("energyUpkeep", "upkeep"), ("depth", "depth") })
                Set(hud, field, new GameObject(label).AddComponent<TMP_Text>());

            var endScreen = new GameObject("EndScreen");
            Set(endScreen.AddComponent<Assets.Code.GameEnd>(), "anim", endScreen.AddComponent<Animator>());
            Set(endScreen.GetComponent<Assets.Code.GameEnd>(), "score", score);
        }

        private static RootNode Node(GameObject obj, Material material)
        {
            obj.layer = RootLayer;
            obj.AddComponent<SphereCollider>().radius = 0.5f;
            obj.AddComponent<Renderer>().material = material;
            var node = Set(obj.AddComponent<RootNode>(), "maxRange", 3f);
            Set(node, "maxChildAngle", 60f);
            return Set(node, "rootDetectionMask", (LayerMask)(1 << RootLayer));
        }

        private static GameObject Resource(string name, RootResourceType type, long value)
        {
            var obj = GameObject.CreatePrefab(name);
            obj.layer = ResourceLayer;
            obj.AddComponent<SphereCollider>().radius = 0.5f;
            obj.AddComponent<Renderer>().material = new Material(name);
            Set(obj.AddComponent<RootResource>(), "resourceType", type);
            Set(obj.GetComponent<RootResource>(), "value", value);
            return obj;
        }

        private static (string, object)[] Spawn(string name, GameObject prefab, int min, int max, AnimationCurve chance)
            => new (string, object)[]
            {
                ("name", name), ("prefab", prefab), ("minSpawnQuantity", min), ("maxSpawnQuantity", max),
                ("rangeToDelete", 1f), ("spawnChance", chance)
            };

        /// <summary>
        /// Sets a serialized field by name, private ones included, as Unity fills it from the
        /// scene; a string sets an enum field by its name.
        /// </summary>
        private static T Set<T>(T target, string field, object value)
        {
            var info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info.SetValue(target, value is string name && info.FieldType.IsEnum ? Enum.Parse(info.FieldType, name) : value);
            return target;
        }

        /// <summary>
        /// Fills a serialized list field with new elements of its element type, each given as its
        /// field values.
        /// </summary>
        private static void SetList(object target, string field, params (string, object)[][] elements)
        {
            var info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
            var list = (IList)Activator.CreateInstance(info.FieldType);
            foreach (var values in elements)
            {
                var element = Activator.CreateInstance(info.FieldType.GetGenericArguments()[0]);
                foreach (var (name, value) in values)
                    Set(element, name, value);
                list.Add(element);
            }

            info.SetValue(target, list);
        }
    }
}
