using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class ScaleAdjuster : MonoBehaviour
    {
        [SerializeField]
        private float scaleToAdd = 1f;

        public void ScaleAdjust(RootNode rootNode, IRootNode i)
        {
            // Each added descendant thickens the segment in x and y while its length in z stays
            // the same.
            transform.localScale = transform.localScale + new Vector3(scaleToAdd, scaleToAdd, 0);

            var parentNode = rootNode.GetParent() as RootNode;
            var grandparentNode = parentNode?.GetParent() as RootNode;

            if (grandparentNode != null)
            {
                // The segment leading to the parent is the grandparent's transform child at the
                // parent's index in the grandparent's list, which assumes the two orders match.
                var index = grandparentNode.GetChildren().Select((x, l) => (x, l)).Where(x => x.Item1.Equals(parentNode)).First().Item2;

                // The thickening recurses up to the top node, so every ancestor segment grows once.
                grandparentNode.transform.GetChild(index).GetComponent<ScaleAdjuster>().ScaleAdjust(parentNode, rootNode);
            }
        }
    }
}
