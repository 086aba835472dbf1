using Meldanix.StateStore.Abstractions;
using Meldanix.StateStore.InMemory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace Meldanix.StateStore.InMemory.Extensions
{
    public static class StateStoreInMemoryServiceCollectionExtension
    {
        /// <summary>
        /// Set up the default IStateStore which is a 
        /// <seealso cref="StateStoreInMemory"/>.
        /// Typically this is used for unit tests or other cases where
        /// physical distribution is not a concern.
        /// </summary>
        /// <param name="services"></param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="services"/> is <c>null</c>.
        /// </exception>
        public static IServiceCollection AddInMemoryCache(this IServiceCollection services)
        {
            if (services == null)
            {
                throw new System.ArgumentNullException(nameof(services));
            }

            // Options must be registered so the store's IOptions constructor argument can be
            // resolved.
            services.AddOptions();
            // TryAdd keeps any IStateStore registered earlier, so calling this after another
            // store's setup leaves that store as the default. Singleton lifetime keeps one shared
            // cache for the whole container.
            services.TryAdd(ServiceDescriptor.Singleton<IStateStore, StateStoreInMemory>());

            return services;
        }
    }
}
