/*
 * Adds a visible segment between the parent and each newly placed node, parents it to the parent
 * node, and subscribes it to grow when that node later gets children.
 */
using UnityEngine;

namespace Assets.Code
{
    public class RootSpawner : MonoBehaviour
    {
        [SerializeField]
        private GameObject rootPrefab;

        private void Awake()
        {
            GetComponent<RootPlacementBootstrap>()
                .GetRootPlacement()
                .AddRootPlacementListener((rn, parent) => SpawnRoot(rn, (RootNode)parent));
        }

        private void SpawnRoot(RootNode node, RootNode parent)
        {
            var position = node.GetPosition();
            var parentPosition = parent.GetPosition();

            var spawnedRoot = Instantiate(rootPrefab, parentPosition, Quaternion.identity);
            var spawnedRootTransform = spawnedRoot.transform;
            var scaleAdjuster = spawnedRootTransform.GetComponent<ScaleAdjuster>();

            node.AddChildAddedListener(scaleAdjuster.ScaleAdjust);

            spawnedRootTransform.LookAt(position);

            // The segment's length along z is the distance: a parent at (0,0,0) and a node at
            // (0,-3,0) give a scale of (1,1,3) once the next line resets x and y.
            spawnedRootTransform.localScale = Vector3.forward * Vector3.Distance(parentPosition, position);

            spawnedRootTransform.localScale = new Vector3(1, 1, spawnedRootTransform.localScale.z);

            spawnedRootTransform.SetParent(parent.transform, true);
        }
    }
}
