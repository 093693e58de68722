/*
 * Fallback behaviour that adds a length-based upkeep to the tree's energy drain and removes the
 * same amount on inversion.
 */
using System;
using UnityEngine;

namespace Assets.Code.RootBehaviour
{
    public class DefaultRootBehaviour : IRootBehaviour
    {
        private readonly long energyUpkeep;
        private readonly TreeManagement treeManagement;

        public DefaultRootBehaviour(float rootLength, float maxLength, TreeManagement treeManagement)
        {
            this.treeManagement = treeManagement ?? throw new ArgumentException("Tree managment cannot be null!");
            
            // Shorter roots cost more: maxLength 10 and rootLength 4 give 2*10-4 = 16.
            energyUpkeep = Mathf.RoundToInt(2 * maxLength - rootLength);
        }
        
        public void PerformFunction()
        {
            treeManagement.ModifyEnergyDrain(energyUpkeep);
        }

        public void PerformInverseFunction()
        {
            treeManagement.ModifyEnergyDrain(-energyUpkeep);
        }
    }
}
