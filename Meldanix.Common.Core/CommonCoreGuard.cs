using System;
using System.Diagnostics;
using Meldanix.Common.Core.Keywords.Exceptions;
using Meldanix.Keywords;

namespace Meldanix.Common.Core
{
    // Its callers, in the Meldanix.Core namespaces, pass the platform-wide Meldanix.FailureOptions.
    using FailureOptions = global::Meldanix.FailureOptions;

    /// <summary>
    /// Raises a failure the way the caller's FailureOptions ask: LogError writes it to the trace
    /// log, ThrowException throws it; with neither, the caller goes on and reports the failure
    /// through its own return value.
    /// </summary>
    public static class CommonCoreGuard
    {
        public static void ThrowOptional(Exception exception, FailureOptions options)
        {
            if ((options & FailureOptions.LogError) == FailureOptions.LogError)
            {
                Trace.TraceError(exception.ToString());
            }

            if ((options & FailureOptions.ThrowException) == FailureOptions.ThrowException)
            {
                throw exception;
            }
        }

        public static void ThrowOptionalApplicationException(string message, FailureOptions options)
        {
            ThrowOptional(new ApplicationException(message), options);
        }

        public static void ThrowOptionalArgumentException(string message, FailureOptions options)
        {
            ThrowOptional(new ArgumentException(message), options);
        }

        public static void ThrowOptionalArgumentOutOfRangeException(string paramName, object actualValue, string message, FailureOptions options)
        {
            ThrowOptional(new ArgumentOutOfRangeException(paramName, actualValue, message), options);
        }

        public static void ThrowOptionalInvalidKeywordValueException(string message, IKeywordType keywordType, string value, FailureOptions options)
        {
            ThrowOptional(new InvalidKeywordValueException(message + " (keyword type '" + keywordType.Name + "', value '" + value + "')", keywordType as Meldanix.Common.Core.Keywords.KeywordType, value), options);
        }

        public static void ThrowOptionalInvalidOperationException(string message, FailureOptions options = FailureOptions.ThrowException)
        {
            ThrowOptional(new InvalidOperationException(message), options);
        }
    }
}
