/*
 * Builds the shared root behaviour factory and fills it from inspector-set pairs of a resource
 * type and a script kind. Awake registers one constructor per pair, keyed by the resource's name,
 * and each constructor yields a Water, Growth or empty behaviour. GetRootBehaviourFactory creates
 * the factory lazily, so other components can fetch it before or after this Awake runs. It needs a
 * TreeManagementBootstrap on the same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Code.Resource;
using Assets.Code.RootBehaviour;

namespace Assets.Code
{
    public class BehaviourFactoryBootstrap : MonoBehaviour
    {
        [SerializeField]
        private List<ResourceToScriptAssignment> assignment;

        private RootBehaviourFactory factory;

        private void Awake()
        {
            factory = GetRootBehaviourFactory();

            // Each iteration has its own item, so every registered lambda keeps its own script
            // type.
            foreach (var item in assignment)
                factory.RegisterConstructor(
                        item.resource.name,
                        (l, n, tm) => GetRootBehaviour(l, n, tm, item.scriptType)
                    );
        }

        private IRootBehaviour GetRootBehaviour(long l, IRootNode i, TreeManagement tm, BehavioralScript bs)
            => bs switch
            {
                BehavioralScript.Water => new WaterResourceBehaviour(l, tm),
                BehavioralScript.Growth => new GrowthResourceBehaviour(l, tm),
                _ => NoBehaviour.Instance,
            };

        public RootBehaviourFactory GetRootBehaviourFactory()
        {
            if (factory == null)
            {
                var treeManagement = GetComponent<TreeManagementBootstrap>().GetTreeManagement();
                factory = new RootBehaviourFactory(treeManagement);
            }

            return factory;
        }

        [System.Serializable]
        private enum BehavioralScript
        {
            Water,
            Growth
        }

        [System.Serializable]
        private struct ResourceToScriptAssignment
        {
            public RootResourceType resource;
            public BehavioralScript scriptType;
        }
    }
}
