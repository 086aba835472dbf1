using Meldanix.Applications.Web;
using System.Web;

namespace Meldanix.Controls.Web.Login
{
    /// <summary>
    /// Helpers to detect a SMART on FHIR launch from request parameters.
    /// </summary>
    public static class SmartOnFhirExtensions
    {
        /// <summary>
        ///Gets a true or false if the query string or form parameters contains SmartOnFhir iss and launch parameters.
        /// </summary>
        /// <param name="request">The HttpRequest</param>
        /// <remarks>Iss is the Issuer.  Launch is the Launch of the SmartOnFhir application.</remarks>
        public static bool IsSmartOnFhirLaunch(this HttpRequest request)
        {         
            // Both "iss" and "launch" must hold more than whitespace; either one alone does not
            // count as a launch.
            return StringUtils.IsNotNullOrWhiteSpace(MeldanixWebUtility.QueryStringOrForm(request, "iss"))
                && StringUtils.IsNotNullOrWhiteSpace(MeldanixWebUtility.QueryStringOrForm(request, "launch"));  
        }

        /// <summary>
        ///Gets the SmartOnFhir Info if the request is a SmartOnFhir request
        /// </summary>
        /// <param name="request">The HttpRequest</param>
        public static SmartOnFhirInfo GetSmartOnFhirInfo(this HttpRequest request)
        {
            if (!request.IsSmartOnFhirLaunch())
            {
                // Without a launch this returns the type's default value, null if SmartOnFhirInfo
                // is a class, so callers must check it.
                return default(SmartOnFhirInfo);
            }

            return new SmartOnFhirInfo()
            {
                iss = MeldanixWebUtility.QueryStringOrForm(request, "iss"),
                launch = MeldanixWebUtility.QueryStringOrForm(request, "launch")
            };
        }
    }
}
