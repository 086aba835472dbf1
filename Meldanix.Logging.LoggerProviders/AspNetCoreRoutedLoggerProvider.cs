using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using Meldanix.Logging.Core;
using Meldanix.Logging.Routing;

namespace Meldanix.Logging.LoggerProviders
{
    /// <summary>
    /// An ILoggerProvider that supports configuration-driven log levels and log targets, with
    /// logger names as categories. This is just a wrapper class around RoutedLoggerProvider to
    /// facilitate the Routes configuration for an AspNetCore application and ILoggerProvider registration
    /// for dependency injection (DI).
    /// </summary>
    public class AspNetCoreRoutedLoggerProvider : RoutedLoggerProvider
    {
        // listener for detecting configuration change
        private IDisposable _onChangeListener;

        public AspNetCoreRoutedLoggerProvider(
            IOptionsMonitor<LoggerOptions> loggerOptions)
        {
            SelfLogUtility.Write($"Instantiating RoutedLoggerProvider(LoggerOptions) with {loggerOptions.CurrentValue.Routes.Count} Routes");
            InitFromOptions(loggerOptions.CurrentValue);
            _onChangeListener = loggerOptions.OnChange(o =>
            {
                SelfLogUtility.Write($"Detected change in configuration, Setting up RoutedLoggerProvider with {o.Routes.Count} Routes");
                InitFromOptions(o);
            });
        }

        /// <summary>
        /// Uses the LoggerOptions configurations sources to initialize the logger
        /// </summary>
        /// <param name="options"></param>
        private void InitFromOptions(LoggerOptions options)
        {
            _defaultProfile = options.Profile;
            SetRoutes(RouteParsingUtils.CreateRoutesFromConfig(options.Routes, options?.EventLogSource, options?.TruncateLogValues ?? 0));
        }

        protected override void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            _onChangeListener?.Dispose();
            base.Dispose(disposing);
            isDisposed = true;
        }
    }
}
