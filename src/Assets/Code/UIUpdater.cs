/*
 * Mirrors tree stats onto on-screen text each frame and shows the maximum depth whenever the score
 * counter reports a change. It reads the shared TreeManagement from the bootstrap once, in Awake.
 */
using TMPro;
using UnityEngine;

namespace Assets.Code
{
    public class UIUpdater : MonoBehaviour
    {
        [SerializeField]
        private TreeManagementBootstrap treeManagementBootstrap;
        [SerializeField]
        private ScoreCounter scoreCounter;
        
        private TreeManagement treeManagement;
        [SerializeField]
        private TMP_Text waterVal;
        [SerializeField]
        private TMP_Text nutVal;
        [SerializeField]
        private TMP_Text energyVal;
        [SerializeField]
        private TMP_Text energyUpkeep;
        [SerializeField]
        private TMP_Text depth;

        public void Awake()
        {
            treeManagement = treeManagementBootstrap.GetTreeManagement();
            scoreCounter.AddMaxDepthChangedListener(UpdateScore);
        }

        private void UpdateScore(float score)
        {
            // Up to three decimals: 3.14159 shows as 3.142 and 2 as 2.
            depth.text = score.ToString("0.###");
        }

        public void Update()
        {
            waterVal.text = treeManagement.GetWaterSupply().ToString();
            nutVal.text = treeManagement.GetGrowth().ToString();
            energyVal.text = treeManagement.GetEnergyTotal().ToString();
            // The drain is shown wrapped in ln(...), e.g. a drain of 16 shows as ln(16).
            energyUpkeep.text = "ln(" + treeManagement.GetEnergyDrain().ToString() +")";
        }
    }
}
