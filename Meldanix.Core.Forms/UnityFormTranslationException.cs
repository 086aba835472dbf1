using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// An inconsistent translation string or reference of a Unity Form.
    /// </summary>
    public class UnityFormTranslationException : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public UnityFormTranslationException(string message)
            : base(message)
        { }
    }
}
