using System;

namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// This exception includes an error message that can be returned as HTTP 422 Unprocessable Entity
    /// </summary>
    public class OperationOutcomeException : Exception
    {
        /// <summary>
        /// Only the message is carried, and that message text is what the summary describes as
        /// returnable in a 422 response.
        /// </summary>
        public OperationOutcomeException(string message)
            : base(message)
        {
        }
    }
}
