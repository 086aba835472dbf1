/*
 * Exception types for the framework: one rebuilds a failure reported by a worker from its action
 * result, the other carries framework-level errors with an optional inner cause.
 */
using System;
using Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol;

namespace Meldanix.ThirdPartyConversionFramework.Common
{
    public class ExceptionFromWorker : Exception
    {
        public string OriginalExceptionType { get; }
        public long OriginalErrorCode { get; }

        /// <summary>
        /// The worker's message becomes this exception's message, while its type and code are kept
        /// only as values on these properties.
        /// </summary>
        public ExceptionFromWorker(TPCFActionResult commandResult) : base(commandResult.ErrorMessage)
        {
            OriginalExceptionType = commandResult.ExceptionType;
            OriginalErrorCode = commandResult.ErrorCode;
        }
    }

    public class FrameworkException : Exception
    {
        public FrameworkException(string message)
            :base(message)
        { }

        public FrameworkException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
