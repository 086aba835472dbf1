/*
 * Registers the WorkView interface services with dependency injection: data access classes,
 * services and providers, each as a singleton. TryAddSingleton leaves in place any registration
 * already present for the same interface, so a host can substitute its own implementation by
 * registering it before calling AddWorkViewServices. The method returns the same collection so
 * calls can be chained.
 */
using Meldanix.WorkView.Data;
using Meldanix.WorkView.InterfaceServices.Data;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using Meldanix.WorkView.InterfaceServices.Providers;
using Meldanix.WorkView.InterfaceServices.Services;
using Meldanix.WorkView.Providers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Meldanix.Common;
using IItemListEntryDataAccess = Meldanix.WorkView.InterfaceServices.Interfaces.IItemListEntryDataAccess;
using IDataSourceCacheProvider = Meldanix.WorkView.InterfaceServices.Interfaces.IDataSourceCacheProvider;

namespace Meldanix.WorkView.InterfaceServices
{
    /// <summary>
    /// Provides the startup service for the <see cref="Services"/> classes.
    /// </summary>
    public static class WorkViewInterfaceServicesStartup
    {
        /// <summary>
        /// Adds the WorkView services.
        /// </summary>
        /// <param name="servicesCollection">The services collection.</param>
        public static IServiceCollection AddWorkViewServices(this IServiceCollection servicesCollection)
        {
            Guard.VerifyArgumentNotNull(servicesCollection, nameof(servicesCollection));
            // AddOptions registers the Microsoft.Extensions.Options services so that IOptions
            // types can be resolved from the container.
            servicesCollection.AddOptions();

            // Data Access classes:
            servicesCollection.TryAddSingleton<IUserLayoutSettingsDataAccess, UserLayoutSettingsDataAccess>();
            servicesCollection.TryAddSingleton<IItemListEntryDataAccess, ItemListEntryDataAccess>();
            servicesCollection.TryAddSingleton<IUserUISettingDataAccess, UserUISettingDataAccess>();
            servicesCollection.TryAddSingleton<IClassUserPositionDataAccess, ClassUserPositionDataAccess>();
            servicesCollection.TryAddSingleton<IClassXFolderDataAccess, ClassXFolderDataAccess>();

            // Service classes:
            servicesCollection.TryAddSingleton<IClassUserPositionService, ClassUserPositionService>();
            servicesCollection.TryAddSingleton<IUserUISettingService, UserUISettingService>();

            // The public interface is resolved through the private one, so both give the same
            // ItemListEntryService instance. The factory runs only on first request, so it can be
            // registered before the type it forwards to.
            servicesCollection.TryAddSingleton<IItemListEntryService>(prov => prov.GetRequiredService<IItemListEntryServicePrivate>());
            servicesCollection.TryAddSingleton<IItemListEntryServicePrivate, ItemListEntryService>();

            servicesCollection.TryAddSingleton<IUserLayoutSettingsService, UserLayoutSettingsService>();

            // Provider classes:
            servicesCollection.TryAddSingleton<IClassUserPositionProvider, ClassUserPositionProvider>();

            // This uses the same forwarding as above: IDataSourceCacheProvider and
            // IDataSourceCacheProviderPrivate share one DataSourceCacheProvider singleton, or
            // whatever registration the private interface already has.
            servicesCollection.TryAddSingleton<IDataSourceCacheProvider>(prov => prov.GetRequiredService<IDataSourceCacheProviderPrivate>());
            servicesCollection.TryAddSingleton<IDataSourceCacheProviderPrivate, DataSourceCacheProvider>();

            servicesCollection.TryAddSingleton<IUserLayoutSettingsProvider, UserLayoutSettingsProvider>();
            servicesCollection.TryAddSingleton<IUserUISettingProvider, UserUISettingProvider>();
            servicesCollection.TryAddSingleton<IItemListEntryProvider, ItemListEntryProvider>();
            servicesCollection.TryAddSingleton<IClassXFolderProvider, ClassXFolderProvider>();

            return servicesCollection;
        }
    }
}
