namespace LionRush.PortalAPI
{
    /// <summary>
    /// The portal page's answer to a sign-in, read from its XML.
    /// </summary>
    public class SignInResponse : PortalResponse
    {
        public string PlayerID;
    }
}
