// Stand-in for Esri.ArcGISRuntime.Security.ServerInfo, OAuthClientInfo, TokenAuthenticationType
// and CredentialRequestInfo: how a portal is signed in to.
using System;

namespace Esri.ArcGISRuntime.Security
{
    public enum TokenAuthenticationType
    {
        ArcGISToken,
        OAuthImplicit,
        OAuthAuthorizationCode,
        OAuthClientCredentials
    }

    public class OAuthClientInfo
    {
        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public Uri RedirectUri { get; set; }
    }

    public class ServerInfo
    {
        public Uri ServerUri { get; set; }

        public TokenAuthenticationType TokenAuthenticationType { get; set; }

        public OAuthClientInfo OAuthClientInfo { get; set; }
    }

    public class CredentialRequestInfo
    {
        public Uri ServiceUri { get; set; }
    }
}
