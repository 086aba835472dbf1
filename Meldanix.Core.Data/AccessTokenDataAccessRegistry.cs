using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for <see cref="IAccessTokenDataAccess"/> to enable overrides.
    /// </summary>
    public class AccessTokenDataAccessRegistry
    {
        /// <summary>
        /// Gets the singleton instance of the <see cref="AccessTokenDataAccessRegistry"/>.
        /// </summary>
        public static AccessTokenDataAccessRegistry Instance => _instance.Value;

        /// <summary>
        /// Initializes the <see cref="IAccessTokenDataAccessFactory"/>.
        /// </summary>
        public void InitializeFactory( IAccessTokenDataAccessFactory factory )
        {
            // Replaces the factory for every later caller of the singleton; passing null brings
            // back the default.
            _factory = factory;
        }

        /// <summary>
        /// Without an installed factory a new default factory is created on every call; none is
        /// cached.
        /// </summary>
        internal IAccessTokenDataAccessFactory GetService()
        {
            if ( _factory != null )
                return _factory;

            return new AccessTokenDataAccessFactory();
        }

        /// <summary>
        /// Lazy gives a single instance even when first accessed from several threads at once.
        /// </summary>
        private static Lazy<AccessTokenDataAccessRegistry> _instance = new Lazy<AccessTokenDataAccessRegistry>( () => new AccessTokenDataAccessRegistry() );
        private IAccessTokenDataAccessFactory _factory;

        private AccessTokenDataAccessRegistry()
        {
        }
    }

    /// <summary>
    /// Default implementation of <see cref="IAccessTokenDataAccessFactory"/>.
    /// </summary>
    internal class AccessTokenDataAccessFactory : IAccessTokenDataAccessFactory
    {
        public IAccessTokenDataAccess Create( string dataSource )
        {
            return new AccessTokenDataAccess( dataSource );
        }
    }
}
