/*
 * Registers the routed logging pipeline in dependency injection. LoggerConfigurationOptions is
 * added as both the configure step and the change source for LoggerOptions, and
 * AspNetCoreRoutedLoggerProvider is added as an ILoggerProvider. An optional default profile is
 * applied and a global minimum-level filter is set. Before any of that, a separate ILogger for
 * LoggerConfigurationOptions is registered.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Meldanix.Logging.LoggerProviders;
using Meldanix.Logging.Routing;
using System.Diagnostics;

namespace Meldanix.Logging
{
    /// <summary>
    /// Extension methods to the IServiceCollection interface, primarily to support
    /// adding app logging using meldanix.logging to the dependency injection container.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Extension method to IServiceCollection to add services to the container to support
        /// dependency-injection for meldanix.logging for Meldanix AspNetCore applications.
        /// </summary>
        public static void AddMeldanixLogging(this IServiceCollection services, IConfiguration configuration, string defaultProfile = null)
        {
            // Pre-registers the logger that LoggerConfigurationOptions takes. Otherwise it would
            // come from the container's ILoggerFactory, whose providers include the routed
            // provider that itself needs the LoggerOptions this class builds.
            SetInternalLoggerOptionsLogging(services);
            services.AddLogging();
            services.AddSingleton<IConfigureOptions<LoggerOptions>, LoggerConfigurationOptions>();
            services.AddSingleton<IOptionsChangeTokenSource<LoggerOptions>, LoggerConfigurationOptions>();

            // TryAddEnumerable adds the provider only once, even if this method is called again.
            services.TryAddEnumerable(ServiceDescriptor.Singleton<ILoggerProvider, AspNetCoreRoutedLoggerProvider>());

            // Ensure default profile in Logger Options is configured
            if (!string.IsNullOrEmpty(defaultProfile))
            {
                // Configure actions run in registration order, so this runs after
                // LoggerConfigurationOptions. It replaces only an empty or "undefined" profile,
                // never one set in configuration.
                services.Configure<LoggerOptions>(o =>
                {
                    if (string.IsNullOrEmpty(o.Profile) || String.Equals("undefined", o.Profile, StringComparison.OrdinalIgnoreCase))
                    {
                        o.Profile = defaultProfile;
                    }
                });
            }

            // A null configuration falls back to Trace.
            LogLevel minLevel = configuration != null ? configuration.GetMinimumLevel() : LogLevel.Trace;

            services.Configure<LoggerFilterOptions>(o =>
            {
                // A null category makes this rule apply to every category and every provider.
                o.AddFilter((string)null, minLevel);
            });
        }

        internal static void SetInternalLoggerOptionsLogging(this IServiceCollection services)
        {
            // Reuses only a factory that was registered as a ready instance. Registrations by type
            // or by factory have no ImplementationInstance, so they fall through to the fallback.
            ILoggerFactory loggerFactory = services.FirstOrDefault(item => item.ServiceType == typeof(ILoggerFactory))?.ImplementationInstance as ILoggerFactory;

            if (loggerFactory == null)
            {
                // Falls back to a standalone factory with the Console provider from
                // AspLoggingUtils.
                loggerFactory = new LoggerFactory();
                loggerFactory.AddProvider(AspLoggingUtils.CreateDefaultProvider());
            }

            var logger = loggerFactory.CreateLogger<LoggerConfigurationOptions>();
            if (logger is not null)
            {
                // TryAddSingleton keeps any logger registration that already exists.
                services.TryAddSingleton<ILogger<LoggerConfigurationOptions>>(logger);
            }
        }
    }
}
