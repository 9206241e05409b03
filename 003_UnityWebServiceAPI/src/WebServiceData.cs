/*
 * Carries no members; jobs use it for request and response payloads.
 */
namespace UnityWebServiceAPI
{
    public class WebServiceData
    {
        public WebServiceData()
        {
        }
    }
}
