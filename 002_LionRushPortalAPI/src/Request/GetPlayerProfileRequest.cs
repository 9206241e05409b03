/*
 * Asks for a player's profile; all three fields are sent unencrypted, and null ones are omitted.
 */
using System;

namespace LionRush.PortalAPI.Request
{
    public class GetPlayerProfileRequest : PortalRequest, IPortalRequestIdentifier
    {
        public string PlayerID;
        public Nullable<int> WorldID;
        public string Platform;

        string IPortalRequestIdentifier.Id
        {
            get { return "MaxDashGetPlayerProfile"; }
        }
    }
}
