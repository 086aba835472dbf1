using System;
using Meldanix.ConversionFrameworkPluginInterface;

namespace Meldanix.ThirdPartyConversionFramework.Common.MessageProtocol
{
    /// <summary>
    /// Third-party conversion framework action result. An action result has an opcode to identify what
    /// the action result corresponds to and then any results from the execution of that action - if
    /// successful (which will include the command result), and if unsuccessful (which will include any
    /// error codes from exceptions).
    /// </summary>
    [Serializable]
    public class TPCFActionResult
    {
        /// <summary>
        /// The private constructor forces the use of the factories below, so IsOK always matches
        /// which fields are filled.
        /// </summary>
        private TPCFActionResult() { }

        public static TPCFActionResult SuccessResult(CommandResult completionParameters)
        {
            // Only Result is set on success. The error fields stay null and 0.
            return new TPCFActionResult { Result = completionParameters, IsOK = true };
        }

        public static TPCFActionResult FailureResult(string exceptionType, string errorMessage, Int64 errorCode)
        {
            return new TPCFActionResult
            {
                ExceptionType = exceptionType,
                ErrorMessage = errorMessage,
                ErrorCode = errorCode,
                IsOK = false
            };
        }

        public static TPCFActionResult FailureResult(string errorMessage)
        {
            // A null exception type and an error code of 0 mark a failure that did not come from
            // an exception.
            return FailureResult(exceptionType: null, errorMessage: errorMessage, errorCode: 0);
        }

        public static TPCFActionResult FailureResult(Exception ex)
        {
            if (ex is PluginException pEx)
            {
                // The base type name is reported even for derived plugin exceptions. ErrorCode is
                // carried as an Int64.
                return FailureResult(typeof(PluginException).Name, pEx.Message, (Int64)pEx.ErrorCode);
            }

            // HResult is sign-extended, so 0x80004005 arrives as -2147467259.
            return FailureResult(ex.GetType().Name, ex.Message, ex.HResult);
        }

        public CommandResult Result { get; private set; }
        public string ExceptionType { get; private set; }
        public string ErrorMessage { get; private set; }
        public Int64 ErrorCode { get; private set; }
        public bool IsOK { get; private set; }
    }
}
