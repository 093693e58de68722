/*
 * Swaps a renderer's material to show whether a prototype can be placed or whether a node is
 * selected; leaf highlighting reuses the placeable material.
 */
using UnityEngine;

public class RendererManipulator : MonoBehaviour
{
    [SerializeField] private Material nonPlacableMaterial;
    [SerializeField] private Material placableMaterial;
    [SerializeField] private Material selectedMaterial;

    [SerializeField] private Material nonSelectedMaterial;

    public void SetMaterial(Renderer objectRenderer, bool canPlace)
    => objectRenderer.material = canPlace ? placableMaterial : nonPlacableMaterial;

    public void SelectNode(Renderer objectRenderer, bool selected)
    => objectRenderer.material = selected ? selectedMaterial : nonSelectedMaterial;

    public void HiglightLeafNode(Renderer objectRenderer) => objectRenderer.material = placableMaterial;
}
