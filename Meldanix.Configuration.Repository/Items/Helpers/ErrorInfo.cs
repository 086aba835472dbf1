/*
 * Holds an error message, and in the generic form also an enum value that tells what kind of error
 * it is.
 */
using System;
using Meldanix.Common;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class ErrorInfo
    {
        public string ErrorMessage { get; set; }

        public ErrorInfo(string errorMessage)
        {
            this.ErrorMessage = errorMessage;
        }
    }

    public class ErrorInfo<T> : ErrorInfo
    {
        public T ErrorType { get; private set; }

        public ErrorInfo(T errorType, string errorMessage) : base(errorMessage)
        {
            // T has no declared constraint, so this run-time check makes construction fail when T
            // isn't an enum.
            Guard.VerifyArgumentNotFalse(typeof(T).IsEnum, "Type", "The type must be an enum.");
            this.ErrorType = errorType;
        }
    }
}
