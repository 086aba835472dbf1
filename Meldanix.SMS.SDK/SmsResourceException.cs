using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.SMS.SDK
{
    /// <summary>
    /// Standardized exception returned from SMS SDK when an SMS API operation fails.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SmsResourceException : Exception
    {
        /// <summary>
        /// Parameterless constructor for callers that have no message to attach.
        /// </summary>
        public SmsResourceException()
        { }

        public SmsResourceException(string message) : base(message)
        { }

        /// <summary>
        /// Keeps the underlying error as InnerException so the original cause stays visible.
        /// </summary>
        public SmsResourceException(string message, Exception inner) : base(message, inner)
        { }
    }
}
