/*
 * Progress save body for one player and world. Score, TreasurePoints, CharacterID and Quest are
 * encrypted as whole values. Spin, Inventory and Stats are unmarked, so only their own marked
 * fields are encrypted, and null groups are left out.
 */
using System;

using LionRush.PortalAPI.Data;

namespace LionRush.PortalAPI.Request
{
    public class SetWorldProgressRequest : PortalRequest, IPortalRequestIdentifier
    {
        public string PlayerID;
        public Nullable<int> WorldID;

        [PortalCipher]
        public Nullable<int> Score;

        [PortalCipher]
        public Nullable<int> TreasurePoints;

        [PortalCipher]
        public Nullable<int> CharacterID;

        public SpinData Spin;

        public InventoryData Inventory;

        public StatisticData Stats;

        [PortalCipher]
        public string Quest;

        string IPortalRequestIdentifier.Id
        {
            get { return "MaxDashSetWorldProgress"; }
        }
    }
}
