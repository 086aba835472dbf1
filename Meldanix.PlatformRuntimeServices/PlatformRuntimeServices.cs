/*
 * Holds the runtime services for one auth context: a state store, session views over that store,
 * and a clock. The store and the clock are both built lazily on first access, so the configuration
 * factory and the context's datasource name are read at that point rather than at construction.
 * Every session view shares the one store and differs from the others only by its key scope.
 */
using Microsoft.Extensions.Logging;
using System;
using Meldanix.StateStore.Abstractions;
using Meldanix.StateStore.InMemory;
using Microsoft.Extensions.Options;

namespace Meldanix.PlatformRuntimeServices
{
    internal class PlatformRuntimeServices : IPlatformRuntimeServices
    {
        private readonly IPlatformRuntimeServicesAuthContext _context;

        private readonly ILoggerFactory _loggerFactory;

        private Lazy<IStateStore> _stateStore;

        public IStateStore StateStore { get { return _stateStore.Value; } }


        public ISessionState SessionState(string scope)
        {
            // Each call returns a new wrapper, but every wrapper sits on the same store, so two
            // calls with the same scope see the same entries.
            return new State.SessionStateStore(_stateStore.Value, scope);
        }

        private Lazy<IClock> _clock;
        public IClock Clock { get { return _clock.Value; } }

        public PlatformRuntimeServices(IPlatformRuntimeServicesAuthContext context, ILoggerFactory loggerFactory, IPlatformRuntimeServicesConfigurationFactory configFactory)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
            _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));

            if (configFactory == null)
                throw new ArgumentNullException(nameof(configFactory));

            // A Lazy<T> given only a factory delegate is thread safe and caches its result, so
            // concurrent first accesses build just one store. It also caches an exception, so a
            // failed build rethrows on every later access.
            _stateStore = new Lazy<IStateStore>(() => { return CreateStateStore(configFactory.CreateConfiguration().StateStoreConfig); });
            _clock = new Lazy<IClock>(() => { return new DatabaseClock(context.DatasourceName); });

        }

        private IStateStore CreateStateStore(IStateStoreConfiguration config)
        {
            switch (config.Type)
            {
                case StateStoreType.InMemory:
                    {
                        // SlidingExpiration is taken as seconds, so 1200 becomes a 20-minute
                        // default expiry.
                        var options = Microsoft.Extensions.Options.Options.Create(new StateStoreInMemoryOptions
                        {
                            DefaultSlidingExpiration = TimeSpan.FromSeconds(config.SlidingExpiration)
                        });
                        return new StateStoreInMemory(_loggerFactory.CreateLogger<StateStoreInMemory>(), options);
                    }
            }

            // Reached for any Type value that has no case above.
            throw new NotSupportedException($"Unsupported state store type: {config.Type.ToString()}");


        }

    }
}
