/*
 * Raises the tree's growth by a fixed gain when applied and lowers it by the same gain when
 * inverted, so each apply-invert pair leaves growth unchanged.
 */
namespace Assets.Code.RootBehaviour
{
    public class GrowthResourceBehaviour : IRootBehaviour
    {
        private readonly TreeManagement treeManagement;
        private readonly long growthGain;

        public GrowthResourceBehaviour(long growthGain, TreeManagement treeManagement)
        {
            this.growthGain = growthGain;
            this.treeManagement = treeManagement;
        }


        public void PerformFunction()
        {
            treeManagement.ModifyGrowth(growthGain);
        }

        public void PerformInverseFunction()
        {
            treeManagement.ModifyGrowth(-growthGain);
        }
    }
}
