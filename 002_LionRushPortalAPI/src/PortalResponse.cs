/*
 * Base for mapped replies; CompleteResponse casts the mapper's result to it.
 */
using UnityWebServiceAPI;

namespace LionRush.PortalAPI
{
    public class PortalResponse : WebServiceData
    {
        public string Error;
    }
}
