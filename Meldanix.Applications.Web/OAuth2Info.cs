/*
 * Holds the values of an OAuth 2.0 token request as string fields, each null until set.
 */
namespace Meldanix.Applications.Web
{
    public struct OAuth2Info
    {
        public string idpUriwithConnectTokenPath;

        public string redirect_uri;

        public string type;

        public string authorizationCode;

        public string scope;

        public string client_id;

        public string client_secret;
    }
}
