/*
 * Login body carrying only world and platform; PortalAPI builds its job through GetLoginRequest.
 */
using System;

namespace LionRush.PortalAPI.Request
{
    public class LoginRequest : PortalRequest, IPortalRequestIdentifier
    {
        public Nullable<int> WorldID;
        public string Platform;

        string IPortalRequestIdentifier.Id
        {
            get { return "MaxDashLogin"; }
        }
    }
}
