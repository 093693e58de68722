/*
 * Updates materials in response to placement input. The selected parent is marked, the previous
 * selection is restored, and the prototype shows whether it can be placed.
 */
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    internal class RootRenderer : MonoBehaviour
    {
        private (Renderer, IRootNode) previouslySelected;

        private RootPlacementInput input;
        private RendererManipulator rendererManipulator;

        void Awake()
        {
            input = GetComponent<RootPlacementInput>();
            rendererManipulator = GetComponent<RendererManipulator>();

            input.AddConfirmationListener(ConfirmPlacement);
            input.AddParentSelectedListener(OnParentSelected);
            input.AddPrototypeUpdateListener(OnPrototypeUpdate);
        }

        private void ConfirmPlacement(Renderer parentRenderer, IRootNode placedNode)
        {
            // After a placement the parent returns to the non-selected material.
            rendererManipulator.SelectNode(parentRenderer, selected: false);
        }

        private void OnParentSelected(Renderer parentRenderer, IRootNode selectedNode)
        {
            // The tuple starts as (null, null), so the first selection restores nothing.
            if (previouslySelected.Item2 != null)
            {
                rendererManipulator.SelectNode(previouslySelected.Item1, selected: false);
                // A previous node that still has no children keeps the leaf look.
                if (previouslySelected.Item2.GetChildren().Count() == 0)
                    rendererManipulator.HiglightLeafNode(previouslySelected.Item1);
            }

            rendererManipulator.SelectNode(parentRenderer, selected: true);

            previouslySelected = (parentRenderer, selectedNode);
        }

        private void OnPrototypeUpdate(Renderer renderer, bool placeable)
        {
            // Runs every frame in prototype mode.
            rendererManipulator.SetMaterial(renderer, placeable);
        }
    }
}
