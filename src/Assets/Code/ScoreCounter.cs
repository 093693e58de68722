/*
 * Tracks how deep the root tree reaches, measured as a node's absolute vertical distance from the
 * starting root, and ends the game on energy failure. Depth rises live as child-added events
 * arrive. On failure the deepest recorded node is checked again, the end event carries the final
 * maximum, and the list is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    internal class ScoreCounter : MonoBehaviour
    {
        private readonly List<IRootNode> nodes = new();

        private event Action<float> OnGameEnd;
        private event Action<float> OnDepthChanged;

        private float maxDepth;

        private IRootNode rootNode;

        private void Awake()
        {
            var placement = GetComponent<RootPlacementBootstrap>();
            placement.GetRootPlacement().AddRootPlacementListener((n, p) => AddNodeToList(n));
            GetComponent<TreeManagementBootstrap>().GetTreeManagement().AddEnergyFailureListener(CalculateDepthAndEnd);

            placement.AddRootChildAddedListener(OnRootPlaced);

            maxDepth = 0;
        }

        private void Start()
        {
            // The first RootNode found is the depth reference and the list's first entry, so the
            // list is not empty at the first failure.
            rootNode = FindObjectOfType<RootNode>();
            nodes.Add(rootNode);

            // Sends the starting depth of 0 to listeners.
            OnDepthChanged?.Invoke(maxDepth);
        }

        private void AddNodeToList(IRootNode r)
            => nodes.Add(r);

        private void CalculateDepthAndEnd()
        {
            // The comparator returns the sign of the y difference, so the last element has the
            // lowest y, the deepest node.
            nodes.Sort((x, y) => (int)Mathf.Sign(y.GetPosition().y - x.GetPosition().y));

            // A root at y 0 and a deepest node at y -7.5 give a depth of 7.5.
            var currentDepth = Mathf.Abs((nodes[^1].GetPosition() - rootNode.GetPosition()).y);

            if (currentDepth > maxDepth)
            {
                maxDepth = currentDepth;

                OnDepthChanged?.Invoke(maxDepth);
            }

            nodes.Clear();

            OnGameEnd?.Invoke(maxDepth);
        }

        public void AddGameEndListener(Action<float> finalDepthFunction)
            => OnGameEnd += finalDepthFunction;

        public void AddMaxDepthChangedListener(Action<float> depth)
            => OnDepthChanged += depth;

        private void OnRootPlaced(RootNode parent, IRootNode child)
        {
            float currentDepth = Mathf.Abs((child.GetPosition() - rootNode.GetPosition()).y);

            // A depth equal to the current maximum raises no event.
            if (currentDepth <= maxDepth)
                return;

            maxDepth = currentDepth;

            OnDepthChanged?.Invoke(maxDepth);
        }
    }
}
