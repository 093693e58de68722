/*
 * Supplies the scene-facing parts of RootPlacement and relays every node's child-added event
 * through one event of its own. GetRootPlacement builds the placement on first call with a
 * mouse-driven position, creation of a node at the parent, a sphere query for resources, and
 * destruction of the prototype on exit. Awake subscribes the node already in the scene, and each
 * later node is subscribed when it is created, so listeners register only once, here.
 */
using Assets.Code.Resource;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class RootPlacementBootstrap : MonoBehaviour
    {
        private RootPlacement placement;

        [SerializeField]
        private RootNode original;

        [SerializeField]
        private Camera cam;

        [SerializeField]
        private LayerMask positionMask;

        [SerializeField]
        private LayerMask resourceMask;

        private event Action<RootNode, IRootNode> OnChildAdded;

        private const float MAX_RAYCAST_LENGTH = 1000f;
        private const float RESOURCE_RADIUS = 1f;

        private void Awake()
        {
            FindObjectOfType<RootNode>().AddChildAddedListener(TriggerChildAdded);
        }

        public RootPlacement GetRootPlacement()
        {
            // The position delegate reads placement, which is assigned before that delegate can
            // run.
            return placement ??= new RootPlacement(
                GetComponent<BehaviourFactoryBootstrap>().GetRootBehaviourFactory(),
                () =>
                {
                    // If the ray misses, the prototype stays where it is.
                    if (!Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, MAX_RAYCAST_LENGTH, positionMask))
                        return placement.GetPrototypeRenderer().transform.position;

                    return hit.point;
                },
                parent =>
                {
                    // The new node starts at its parent's position until the first Move.
                    var rootNode = Instantiate(original, parent.GetPosition(), Quaternion.identity);
                    rootNode.AddChildAddedListener(TriggerChildAdded);

                    return rootNode;
                },
                pos =>
                {
                    var resources = Physics
                    .OverlapSphere(pos, RESOURCE_RADIUS, resourceMask)
                    .Select(x => x.GetComponent<IRootResource>())
                    .ToArray();

                    // An empty query becomes a single NoRootResource, which is the case
                    // ProcessBehaviour recognises.
                    return resources.Length == 0 ? new NoRootResource[] { NoRootResource.Instance } : resources;
                },
                null,
                rn =>
                {
                    Destroy(rn.gameObject);
                }
            );
        }

        private void TriggerChildAdded(RootNode parent, IRootNode child)
            => OnChildAdded?.Invoke(parent, child);

        public void AddRootChildAddedListener(Action<RootNode, IRootNode> action)
            => OnChildAdded += action;
    }
}
