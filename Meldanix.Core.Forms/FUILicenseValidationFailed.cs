using System;

namespace Meldanix.Core.Forms
{
    /// <summary>
    /// The licence, configuration or form type checks of a form instance update failed.
    /// </summary>
    public class FUILicenseValidationFailed : Exception
    {
        /// <summary>Initializes an instance with the specified error message.</summary>
        /// <param name="message">The error message.</param>
        public FUILicenseValidationFailed(string message)
            : base(message)
        { }

        /// <summary>Initializes an instance with the specified error message and the exception that caused it.</summary>
        /// <param name="message">The error message.</param>
        /// <param name="innerException">The exception that caused this one.</param>
        public FUILicenseValidationFailed(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
