/*
 * Profile reply; both fields arrive encrypted, and Gender keeps one character.
 */
using System;

namespace LionRush.PortalAPI.Response
{
    public class GetPlayerProfileResponse : PortalResponse
    {
        [PortalCipher]
        public string NickName;

        [PortalCipher]
        public Nullable<char> Gender;
    }
}
