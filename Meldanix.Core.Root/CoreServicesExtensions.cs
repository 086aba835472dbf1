using System;
using System.Configuration;
using Meldanix.Core.CoreServices;
using Meldanix.Core.CoreServices.Options;
using Meldanix.Core.PDF.Datalogics;
using Meldanix.Logging;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Meldanix.Common;
using static Meldanix.Core.Root.Feature;

namespace Meldanix.Core.Root
{
    /// <summary>
    /// Extensions for <see cref="IServiceCollection"/> that setup core services in an application.
    /// Use <see cref="AddOnBaseCoreServices"/> to setup core services, then <see cref="UseOnBaseCoreServices" /> to setup the providers.
    /// </summary>
    public static class CoreServicesExtensions
    {
        /// <summary>
        /// Initializes the core services in Meldanix.Core
        /// </summary>
        /// <param name="collection">Service collection</param>
        public static void AddOnBaseCoreServices(this IServiceCollection collection)
        {
            // The argument check runs before anything is added to the collection.
            Guard.VerifyArgumentNotNull(collection, nameof(collection));
            collection.AddMeldanixCoreServices();
        }

        /// <summary>
        /// Initializes the core services in Meldanix.Core using <see cref="IServiceProvider" /> to bootstrap providers
        /// </summary>
        /// <param name="provider">Service Provider</param>
        /// <param name="connectionStrings">Collection of connection strings</param>
        /// <param name="options">Options for initializing <see cref="ICoreServices"/></param>
        public static void UseOnBaseCoreServices(
            this IServiceProvider provider,
            ConnectionStringSettingsCollection connectionStrings,
            CoreServicesOptions? options = null
        )
        {
            // Connection strings are added only after this whole initialization returns. An
            // exception from any step except the PDF library startup leaves them unregistered.
            UseOnBaseCoreServices(provider, options);

            // These are added after logging, the composition root and core initialization are in
            // place.
            DataSource.AddConnectionStrings(connectionStrings);
        }

        /// <summary>
        /// Initializes the core services in Meldanix.Core using <see cref="IServiceProvider" /> to bootstrap providers
        /// </summary>
        /// <param name="provider">Service Provider</param>
        /// <param name="options">Options for initializing <see cref="ICoreServices"/></param>
        public static void UseOnBaseCoreServices(this IServiceProvider provider, CoreServicesOptions? options = null)
        {
            // GetService returns null when no ILoggerFactory is registered, and that null is
            // passed through as is. This runs before Logger.ILogger is read on the next line and
            // in the PDF failure handler below.
            Logger.SetPassthroughLoggerFactory(provider.GetService<ILoggerFactory>());
            // The data layer is given the ILogger as it stands after the factory above has been
            // set.
            Meldanix.Data.Utils.Logger.SetILoggerInstance(Logger.ILogger);
            // The composition root is initialized before the provider-based core initialization
            // that follows.
            CoreCompositionRoot.Initialize();
            // A null options value is passed through unchanged.
            provider.MeldanixCoreInitialize(options);

            // A failure to start the PDF library does not stop startup. It is logged as a warning,
            // and the heartbeat below is still initialized.
            try
            {
                PDFUtility.InitializeMainPDFLibraryInstance();
            }
            catch (Exception ex)
            {
                // Only the exception message is written into the log text.
                Logger.ILogger.LogWarning($"Datalogics initialization failed: {ex.Message}", ex);
            }

            // This runs last, and it runs whether or not the PDF library started.
            Meldanix.Services.LocalServiceMonitorHeartbeatFactory.Initialize();
        }
    }
}
