using System;

using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow
{
    /// <summary>
    /// Exception that is thrown on any workflow exception.
    /// </summary>
    /// <since>13.0</since>
    public class WorkflowException : Exception
    {
        /// <summary>
        /// The error code is stored without checks and may be null.
        /// </summary>
        private readonly string _errorCode;

        /// <summary>
        /// Creates a new Workflow exception with the specified message and error code.
        /// </summary>
        /// <param name="message">Message the user sees.</param>
        /// <param name="errorCode">Error code for the exception.</param>
        public WorkflowException(string message, string errorCode)
            : base(message)
        {
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(errorCode);
            _errorCode = errorCode;
        }

        /// <summary>
        /// Creates a new Workflow exception with the specified message, error code and inner exception.
        /// </summary>
        /// <param name="message">Message the user sees</param>
        /// <param name="errorCode">Error code for the exception</param>
        /// <param name="innerException">Exception that caused this exception.</param>
        public WorkflowException(string message, string errorCode, Exception innerException) 
            : base(message, innerException)
        {
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(errorCode);
            // Unlike the message and error code, the inner exception is required on this overload.
            Guard.VerifyArgumentNotNull(innerException, "innerException");
            _errorCode = errorCode;
        }

        /// <summary>
        /// The error code for the exception.
        /// </summary>
        public string ErrorCode { get { return _errorCode; } }
    }
}
