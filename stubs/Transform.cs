// Stand-in for the Unity engine: the transform. Rotation is kept but not applied, since nothing in
// the scripts' scene is turned but the root segments, which have no collider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parent;
        private readonly List<Transform> children = new();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : Divide(value - parent.position, parent.lossyScale);
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public int childCount => children.Count;

        /// <summary>
        /// Children are counted in the order they were parented.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldScale = lossyScale;

            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);

            if (!worldPositionStays)
                return;

            position = worldPosition;
            localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
        }

        public Vector3 TransformPoint(Vector3 point) => position + Vector3.Scale(lossyScale, point);

        /// <summary>
        /// Turns the forward axis toward the point, with no roll.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.magnitude == 0)
                return;

            rotation = Quaternion.Euler(
                -(float)Math.Asin(direction.y / direction.magnitude) * Mathf.Rad2Deg,
                (float)Math.Atan2(direction.x, direction.z) * Mathf.Rad2Deg,
                0);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b) => new(a.x / b.x, a.y / b.y, a.z / b.z);
    }
}
