/*
 * Reversible effect on the tree: apply it, or undo it by inverting.
 */
namespace Assets.Code.RootBehaviour
{
    public interface IRootBehaviour
    {
        void PerformFunction();
        
        void PerformInverseFunction();
    }
}
