/*
 * Owns the single TreeManagement built from serialized starting values and advances it on a fixed
 * tick. Creation is lazy so other components can fetch it even before this Awake runs.
 */
using UnityEngine;

namespace Assets.Code
{
    public class TreeManagementBootstrap : MonoBehaviour
    {
        [SerializeField]
        private long initialBaseEnergy = 5;
        [SerializeField]
        private long initialGrowth = 1;
        [SerializeField]
        private long initialWaterSupply = 1;
        [SerializeField]
        private long initialEnergy = 50;

        [SerializeField] 
        private float tickLength;
        
       private float tick;
       private TreeManagement treeManagement;

       private void Awake()
       {
            GetTreeManagement();
       }

       private void FixedUpdate()
       {
           // At most one update per fixed step; e.g. tickLength 1 at 0.02 per step updates about
           // every 50 steps, and tickLength 0 updates every step.
           if (tick >= tickLength)
           {
               treeManagement.Update();
               tick -= tickLength;
           }
           tick += Time.fixedDeltaTime;
       }

       public TreeManagement GetTreeManagement()
       {
           if (treeManagement == null)
           {
               treeManagement = new TreeManagement(
                   initialBaseEnergy, initialGrowth, initialWaterSupply, initialEnergy);
           }
           return treeManagement;
       }
    }
}
