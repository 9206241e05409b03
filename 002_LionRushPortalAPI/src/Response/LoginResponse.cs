/*
 * Login reply with no fields beyond the inherited Error.
 */
namespace LionRush.PortalAPI.Response
{
    public class LoginResponse : PortalResponse
    {
    }
}
