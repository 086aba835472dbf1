using System;
using System.Net;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// What a <see cref="WebService"/> needs to reach its cloud service: the web integration
    /// settings' client, service, address and sign-in, and the user it works for. Kept in the
    /// user's session, so it serializes (the impersonation credential as its parts).
    /// </summary>
    [Serializable]
    public class WebServiceSettings
    {
        private string impersonationUserName;
        private string impersonationPassword;
        private string impersonationDomain;

        /// <param name="clientId">The application (client) ID registered with the service.</param>
        /// <param name="clientSecret">The application's secret.</param>
        /// <param name="serviceType">The service.</param>
        /// <param name="serverUrl">The base address of the service's sign-in and mail endpoints; empty for the service's own.</param>
        /// <param name="authenticationType">How to sign in.</param>
        /// <param name="userEmail">The mail address of the user the service works for.</param>
        /// <param name="tenant">The directory (tenant) to sign in to; empty for any ("common").</param>
        /// <param name="scope">The permissions asked for; empty for the mail permissions.</param>
        public WebServiceSettings(string clientId, string clientSecret, WebServiceType serviceType, string serverUrl,
            WebServiceAuthenticationType authenticationType, string userEmail, string tenant, string scope)
        {
            ClientID = clientId;
            ClientSecret = clientSecret;
            ServiceType = serviceType;
            ServerURL = serverUrl;
            AuthenticationType = authenticationType;
            UserEmail = userEmail;
            Tenant = tenant;
            Scope = scope;
        }

        public string ClientID { get; }

        public string ClientSecret { get; }

        public WebServiceType ServiceType { get; }

        public string ServerURL { get; }

        public WebServiceAuthenticationType AuthenticationType { get; set; }

        public string UserEmail { get; }

        public string Tenant { get; }

        public string Scope { get; }

        /// <summary>The mail account that signs in when the authentication type is Impersonated.</summary>
        public NetworkCredential ImpersonationUser
        {
            get
            {
                return impersonationUserName == null ? null : new NetworkCredential(impersonationUserName, impersonationPassword, impersonationDomain);
            }
            set
            {
                impersonationUserName = value?.UserName;
                impersonationPassword = value?.Password;
                impersonationDomain = value?.Domain;
            }
        }
    }
}
