using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// A Unity Form string holds the translation file's separator, so it cannot be exported.
    /// </summary>
    public class UnityFormSeparatorFoundException : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public UnityFormSeparatorFoundException(string message)
            : base(message)
        { }
    }
}
