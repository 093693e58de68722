/*
 * Runs the placement of one new root node: it creates a prototype for a chosen parent, moves it,
 * and then either attaches or discards it. The caller invokes OnRootPlacementSwitchOn, then
 * UpdateNode each frame until it returns true, then OnRootPlacementSwitchOff. The current and
 * parent fields carry the session between these calls. Scene work comes in as delegates. After a
 * placement, switch-off builds the node's behaviour from the resources under it and raises the
 * done event.
 */
using System;
using Assets.Code.Resource;
using Assets.Code.RootBehaviour;
using UnityEngine;

namespace Assets.Code
{
    public class RootPlacement
    {
        public enum Intent
        {
            Move,
            Place,
            Exit
        }

        private RootNode current;
        private IRootNode parent;

        private readonly RootBehaviourFactory rootBehaviourFactory;

        private readonly Func<Vector3> GetDesiredRootNodePosition;
        private readonly Func<IRootNode, RootNode> InstantiateRoot;
        private readonly Func<Vector3, IRootResource[]> GetRootResources;

        private event Action<RootNode, IRootNode> OnRootPlacementDone;

        private event Action<RootNode> OnRootPlacementExit;

        public RootPlacement(
            RootBehaviourFactory rootBehaviourFactory,
            Func<Vector3> getDesiredRootNodePosition,
            Func<IRootNode, RootNode> instantiateRoot,
            Func<Vector3, IRootResource[]> getRootResource,
            Action<RootNode, IRootNode> onRootPlacementDone,
            Action<RootNode> onRootPlacementExit)
        {
            // A null factory or delegate fails here at once; the two event handlers may be null.
            this.rootBehaviourFactory = rootBehaviourFactory ?? throw new ArgumentException("Root behaviour factory cannot be null");

            GetDesiredRootNodePosition = getDesiredRootNodePosition ?? throw new ArgumentException("Root position function cannot be null");
            InstantiateRoot = instantiateRoot ?? throw new ArgumentException("Instantiate function cannot be null");
            GetRootResources = getRootResource ?? throw new ArgumentException("Resource provider function cannot be null");

            OnRootPlacementDone += onRootPlacementDone;
            OnRootPlacementExit += onRootPlacementExit;
        }

        public bool UpdateNode(Intent intent)
        {
            switch (intent)
            {
                case Intent.Move:
                    // Move returns false, which keeps the session open.
                    current.transform.position = GetDesiredRootNodePosition();
                    break;

                case Intent.Place:
                    // A refused placement returns false, so the prototype stays and can be moved
                    // again.
                    return parent.TryAddChild(current);

                case Intent.Exit:
                    // Returning true with current cleared makes the following switch-off skip the
                    // behaviour and the done event.
                    OnRootPlacementExit?.Invoke(current);
                    current = null;

                    return true;
            }

            return false;
        }

        public void OnRootPlacementSwitchOn(IRootNode parent)
        {
            this.parent = parent;
            current = InstantiateRoot(parent);
        }

        public void OnRootPlacementSwitchOff()
        {
            // After Exit current is null, so only the state is cleared.
            if (current != null)
            {
                var behaviour = ProcessBehaviour(GetRootResources(current.GetPosition()));

                current.AssignRootBehaviour(behaviour);

                OnRootPlacementDone?.Invoke(current, parent);
            }

            parent = null;
            current = null;
        }

        private IRootBehaviour ProcessBehaviour(IRootResource[] resources)
        {
            // The distance and range to the parent are passed to every created behaviour.
            float dist = (parent.GetPosition() - current.GetPosition()).magnitude;
            float maxDist = parent.GetMaxRange();

            IRootBehaviour behaviour = NoBehaviour.Instance;

            foreach (var res in resources)
                behaviour = rootBehaviourFactory.CombineBehaviours(behaviour, rootBehaviourFactory.CreateBehaviour(res, current, dist, maxDist));

            // Appends the empty-resource behaviour unless it was already the sole input. When no
            // resource is found, the single NoRootResource is used once; two resources give both
            // behaviours plus the empty one.
            if (resources.Length != 1 || (resources.Length == 1 && resources[0] != NoRootResource.Instance))
                behaviour = rootBehaviourFactory.CombineBehaviours(behaviour, rootBehaviourFactory.CreateBehaviour(NoRootResource.Instance, current, dist, maxDist));

            return behaviour;
        }

        public Renderer GetPrototypeRenderer() => current.GetComponent<Renderer>();

        public bool CanPlace() => parent.CanAddChild(current);

        public void AddRootPlacementListener(Action<RootNode, IRootNode> action)
            => OnRootPlacementDone += action;
    }
}
