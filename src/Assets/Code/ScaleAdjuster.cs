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

            if (parentNode != null)
            {
                // The child's index in the parent's list is used as a transform child index, which
                // assumes the two orders match.
                var index = parentNode.GetChildren().Select((x, l) => (x, l)).Where(x => x.Item1.Equals(rootNode)).First().Item2;

                // The thickening recurses up to the top node, so every ancestor segment grows too.
                parentNode.transform.GetChild(index).GetComponent<ScaleAdjuster>().ScaleAdjust(parentNode, rootNode);
            }
        }
    }
}
