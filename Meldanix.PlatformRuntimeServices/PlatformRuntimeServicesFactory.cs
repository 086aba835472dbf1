/*
 * Hands out one runtime services object per auth context ID and drops it when that context
 * disconnects. GetServices looks up the ID under a lock. On a miss, it builds the services,
 * subscribes to the context's disconnect event and caches the result. The disconnect handler
 * unsubscribes and removes the entry, so a later request for that ID gets a fresh store. A static
 * default instance uses an in-memory store with a 20-minute sliding expiration.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace Meldanix.PlatformRuntimeServices
{
    public class PlatformRuntimeServicesFactory : IPlatformRuntimeServicesFactory
    {
        private readonly ILoggerFactory _loggerFactory;

        private readonly ILogger<PlatformRuntimeServicesFactory> _logger;

        private readonly IPlatformRuntimeServicesConfigurationFactory _configFactory;

        /// <summary>
        /// Guards every read and write of ServicesMap, which is a plain Dictionary and is not
        /// thread safe.
        /// </summary>
        private object _lock = new object();

        protected Dictionary<string, IPlatformRuntimeServices> ServicesMap { get; private set; }

        public PlatformRuntimeServicesFactory(ILoggerFactory loggerFactory,
            IPlatformRuntimeServicesConfigurationFactory configFactory)
        {
            _configFactory = configFactory ?? throw new ArgumentNullException(nameof(configFactory));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));

            ServicesMap = new Dictionary<string, IPlatformRuntimeServices>();
            _logger = _loggerFactory.CreateLogger<PlatformRuntimeServicesFactory>();
        }

        public IPlatformRuntimeServices GetServices(IPlatformRuntimeServicesAuthContext authContext)
        {
            lock (_lock)
            {
                if (!ServicesMap.TryGetValue(authContext.ID, out IPlatformRuntimeServices service))
                {
                    _logger.LogTrace("Creating PlatformRuntimeService for context id: {0}", authContext.ID);
                    service = new PlatformRuntimeServices(authContext, _loggerFactory, _configFactory);
                    // The handler is subscribed only when an entry is created. A different context
                    // object whose ID is already cached gets the cached services but no handler of
                    // its own.
                    authContext.OnContextDisconnected += OnAuthContextDisconnected;
                    ServicesMap[authContext.ID] = service;
                }

                return service;
            }
        }

        private void OnAuthContextDisconnected(object sender, EventArgs args)
        {
            var context = sender as IPlatformRuntimeServicesAuthContext;
            context.OnContextDisconnected -= OnAuthContextDisconnected;

            bool removed;
            lock (_lock)
            {
                removed = ServicesMap.Remove(context.ID);
            }

            if (!removed)
            {
                _logger.LogError("Unable to remove session for auth context id: {0}", context.ID);
                return;
            }
            _logger.LogTrace("Removing PlatformRuntimeServices for context id: {0}", context.ID);
        }

        /// <summary>
        /// Settable so callers can swap in their own factory. The static constructor sets the
        /// default before the type is first used.
        /// </summary>
        public static IPlatformRuntimeServicesFactory Instance { get; set; }

        static PlatformRuntimeServicesFactory()
        {
            Instance = new PlatformRuntimeServicesFactory(new LoggerFactory(), new InMemoryConfigurationFactory());
        }

        #region InMemory State store

        private sealed class InMemoryConfigurationFactory : IPlatformRuntimeServicesConfigurationFactory
        {
            public IPlatformRuntimeServicesConfiguration CreateConfiguration()
            {
                return new InMemmoryConfiguration();
            }

            private sealed class InMemmoryConfiguration : IPlatformRuntimeServicesConfiguration
            {
                /// <summary>
                /// Each read builds a new config object. Its 1200 is read as seconds by
                /// PlatformRuntimeServices.
                /// </summary>
                public IStateStoreConfiguration StateStoreConfig { get { return new InMemoryStateStoreConfig(); } }
            }

            private sealed class InMemoryStateStoreConfig : IStateStoreConfiguration
            {
                public StateStoreType Type => StateStoreType.InMemory;

                public long SlidingExpiration => 1200L;
            }
        }

        #endregion
    }
}
