using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// A form value that cannot be mapped to the keyword it is stored in.
    /// </summary>
    public class UnityFormKeywordMappingException : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public UnityFormKeywordMappingException(string message)
            : base(message)
        { }
    }
}
