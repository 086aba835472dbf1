using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// The settings shared by every way of connecting an <see cref="Application"/>. Each subclass
    /// connects in its own way through <see cref="ConnectAndGetIntegrationApplicationOptions"/>.
    /// </summary>
    public abstract class AuthenticationProperties
    {
        private IServiceClient _serviceClient;

        /// <summary>
        /// The URL of the application server's web service.
        /// </summary>
        public string Url { get; }

        /// <summary>
        /// The datasource to connect to.
        /// </summary>
        public string Datasource { get; }

        /// <summary>
        /// The license type to acquire.
        /// </summary>
        public virtual LicenseType LicenseType { get; set; }

        /// <summary>
        /// The license token passed to the server with the connect request.
        /// </summary>
        public string LicenseToken { get; set; }

        /// <summary>
        /// Whether the session is disconnected when the application is disposed.
        /// </summary>
        public bool IsDisconnectEnabled { get; set; } = true;

        /// <summary>
        /// The identity of the connecting application, sent with the connect request when set.
        /// </summary>
        public IdentitySettings IdentitySettings { get; set; }

        /// <summary>
        /// The language settings for requests made through the application.
        /// </summary>
        public TranslationSettings TranslationSettings { get; set; }

        /// <summary>
        /// The service client used to reach the server. When none is set, a SOAP client for
        /// <see cref="Url"/> is made on first use.
        /// </summary>
        public IServiceClient ServiceClient
        {
            get
            {
                if (_serviceClient == null && !string.IsNullOrEmpty(Url))
                {
                    _serviceClient = StandardSoapServiceClientFactory.CreateSoapServiceClient(Url, new PublicAPIClientState());
                }

                return _serviceClient;
            }
            set { _serviceClient = value; }
        }

        internal AuthenticationProperties(string url, string datasource)
        {
            Url = url;
            Datasource = datasource;
        }

        internal abstract IApplicationOptions ConnectAndGetIntegrationApplicationOptions(IConnectServiceAccess connectServiceAccess);
    }
}
