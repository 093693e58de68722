/*
 * Adds a fixed gain to the tree's water supply when applied and subtracts the same gain when
 * inverted, so an apply-invert pair leaves the supply unchanged.
 */
namespace Assets.Code.RootBehaviour
{
    public class WaterResourceBehaviour : IRootBehaviour
    {
        private readonly long waterGain;

        private readonly TreeManagement treeManagement;

        public WaterResourceBehaviour(long waterGain, TreeManagement treeManagement)
        {
            this.waterGain = waterGain;
            this.treeManagement = treeManagement;
        }

        public void PerformFunction()
        {
            treeManagement.ModifyWaterSupply(waterGain);
        }

        public void PerformInverseFunction()
        {
            treeManagement.ModifyWaterSupply(-waterGain);
        }
    }
}
