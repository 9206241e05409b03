/*
 * Exception that only forwards its message to System.Exception and adds no state of its own.
 */
using UnityEngine;
using System;


namespace Drarevio.Library.Localization
{
    public class NotSupportedLanguageException : Exception
    {
        public NotSupportedLanguageException(string message) : base(message)
        {
            // nop
        }
    }
}
