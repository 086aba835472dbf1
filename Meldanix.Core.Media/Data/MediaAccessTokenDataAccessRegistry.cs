/*
 * Process-wide holder for the token data access factory, created lazily on the first read of
 * Instance. InitializeFactory sets the factory used from then on. Until it is called, or after it
 * is given null, GetService returns a new default factory on each call.
 */
using System;

namespace Meldanix.Core.Media.Data
{
    public class MediaAccessTokenDataAccessRegistry
    {
        private IMediaAccessTokenDataAccessFactory _factory;

        #region Singleton
        private static Lazy<MediaAccessTokenDataAccessRegistry> _instance
            = new Lazy<MediaAccessTokenDataAccessRegistry>(() => new MediaAccessTokenDataAccessRegistry());

        public static MediaAccessTokenDataAccessRegistry Instance { get { return _instance.Value; } }

        private MediaAccessTokenDataAccessRegistry()
        {
        }
        #endregion

        public void InitializeFactory(IMediaAccessTokenDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IMediaAccessTokenDataAccessFactory GetService()
        {
            return _factory ?? new MediaAccessTokenDataAccessFactory();
        }
    }
}
