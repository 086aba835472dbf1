/*
 * Collects error details in a list for an error response. AddError fills in the caller's details
 * object and appends it. AddException adds the exception's message, then its direct inner
 * exception's message when there is one, each through AddError.
 */
using Meldanix.SignatureService.Common.Interfaces;
using System;
using System.Collections.Generic;

namespace Meldanix.SignatureService.Common.Models
{
    public class ESignServiceErrorResponse : IESignServiceErrorModel, IESignErrorResponse
    {
        /// <summary>
        /// Set in the constructor and only ever appended to; Details returns this same list, not a
        /// copy.
        /// </summary>
        private List<ESignServiceErrorCodeDetails> details;
        public ESignServiceErrorResponse()
        { 
            this.details = new List<ESignServiceErrorCodeDetails>();
        }
        public IEnumerable<ESignServiceErrorCodeDetails> Details
        {
            get => this.details;
        }

        public void AddError(string errorMessage, ESignServiceErrorCodeDetails errorType, string stackTrace = "", long errorCode = 0)
        {
            // The given object is not copied: its fields are overwritten and that same instance is
            // stored.
            var error = errorType;
            error.ErrorMessage = errorMessage;
            error.StackTrace = stackTrace;
            error.ErrorCode = errorCode;
            details.Add(error);
        }

        public void AddException(Exception ex, ESignServiceErrorCodeDetails errorType)
        {
            // A null exception still adds one entry, with the message "Unknown Error".
            // AddException leaves the stack trace empty and the code at zero.
            this.AddError(getErrorMessage(ex), errorType);
            // Only the immediate inner exception is recorded; deeper ones are skipped.
            if(ex != null && ex.InnerException != null)
            {
                var local = ex.InnerException;
                this.AddError(getErrorMessage(local), errorType);
            }
        }

        private string getErrorMessage(Exception ex)
        {
            string errorMessage = "Unknown Error";
            if (ex != null)
                errorMessage = ex.Message;
            return errorMessage;
        }
    }
}
