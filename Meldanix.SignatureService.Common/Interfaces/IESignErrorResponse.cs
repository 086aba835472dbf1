/*
 * Collects error entries; in ESignServiceErrorResponse, AddError fills in the supplied details
 * object and AddException records exception messages through it.
 */
using Meldanix.SignatureService.Common.Models;
using System;

namespace Meldanix.SignatureService.Common.Interfaces
{
   public interface IESignErrorResponse
    {
        void AddError(string errorMessage, ESignServiceErrorCodeDetails errorType, string stackTrace = "", long errorCode = 0);
        void AddException(Exception ex, ESignServiceErrorCodeDetails errorType);
    }
}
