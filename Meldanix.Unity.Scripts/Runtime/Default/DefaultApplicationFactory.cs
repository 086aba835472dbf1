/*
 * Creates one Application per runtime context ID, keeps it in a concurrent dictionary, and
 * disposes it when it is released or when the factory itself is disposed. A new Application gets
 * its options from a locked read of the configuration service and from the cache service. The
 * data-source cache is one instance given to every application. The public session cache is shared
 * by all applications that have the same runtime context ID. Release keeps an application that
 * still reports a connection; otherwise it clears the application's scoped configuration and
 * disposes it together with its private session cache.
 */
using System;
using System.Collections.Concurrent;
using Meldanix.Unity.Logging;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Public;

namespace Meldanix.Unity.Scripts.Runtime.Default
{
    // Manages the creation of Application instances.
    internal class DefaultApplicationFactory : IDisposable
    {
        private readonly DefaultApplicationConfigurationService _applicationConfigurationService;
        private readonly DefaultApplicationCacheService _applicationCacheService;
        /// <summary>
        /// Keyed by runtime context ID only, so CreateApplication returns the stored instance for a
        /// known ID even when the session ID it is called with is different.
        /// </summary>
        private readonly ConcurrentDictionary<RuntimeContextID, Application> _applicationCache = new ConcurrentDictionary<RuntimeContextID, Application>();

        private readonly MeldanixLoggingWriter _unityDiagnosticsProfileWriter = new MeldanixLoggingWriter("Unity API");

        public DefaultApplicationConfigurationService ApplicationConfigurationService => _applicationConfigurationService;

        public DefaultApplicationCacheService ApplicationCacheService => _applicationCacheService;

        private ConcurrentDictionary<RuntimeContextID, Application> ApplicationCache => _applicationCache;

        private bool IsDisposed { get; set; }

        public DefaultApplicationFactory(DefaultApplicationConfigurationService applicationConfigurationService, DefaultApplicationCacheService applicationCacheService)
        {
            _applicationConfigurationService = applicationConfigurationService;
            _applicationCacheService = applicationCacheService;
        }

        /// <summary>
        /// The shared logging writer is disposed under the diagnostics writer lock, then every
        /// cached application is removed and disposed. If an application's disposal throws, the
        /// exception is rethrown and IsDisposed stays false, so a later call repeats the work for
        /// the entries that are still cached.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            lock(Diagnostics._writerLock)
            {
                _unityDiagnosticsProfileWriter.Dispose();
            }

            Application? application = null;

            try
            {
                // Keys on a ConcurrentDictionary is a snapshot, so removing entries inside the
                // loop is allowed, and TryRemove skips any key that another thread removed first.
                foreach (var applicationKey in ApplicationCache.Keys)
                {
                    if (ApplicationCache.TryRemove(applicationKey, out application))
                    {
                        application.Dispose();
                    }
                }
            }
            catch
            {
                application?.Dispose();
                throw;
            }

            IsDisposed = true;
        }

        public Application CreateApplication(SessionID id, RuntimeContextID contextId)
        {
            // On a hit, no options are built. On a miss, GetOrAdd stores at most one Application
            // per context ID, and the session ID is used only when a new instance is made.
            if (!ApplicationCache.TryGetValue(contextId, out var application))
            {
                application = ApplicationCache.GetOrAdd(contextId, _ => CreateNewApplication(id, contextId));

                TraceLogWriter.Write("Created Application for RuntimeContextID {0}.", contextId);
            }
            else
            {
                TraceLogWriter.Write("Found cached Application for RuntimeContextID {0}.", contextId);
            }

            return application;
        }

        /// <summary>
        /// Example: if the application is still connected, nothing else happens. If it is not, and
        /// it is the instance cached under contextId, CleanupApplication removes and disposes it
        /// and wasCached skips a second dispose. If a different or uncached instance is passed, the
        /// cached entry for contextId is still removed and disposed, and the passed instance is
        /// disposed separately.
        /// </summary>
        public void ReleaseApplication(Application application, RuntimeContextID contextId)
        {
            // Check if application is still connected; if so, keep it cached and avoid disposing it.
            if (ApplicationIsConnected(application))
            {
                TraceLogWriter.Write("Cached Application for session {0}", application.SessionID ?? "unknown");
                return;
            }

            // This runs only for applications that are about to be disposed, and it clears the
            // scoped item and connection-string collections set on the application's
            // configuration.
            ResetScopedConfigurationCollections(application);

            // Removes and disposes the cached entry; the instance is disposed below only if it
            // was not that cached entry.
            bool wasCached = ApplicationCache.TryGetValue(contextId, out var cachedApplication) && ReferenceEquals(cachedApplication, application);
            CleanupApplication(contextId);

            if (application != null && !wasCached)
            {
                DisposeApplicationWithSharedCaches(application);
            }
        }

        public void CleanupApplication(RuntimeContextID contextId)
        {
            Application? application = null;

            try
            {
                TraceLogWriter.Write("Cleaning up Application for runtime context {0}.", contextId);

                // A missing key leaves application null, so the finally block disposes nothing.
                ApplicationCache.TryRemove(contextId, out application);
            }
            finally
            {
                if (application != null)
                {
                    DisposeApplicationWithSharedCaches(application);
                }
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private Application CreateNewApplication(SessionID id, RuntimeContextID contextId)
        {
            // Options are built before the Application exists. If setting SessionID throws, the
            // new instance is disposed, so GetOrAdd never stores it.
            var application = new Application(CreateApplicationOptions(id, contextId));

            try
            {
                application.SessionID = id.ToString();

                return application;
            }
            catch
            {
                application.Dispose();
                throw;
            }
        }

        private ApplicationOptions CreateApplicationOptions(SessionID id, RuntimeContextID runtimeContextID)
        {
            var options = new ApplicationOptions();

            BuildApplicationConfigurationOptions(options, id);
            BuildApplicationCacheOptions(options, runtimeContextID);

            // Every application gets this same writer, which the factory disposes in its own
            // Dispose.
            options.LoggingWriter = _unityDiagnosticsProfileWriter;

            return options;
        }

        private void BuildApplicationConfigurationOptions(ApplicationOptions options, SessionID id)
        {
            // The three values are read inside the service's Lock() scope, which uses the same
            // token that UpdateConfiguration holds, so an application does not get properties from
            // one update and collections from another.
            using (this.ApplicationConfigurationService.Lock())
            {
                options.SystemProperties = this.ApplicationConfigurationService.SystemProperties;
                options.ConfigurationItems = this.ApplicationConfigurationService.ConfigurationItems;
                options.ConnectionStrings = this.ApplicationConfigurationService.ConnectionStrings;
            }
        }

        private void BuildApplicationCacheOptions(ApplicationOptions options, RuntimeContextID id)
        {
            using (ApplicationCacheService.Lock())
            {
                options.PublicDatasourceCache = ApplicationCacheService.PublicDataSourceCache;
                // GetPublicSessionCache creates the per-context cache on its first request, so
                // applications created for the same runtime context ID share one instance.
                options.PublicSessionCache = ApplicationCacheService.GetPublicSessionCache(id);
            }
        }

        private static bool ApplicationIsConnected(Application application)
        {
            try
            {
                // Use the IsConnected property to determine if the Application object still has a connection to the Unity services host
                return application.IsConnected;
            }
            catch (ObjectDisposedException)
            {
                // If reading IsConnected throws ObjectDisposedException, the application counts as
                // not connected, so release goes on to clean it up.
                return false;
            }
        }

        private static void DisposeApplicationWithSharedCaches(Application application)
        {
            // ReleaseCaches runs first. The using blocks then dispose PrivateSessionCache and,
            // after it, the application, in the reverse order of their declaration. The public
            // data-source and session caches are not disposed here.
            using (application)
            using (application.PrivateSessionCache)
            {
                application.ReleaseCaches();
            }
        }

        private static void ResetScopedConfigurationCollections(Application application)
        {
            application.Configuration.ScopedConfigurationItems = null!;
            application.Configuration.ScopedConnectionStrings = null!;
        }

        #region ApplicationOptions

        /// <summary>
        /// Options given to each new Application: no service client and no authentication token;
        /// disconnecting and static caching turned off; null private session cache, translation
        /// settings and identity settings. The factory fills in only the configuration, the logging
        /// writer and the two public caches.
        /// </summary>
        private class ApplicationOptions : IApplicationOptions
        {
            public IServiceClient? ServiceClient => null;

            public Meldanix.Types.AuthenticationToken? AuthenticationToken => null;

            public bool CanDisconnect => false;

            public SystemProperties SystemProperties { get; set; }

            public ConfigurationItemCollection ConfigurationItems { get; set; }
            
            public ConnectionStringCollection ConnectionStrings { get; set; }

            public IProfileWriter LoggingWriter { get; set; }
            
            public Cache PublicDatasourceCache { get; set; }
            
            public Cache PrivateSessionCache => null!;

            public Cache PublicSessionCache { get; set; }

            public bool EnableStaticCaching => false;

            public TranslationSettings TranslationSettings => null!;

            public IdentitySettings IdentitySettings => null!;
        }

        #endregion
    }
}
