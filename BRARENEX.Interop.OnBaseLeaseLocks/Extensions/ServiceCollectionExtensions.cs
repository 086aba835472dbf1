using System;
using BRARENEX.Interop.LeaseLocks.Configuration;
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using BRARENEX.Interop.LeaseLocks.StorageProvider;
using BRARENEX.Interop.OnBaseLeaseLocks.Configuration;
using BRARENEX.Interop.OnBaseLeaseLocks.DatabaseContextProvider;
using BRARENEX.Interop.OnBaseLeaseLocks.StorageProvider;
using BRARENEX.Interop.Utilities.Hashing;
using Microsoft.Extensions.DependencyInjection;

namespace BRARENEX.Interop.OnBaseLeaseLocks.Extensions
{
    /// <summary>
    /// Extensions for the <see cref="IServiceCollection"/>.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Adds OnBase dependencies to SimpleLeaseLocks service collection setup.
        /// </summary>
        /// <param name="services">The service collection we will add Onbase dependencies to.</param>
        /// <param name="dataSourceName">The OnBase database source name to connect to.</param>
        public static IServiceCollection AddOnBaseLeaseLocks(this IServiceCollection services, string dataSourceName)
        {
            // The database provider must be set up before the singletons below are resolved, since
            // they open contexts through it.
            AddDataBaseDependencies(services, dataSourceName);

            // The text hasher is registered as a singleton so the same string always maps to the
            // same key; the keys go into a shared table, so every process needs the same mapping.
            services.AddSingleton<IStringHasher, Crc32StringHasher>();
            services.AddSingleton<IStorageProvider<long>, OnBaseStorageProvider>();
            // Registering this again, for example through AddLeaseLocks, adds a second
            // ILeaseLockProvider, and resolving a single one then returns the last registration.
            services.AddSingleton<ILeaseLockProvider, LeaseLockProvider<long>>();

            return services;
        }

        /// <summary>
        /// Adds a custom <see cref="IStorageProvider{T}"/> to the LeaseLock service collection setup.
        /// </summary>
        /// <typeparam name="T">The object type that represents a lock token.</typeparam>
        /// <param name="services">The service collection we will add Onbase dependencies to.</param>
        /// <param name="storageProvider">The storage provider to use with the LeaseLock framework.</param>
        /// <param name="heartbeatIntervalConfigurationProvider">What is the heartbeat interval.</param>
        /// <param name="timeProvider">What is the time provider.</param>
        public static IServiceCollection AddLeaseLocks<T>(this IServiceCollection services, 
            IStorageProvider<T> storageProvider,
            IHeartbeatIntervalConfigurationProvider heartbeatIntervalConfigurationProvider,
            ITimeProvider timeProvider)
        {
            // The instances passed in are registered as they are, and the container will dispose
            // them when it is disposed if they are disposable.
            services.AddSingleton<IStorageProvider<T>>(storageProvider);
            services.AddSingleton<IHeartbeatIntervalConfigurationProvider>(heartbeatIntervalConfigurationProvider);
            services.AddSingleton<ITimeProvider>(timeProvider);
            
            services.AddSingleton<ILeaseLockProvider, LeaseLockProvider<T>>();
            return services;
        }

        /// <summary>
        /// Adds OnBase dependencies to SimpleLeaseLocks service collection setup.
        /// </summary>
        /// <param name="services">The service collection we will add Onbase dependencies to.</param>
        /// <param name="dataSourceName">The OnBase database source name to connect to.</param>
        public static IServiceCollection AddInMemoryLeaseLocks(this IServiceCollection services, string dataSourceName)
        {
            AddDataBaseDependencies(services, dataSourceName);
            
            // Keys hashed by this hasher are only used by the in-memory store, which lives in a
            // single process.
            services.AddSingleton<IStringHasher, SystemStringHasher>();
            services.AddSingleton<IStorageProvider<Guid>, InMemoryStorageProvider>();
            services.AddSingleton<ILeaseLockProvider, LeaseLockProvider<Guid>>();

            return services;
        }

        private static void AddDataBaseDependencies(IServiceCollection services, string dataSourceName)
        {
            var databaseProvider = new DatabaseContextProvider.DatabaseContextProvider(dataSourceName);
            services.AddSingleton<IDatabaseContextProvider>(databaseProvider);

            // Both interfaces are registered to the same type, but as two separate registrations,
            // so the configuration table is read twice, once for each instance.
            services.AddSingleton<IHeartbeatIntervalConfigurationProvider, ConfigurationProvider>();
            services.AddSingleton<ITimeOutConfigurationProvider, ConfigurationProvider>();

            services.AddSingleton<ITimeProvider, OnBaseTimeProvider>();
        }
    }
}
