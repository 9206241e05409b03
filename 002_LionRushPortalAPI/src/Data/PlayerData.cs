/*
 * Nested value groups for world progress: spin state, inventory counts, and running totals and
 * bests. PortalMapper writes each non-null field as an element named after it, encrypting the
 * fields marked PortalCipher. On reading, it leaves fields with absent elements null.
 */
using System;

namespace LionRush.PortalAPI.Data
{
    public class SpinData
    {
        [PortalCipher]
        public Nullable<Int16> Count;

        [PortalCipher]
        public Nullable<DateTime> Time;

        [PortalCipher]
        public Nullable<DateTime> ResetAt;
    }

    public class InventoryData
    {
        [PortalCipher]
        public Nullable<Int16> ReviveToken;

        [PortalCipher]
        public Nullable<Int16> StepMultiplier;
    }

    public class StatisticData
    {
        [PortalCipher]
        public Nullable<Int64> TotalSteps;
        [PortalCipher]
        public Nullable<Int64> TotalOrbs;
        [PortalCipher]
        public Nullable<Int64> TotalCoins;

        [PortalCipher]
        public Nullable<Int64> MostSteps;
        [PortalCipher]
        public Nullable<Int64> MostOrbs;
        [PortalCipher]
        public Nullable<Int64> MostCoins;
    }
}
