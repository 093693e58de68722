using System.Collections.Generic;
using Assets.Code.RootBehaviour;
using UnityEngine;

/// <summary>
/// A node of a root tree, linked to its parent and its child nodes.
/// </summary>
public interface IRootNode
{
    
    /// <summary>
    /// Tries to add a child node to this node.
    /// </summary>
    /// <param name="n">the new child node</param>
    bool TryAddChild(IRootNode n);
    /// <summary>
    /// Lets a caller check whether a child could be added without adding it.
    /// </summary>
    bool CanAddChild(IRootNode n);

    Vector3 GetPosition();
    float GetMaxRange();
    IEnumerable<IRootNode> GetChildren();
    IRootNode GetParent();
    /// <summary>
    /// Sets the parent link only. TryAddChild handles the child link.
    /// </summary>
    void AssignParent(IRootNode n);
    /// <summary>
    /// A node holds a single behaviour. Use CombineBehaviours to attach several.
    /// </summary>
    void AssignRootBehaviour(IRootBehaviour behaviour);
    IRootBehaviour GetBehaviour();
    bool IsColliding();
}
