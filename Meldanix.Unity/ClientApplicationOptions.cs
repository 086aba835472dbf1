/*
 * Supplies the IApplicationOptions values for an Application that works through a service client
 * session. The constructor checks its inputs, stores the session id as the "sessionId" parameter
 * of the authentication token, and keeps the supplied configuration items and session caches.
 * Members backed by a field create their object on the first read if the field is null, then reuse
 * it. Several other members return a fixed false, a null, or a new object on every read.
 */
using Meldanix.Unity.Logging;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Unity
{
    /// <summary>Settings common to public and private usage of the <see cref="Application"/> class.</summary>
    internal sealed class ClientApplicationOptions : IApplicationOptions
    {
        #region Fields

        private readonly bool _canDisconnectSession;
        private ConfigurationItemCollection _configurationItems;
        private Cache _privateSessionCache;
        private Cache _publicSessionCache;
        private readonly IServiceClient _serviceClient;

        #endregion

        private readonly AuthenticationToken _authToken = new AuthenticationToken();

        AuthenticationToken IApplicationOptions.AuthenticationToken => _authToken;

        bool IApplicationOptions.CanDisconnect => _canDisconnectSession;

        /// <summary>
        /// A null collection passed to the constructor is replaced by an empty one on first read,
        /// and later reads return that same instance.
        /// </summary>
        ConfigurationItemCollection IApplicationOptions.ConfigurationItems =>
            _configurationItems ?? ( _configurationItems = new ConfigurationItemCollection() );

        /// <summary>
        /// A new empty collection is built on each read, so anything added to a returned instance
        /// is not seen by the next read.
        /// </summary>
        ConnectionStringCollection IApplicationOptions.ConnectionStrings => new ConnectionStringCollection();

        bool IApplicationOptions.EnableStaticCaching => false;

        IdentitySettings IApplicationOptions.IdentitySettings => null;

        IProfileWriter IApplicationOptions.LoggingWriter => null;

        Cache IApplicationOptions.PrivateSessionCache =>
            _privateSessionCache ?? ( _privateSessionCache = new Cache() );

        /// <summary>
        /// Each read creates a separate Cache, so items stored through one read are absent from the
        /// next.
        /// </summary>
        Cache IApplicationOptions.PublicDatasourceCache => new Cache();

        Cache IApplicationOptions.PublicSessionCache =>
            _publicSessionCache ?? ( _publicSessionCache = new Cache() );

        IServiceClient IApplicationOptions.ServiceClient => _serviceClient;

        SystemProperties IApplicationOptions.SystemProperties { get; }

        TranslationSettings IApplicationOptions.TranslationSettings => null;

        #region Constructors

        /// <summary>
        /// The constructor throws on a null client or a null or empty session id before any field
        /// is set. The caches and configuration items may be null and are then created lazily.
        /// </summary>
        internal ClientApplicationOptions(
            IServiceClient serviceClient,
            string sessionID,
            bool sessionCanBeDisconnected,
            ConfigurationItemCollection configurationItems,
            Cache publicSessionCache,
            Cache privateSessionCache )
        {
            if( null == serviceClient )
            {
                throw ArgumentExceptions.ObjectNull( "serviceClient" );
            }

            if( string.IsNullOrEmpty( sessionID ) )
            {
                throw ArgumentExceptions.StringNullOrEmpty( "sessionID", sessionID );
            }

            _serviceClient = serviceClient;
            _canDisconnectSession = sessionCanBeDisconnected;

            // Requests authenticate through this token, which carries only the session id.
            _authToken.AddParameter( "sessionId", sessionID );

            _configurationItems = configurationItems;
            _publicSessionCache = publicSessionCache;
            _privateSessionCache = privateSessionCache;
        }

        #endregion
    }
}
