using System;
using System.Web;
using System.Web.Util;
using Meldanix.Server;

namespace Meldanix.Services
{
    /// <summary>
    /// Request validator that only applies to the non-mobility API.
    /// </summary>
    public class HttpRequestValidator : RequestValidator
    {
        /// <summary>
        /// Disables some of the query string validation for the non-mobility API.
        /// This is done so SOAP requests can be intercepted by app server, instead of
        /// IIS for cases like encrypted UNC paths that can contain base-64 encoded
        /// strings that would trigger a 404 error.
        /// </summary>
        /// <param name="context">
        /// The HttpContext for the current request.
        /// </param>
        /// <param name="value">
        /// The request value to be validated.
        /// </param>
        /// <param name="requestValidationSource">
        /// Identifies the source of the request value. This parameter indicates whether the value
        /// is obtained from URL query-string; form or cookie collection.s
        /// </param>
        /// <param name="collectionKey">
        /// The key in the collection used by context.Request to retrieve the value that is to be
        /// validated.
        /// </param>
        /// <param name="validationFailureIndex">
        /// The zero-based index of the string that failed validation.
        /// </param>
        /// <returns>
        /// true if the request string value is valid; otherwise, false.
        /// </returns>
        protected override bool IsValidRequestString(
            HttpContext context,
            string value,
            RequestValidationSource requestValidationSource,
            string collectionKey,
            out int validationFailureIndex)
        {
            if (context != null &&
                context.Request != null &&
                !string.IsNullOrEmpty(context.Request.AppRelativeCurrentExecutionFilePath) &&
                context.Request.AppRelativeCurrentExecutionFilePath
                    .EndsWith("Service.asmx", StringComparison.InvariantCultureIgnoreCase))
            {
                validationFailureIndex = 0;
                return true;
            }

            return base.IsValidRequestString(context, value, requestValidationSource, collectionKey, out validationFailureIndex);
        }
    }
}
