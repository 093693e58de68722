/*
 * Holds the tree's energy economy as plain state with no Unity lifecycle. Each Update call applies
 * one step of income and drain and reports the first time energy falls to zero or below.
 */
using System;
using System.Numerics;
using UnityEngine;

namespace Assets.Code
{
    public sealed class TreeManagement
    {
        /// <summary>
        /// BigInteger keeps the running total from overflowing.
        /// </summary>
        private BigInteger storedEnergy;
        private long baseEnergy;
        private long growth;
        private long waterSupply;
        private long energyDrain;
        private bool triggered;

        public TreeManagement(long baseEnergy, long growth, long waterSupply, long initialEnergy = 0)
        {
            storedEnergy = initialEnergy;
            this.baseEnergy = baseEnergy;
            this.growth = growth;
            this.waterSupply = waterSupply;
            energyDrain = 0;
        }

        public void Update()
        {
            // Income divides water by ln(growth + e). Growth 0 gives ln e = 1, so a water supply
            // of 10 adds 10; growth 10 gives 10 / 2.54, truncated to 3.
            storedEnergy += (long)(waterSupply / Math.Log(growth + Math.E));
            // Drain costs the truncated log of energyDrain, with 0 mapped to ln 1 = 0; a drain of
            // 20 costs 2.
            storedEnergy -= (int)Mathf.Log(energyDrain + (energyDrain == 0 ? 1 : 0));

            if (!triggered && storedEnergy <= 0)
            {
                OnEnergyAtOrBellowZero?.Invoke();
                triggered = true;
            }
        }

        public BigInteger GetEnergyTotal() => storedEnergy;

        public long GetBaseEnergy() => baseEnergy;

        public long GetWaterSupply() => waterSupply;

        public long GetEnergyDrain() => energyDrain;

        public long GetGrowth() => growth;

        public void ModifyEnergyDrain(long drainDelta)
            => energyDrain += drainDelta;

        public void ModifyGrowth(long growthDelta)
            => growth += growthDelta;

        public void ModifyWaterSupply(long watterSupplyDelta)
            => waterSupply += watterSupplyDelta;

        public void ModifyBaseEnergy(long baseEnergyDelta)
            => baseEnergy += baseEnergyDelta;

        private event Action OnEnergyAtOrBellowZero;

        /// <summary>
        /// Assignment replaces any earlier listener.
        /// </summary>
        public void AddEnergyFailureListener(Action action) => OnEnergyAtOrBellowZero = action;
    }
}
