/*
 * A node of the player's root tree that decides whether another node may attach as its child and
 * records the link both ways. CanAddChild gates TryAddChild by range, the child's trigger
 * contacts, a clear line of sight and two angle limits. A successful add sets the child's parent
 * and raises the child-added event.
 */
using Assets.Code.RootBehaviour;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class RootNode : MonoBehaviour, IRootNode
    {
        /// <summary>
        /// Held weakly, so GetParent returns null when no parent is set or the target is gone.
        /// </summary>
        private readonly WeakReference<IRootNode> parent = new(null);
        private IRootBehaviour behaviour;

        private readonly List<IRootNode> children = new();

        [SerializeField]
        private float maxRange;

        [SerializeField]
        private float maxChildAngle;

        [SerializeField]
        private LayerMask rootDetectionMask;

        private readonly HashSet<Collider> inCollision = new();

        public IEnumerable<IRootNode> GetChildren() => children;

        public float GetMaxRange() => maxRange;

        public Vector3 GetPosition() => transform.position;

        public bool TryAddChild(IRootNode n)
        {
            if (!CanAddChild(n))
                return false;

            children.Add(n);
            n.AssignParent(this);

            OnChildAdded?.Invoke(this, n);

            return true;
        }

        private event Action<RootNode, IRootNode> OnChildAdded;

        public bool IsColliding()
        {
            return inCollision.Count > 0;
        }

        private void OnTriggerStay(Collider collider)
        {
            inCollision.Add(collider);
        }

        private void OnTriggerExit(Collider collider)
        {
            inCollision.Remove(collider);
        }

        public IRootNode GetParent()
        {
            parent.TryGetTarget(out IRootNode n);

            return n;
        }

        public void AssignParent(IRootNode n)
        {
            // Only the first parent sticks; later calls leave it unchanged.
            if (parent.TryGetTarget(out _))
                return;

            parent.SetTarget(n);
        }

        public void AssignRootBehaviour(IRootBehaviour behaviour)
        {
            if (behaviour == null) return;

            this.behaviour = behaviour;
        }

        public bool CanAddChild(IRootNode n)
        {
            // Squared lengths skip the square root: with maxRange 2, a child 3 units away gives 9
            // > 4 and is refused.
            if ((GetPosition() - n.GetPosition()).sqrMagnitude > (GetMaxRange() * GetMaxRange()))
                return false;

            if (n.IsColliding())
                return false;

            if (!PathClear(n))
                return false;

            // The parent angle is the bend away from the incoming segment, or away from straight
            // down at the top node. The child angle is the tilt from straight down. Both must be
            // strictly below maxChildAngle.
            var parentAngle = Vector3.Angle(GetParent() == null ? Vector3.down : (GetPosition() - GetParent().GetPosition()), n.GetPosition() - GetPosition());
            var childAngle = Vector3.Angle(Vector3.down, n.GetPosition() - GetPosition());

            return parentAngle < maxChildAngle && childAngle < maxChildAngle;
        }

        private bool PathClear(IRootNode other)
        {
            var position = GetPosition();
            var dir = other.GetPosition() - position;

            // The path is clear when nothing on the mask lies between the two points, or when the
            // first hit is the child itself.
            if (!Physics.Raycast(new Ray(position, dir), out RaycastHit hit, dir.magnitude, rootDetectionMask))
                return true;

            var comp = hit.collider.gameObject.GetComponent<IRootNode>();
            return other.Equals(comp);
        }

        public IRootBehaviour GetBehaviour() => behaviour;

        public void AddChildAddedListener(Action<RootNode, IRootNode> listener)
            => OnChildAdded += listener;
    }
}
