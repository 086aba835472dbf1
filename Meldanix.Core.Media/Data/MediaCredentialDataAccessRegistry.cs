/*
 * Lazily created, process-wide holder for the credential data access factory, which
 * MediaCredential's static helpers use to create their data access. A factory passed to
 * InitializeFactory is used from then on. While none is set, GetService hands out a new default
 * factory on each call.
 */
using System;

namespace Meldanix.Core.Media.Data
{
    public class MediaCredentialDataAccessRegistry
    {
        private IMediaCredentialDataAccessFactory _factory;

        #region Singleton

        private static Lazy<MediaCredentialDataAccessRegistry> _instance
            = new Lazy<MediaCredentialDataAccessRegistry>(() => new MediaCredentialDataAccessRegistry());

        public static MediaCredentialDataAccessRegistry Instance { get { return _instance.Value; } }

        private MediaCredentialDataAccessRegistry()
        {
        }
        #endregion

        public void InitializeFactory(IMediaCredentialDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IMediaCredentialDataAccessFactory GetService()
        {
            return _factory ?? new MediaCredentialDataAccessFactory();
        }
    }
}
