/*
 * Attribute that carries two keys plus description and extra text, and AllowMultiple lets one
 * member carry several of them.
 */
namespace System.ComponentModel
{
    using System;

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class Descriptor : Attribute
    {
        public string PrimaryKey;
        public string SecondaryKey;
        public string Description;
        public string Extra;

        /// <summary>
        /// Leaves the secondary key empty; Description and Extra also start empty and can be set as
        /// named arguments where the attribute is applied.
        /// </summary>
        public Descriptor(string primaryKey) : this(primaryKey, string.Empty)
        {
        }

        public Descriptor(string primaryKey, string secondaryKey)
        {
            PrimaryKey = primaryKey;
            SecondaryKey = secondaryKey;
            Description = string.Empty;
            Extra = string.Empty;
        }
    }
}
