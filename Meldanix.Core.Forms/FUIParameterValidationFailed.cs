using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// The form instance update parameters are not valid.
    /// </summary>
    public class FUIParameterValidationFailed : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public FUIParameterValidationFailed(string message)
            : base(message)
        { }

        /// <summary>Initializes an instance with the specified error message and the exception that caused it.</summary>
        /// <param name="message">The error message.</param>
        /// <param name="innerException">The exception that caused this one.</param>
        public FUIParameterValidationFailed(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
