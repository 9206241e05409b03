/*
 * Base for every request object that PortalMapper serialises into a body.
 */
using UnityWebServiceAPI;

namespace LionRush.PortalAPI
{
    public class PortalRequest : WebServiceData
    {

    }
}
