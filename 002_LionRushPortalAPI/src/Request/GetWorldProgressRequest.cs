/*
 * Asks for one player's saved progress in a world; both fields are sent unencrypted.
 */
using System;

namespace LionRush.PortalAPI.Request
{
    public class GetWorldProgressRequest : PortalRequest, IPortalRequestIdentifier
    {
        public string PlayerID;
        public Nullable<int> WorldID;

        string IPortalRequestIdentifier.Id
        {
            get { return "MaxDashGetWorldProgress"; }
        }
    }
}
