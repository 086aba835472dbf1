/*
 * Holds the service's HTTP route strings as constants in nested static classes, so every
 * controller uses the same spelling of each path. Base routes start with a slash, while sub-paths
 * are relative segments with no leading slash.
 */
namespace Meldanix.SignatureService.Common.Controller_Endpoints
{
    public static class Routes
    {
        public static class ESignature
        {
            public const string ESignatureBaseRoute = "/esignature";

            public static class AgreementSubPath
            {
                public const string ESignatureAgreement = "agreement";
                /// <summary>
                /// {filename} is a route-template parameter, filled from the matching segment of
                /// the request path.
                /// </summary>
                public const string ESignaturePOSTAgreement = "agreement/{filename}";
                public const string ESignaturePOSTDocumentFile = "agreement/file/{filename}";
                public const string ESignaturePOSTAgreementStatus = "agreement/status";
                public const string ESignaturePOSTCombinedDocument = "agreement/combinedDocument";
            }

            public static class ThirdPartAuth
            {
                public const string ESignatureAuth = "/auth";
                /// <summary>
                /// This is the literal text of ESignatureBaseRoute followed by ESignatureAuth, not
                /// built from them, so changing either of those leaves this value out of step.
                /// </summary>
                public const string ESignatureAuthBaseRoute = "/esignature/auth";

                public static class AuthSubPath
                {
                    public const string ESignatureAuthCallback = "callback";
                    public const string ESignatureAuthStoreCred = "credentials";
                    public const string ESignatueClientInfo = "clientinfo";
                    //Path for Adobe to send over scopes that system api needs to retrieve agreements
                    public const string ESignatureClientScope = "scopes";
                }
            }
        }

        public static class Ping
        {
            public const string Health = "/healthcheck";

            public static class SubPath
            {
                public const string MeldanixIdP = "idp";
                public const string AdobeApi = "adobe";
            }

        }
    }
}
