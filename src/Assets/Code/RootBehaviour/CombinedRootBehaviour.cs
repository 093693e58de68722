/*
 * Chains two behaviours so they act as one: applying runs the first then the second, and inverting
 * runs both inverses in that same order. Nesting combinations can chain more than two.
 */
using UnityEngine;

namespace Assets.Code.RootBehaviour
{
    public class CombinedRootBehaviour : IRootBehaviour
    {
        private readonly IRootBehaviour behaviour1;
        private readonly IRootBehaviour behaviour2;
        
        public CombinedRootBehaviour(IRootBehaviour behaviour1, IRootBehaviour behaviour2)
        {
            this.behaviour1 = behaviour1;
            this.behaviour2 = behaviour2;
        }
        
        public void PerformFunction()
        {
            behaviour1.PerformFunction();
            behaviour2.PerformFunction();
        }

        public void PerformInverseFunction()
        {
            behaviour1.PerformInverseFunction();
            behaviour2.PerformInverseFunction();
        }
    }
}
