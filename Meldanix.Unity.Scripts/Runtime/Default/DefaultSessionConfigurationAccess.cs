/*
 * Session configuration access that clears a session's data from the application cache service and
 * the application factory it is given.
 */
using System;

namespace Meldanix.Unity.Scripts.Runtime.Default
{
    internal class DefaultSessionConfigurationAccess : SessionConfigurationAccess
    {
        private readonly DefaultApplicationCacheService _applicationCacheService;
        private readonly DefaultApplicationFactory _applicationFactory;

        public DefaultApplicationCacheService ApplicationCacheService
        {
            get { return _applicationCacheService; }
        }

        public DefaultApplicationFactory ApplicationFactory
        {
            get { return _applicationFactory; }
        }

        private Boolean IsDisposed { get; set; }

        public DefaultSessionConfigurationAccess(DefaultApplicationCacheService applicationCacheService, DefaultApplicationFactory applicationFactory)
        {
            _applicationCacheService = applicationCacheService;
            _applicationFactory = applicationFactory;
        }
        
        protected override void Dispose(Boolean disposing)
        {
            try
            {
                // Only marks the instance disposed; the cache service and factory are not disposed
                // here.
                IsDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Clears the session's caches before cleaning up its application, both keyed by the same
        /// runtime context ID.
        /// </summary>
        public override void CleanupSession(RuntimeContextID id)
        {
            ApplicationCacheService.CleanupSessionCaches(id);
            ApplicationFactory.CleanupApplication(id);
        }
    }
}
