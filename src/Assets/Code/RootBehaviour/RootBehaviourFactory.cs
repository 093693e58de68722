/*
 * Builds root behaviours keyed by resource type name. Constructors registered per material get the
 * factory's TreeManagement bound in, and CreateBehaviour passes them the resource value and node;
 * unregistered types fall back to a length-based default.
 */
using System;
using System.Collections.Generic;
using Assets.Code.Resource;

namespace Assets.Code.RootBehaviour
{
    public sealed class RootBehaviourFactory
    {
        private readonly Dictionary<string, Func<long, IRootNode, IRootBehaviour>> constructors = new();
        private readonly TreeManagement treeManagement;

        public RootBehaviourFactory(TreeManagement treeManagement)
        {
            this.treeManagement = treeManagement;
        }
        
        public void RegisterConstructor(string material, Func<long, IRootNode, TreeManagement, IRootBehaviour> constructor)
        {
            // Dictionary.Add throws if the same material is registered twice.
            constructors.Add(material, (l, n) => constructor.Invoke(l, n, treeManagement));
        }

        public IRootBehaviour CreateBehaviour(IRootResource resource,
            IRootNode node, float rootLength, float maxRootLength)
        {
            if (!constructors.TryGetValue(resource.GetResourceTypeName(), out var constructor))
            {
                // The fallback ignores the resource value and node and uses only the root lengths.
                constructor = (l, n) => new DefaultRootBehaviour(rootLength, maxRootLength, treeManagement);
            }

            return constructor.Invoke(resource.GetResourceValue(), node);
        }

        public IRootBehaviour CombineBehaviours(IRootBehaviour behaviour1, IRootBehaviour behaviour2)
        {
            return new CombinedRootBehaviour(behaviour1, behaviour2);
        }
    }
}
