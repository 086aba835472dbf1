namespace Meldanix.Unity
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Logging;

    /// <summary>
    /// Options for an integration session; it uses no configuration, connection strings, logging
    /// writer or caches.
    /// </summary>
    internal sealed class IntegrationApplicationOptions : IApplicationOptions
    {
        public IntegrationApplicationOptions(IServiceClient serviceClient, IAuthenticationToken authToken)
        {
            ServiceClient = serviceClient;
            AuthenticationToken = (AuthenticationToken)authToken;
        }

        public AuthenticationToken AuthenticationToken { get; }

        /// <summary>
        /// Defaults to true; only callers that set it change it.
        /// </summary>
        public bool CanDisconnect { get; set; } = true;

        public IdentitySettings IdentitySettings { get; set; }

        public TranslationSettings TranslationSettings { get; set; }

        public ConfigurationItemCollection ConfigurationItems => null;

        public ConnectionStringCollection ConnectionStrings => null;

        /// <summary>
        /// Static caching is always on for integrations.
        /// </summary>
        public bool EnableStaticCaching => true;

        public IProfileWriter LoggingWriter => null;

        /// <summary>
        /// The cache used for private sessions (IPrivateSessionCache).
        /// Integrations use no such cache, so this is always null.
        /// </summary>
        public Cache PrivateSessionCache => null;

        /// <summary>
        /// The cache used for public connections to OnBase (IPublicCache).
        /// Integrations use no such cache, so this is always null.
        /// </summary>
        public Cache PublicDatasourceCache => null;

        /// <summary>
        /// The cache used for public sessions (IPublicCache).
        /// Integrations use no such cache, so this is always null.
        /// </summary>
        public Cache PublicSessionCache => null;

        public IServiceClient ServiceClient { get; }

        public SystemProperties SystemProperties { get; set; }
    }
}
