using Meldanix.Authentication;
using Meldanix.Common;
using System;
using System.Web;
using System.Web.SessionState;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Provides extension methods for the System.Web request and session state classes
    /// for working with SMART on FHIR.
    /// </summary>
    public static class SmartOnFhirExtensions
    {
        /// <summary>
        /// Determines whether the current request is a SMART on FHIR application launch.
        /// </summary>
        /// <param name="httpRequest">The current `HttpRequest` instance.</param>
        /// <returns>true if the request contains the required SMART on FHIR parameters (`iss` and `launch`); false otherwise.</returns>
        public static bool IsSmartOnFhirLaunch(this HttpRequest httpRequest)
        {
            Guard.VerifyArgumentNotNull(httpRequest, nameof(httpRequest), null);

            return StringUtils.IsNotNullOrWhiteSpace(MeldanixWebUtility.QueryStringOrForm(httpRequest, "iss"))
                && StringUtils.IsNotNullOrWhiteSpace(MeldanixWebUtility.QueryStringOrForm(httpRequest, "launch"));
        }

        /// <summary>
        /// Determines whether the current HTTP session is authenticated via SMART on FHIR.
        /// </summary>
        /// <param name="httpSessionState">The current `HttpSessionState` instance.</param>
        /// <returns>true if the session's AuthenticationType indicates SMART on FHIR; otherwise, false.</returns>
        public static bool IsSmartOnFhirLaunch(this HttpSessionState httpSessionState)
        {
            Guard.VerifyArgumentNotNull(httpSessionState, nameof(httpSessionState), null);

            object currentAuthType = httpSessionState["AuthenticationType"];
            return currentAuthType != null && (AuthenticationMethod)currentAuthType == AuthenticationMethod.SmartOnFhir;
        }

        /// <summary>
        /// Extracts SMART on FHIR information from the current request and returns a SmartOnFhirInfo instance containing the issuer and launch token.
        /// </summary>
        /// <param name="httpRequest">The HttpRequest containing SMART on FHIR parameters (expects `iss` and `launch` query/form values); must not be null.</param>
        /// <returns>A SmartOnFhirInfo populated with `iss` and `launch` from the request.</returns>
        /// <exception cref="Exception">Thrown when the request is not a valid SMART on FHIR launch (missing required parameters).</exception>
        public static SmartOnFhirInfo GetSmartOnFhirInfo(this HttpRequest httpRequest)
        {
            Guard.VerifyArgumentNotNull(httpRequest, nameof(httpRequest), null);

            if (!IsSmartOnFhirLaunch(httpRequest))
            {
                throw new Exception("Request is not a valid SMART on FHIR launch.");
            }

            return new SmartOnFhirInfo
            {
                iss = MeldanixWebUtility.QueryStringOrForm(httpRequest, "iss"),
                launch = MeldanixWebUtility.QueryStringOrForm(httpRequest, "launch")
            };
        }
    }
}
