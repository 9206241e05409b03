using System;

namespace LionRush.PortalAPI
{
    /// <summary>
    /// Portal cipher attribute is used to notify PortalMapper to encrypt or decrypt the field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false)]
    public class PortalCipherAttribute : Attribute
    {
    }
}
