namespace Meldanix.Unity
{
    using Meldanix.Unity.Services;

    /// <summary>
    /// Authentication properties used to login by access token with the <see cref="Authentication"/> class.
    /// Instances of this class should be created from static methods on the <see cref="Authentication"/> class.
    /// </summary>
    public sealed class AccessTokenAuthenticationProperties : AuthenticationProperties
    {
        /// <summary>
        /// The token is stored as given; this class does not check it for null or empty.
        /// </summary>
        public string AccessToken { get; }

        /// <summary>
        /// Internal so that instances come only from the factory methods on Authentication.
        /// </summary>
        internal AccessTokenAuthenticationProperties(string url, string accessToken, string datasource) : base(url, datasource)
        {
            AccessToken = accessToken;
        }

        /// <inheritdoc />
        internal override IApplicationOptions ConnectAndGetIntegrationApplicationOptions(IConnectServiceAccess connectServiceAccess)
        {
            // Only the datasource is checked here, so a missing token reaches the connect call
            // unchecked.
            if (string.IsNullOrEmpty(Datasource))
            {
                throw new System.InvalidOperationException("Cannot Connect with OnBaseAuthenticationProperties when Datasource is null or empty.");
            }

            return connectServiceAccess.Connect(this);
        }
    }
}
