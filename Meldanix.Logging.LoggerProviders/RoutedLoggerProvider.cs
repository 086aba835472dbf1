using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Meldanix.Logging.Routing;

namespace Meldanix.Logging.LoggerProviders
{
    /// <summary>
    /// Implementation for Microsoft.Extensions.Logging and its LoggerFactory.
    /// </summary>
    /// <remarks>
    /// Contains the minimum LogLevel and the excluded profiles which can be routed to all Routes.
    /// </remarks>
    public class RoutedLoggerProvider : ILoggerProvider
    {
        #region MIN LEVEL & EXCLUDED PROFILES
        /// <summary>
        /// Returns the minimum LogLevel for all routes contained in the RoutedLoggerProvider.
        /// </summary>
        public LogLevel MinimumLevel => _routes.MinimumLevel;

        public HashSet<string> ExcludedProfiles => _routes.ExcludedProfiles;
        #endregion MIN LEVEL & EXCLUDED PROFILES
        
        #region CONSTRUCTORS

        public RoutedLoggerProvider() : this("undefined") { }

        public RoutedLoggerProvider(string profile)
        {
            _defaultProfile = profile;
        }

        /// <remarks>Use RouteParsingUtils.CreateRoutesFromConfig(configSource) then use WithRoutes.</remarks>
        [Obsolete("Removed. Use RouteParsingUtils.CreateRoutesFromConfig(configSource) then use WithRoutes.")]
        public RoutedLoggerProvider(
            Dictionary<string, Dictionary<string, string>> configSource,
            string profile = "undefined")
        {
            _defaultProfile = profile;
        }

        /// <summary>
        /// Constructs an instance of this class with the specified routes.
        /// </summary>
        /// <param name="routes">A collection of route instances</param>
        public static RoutedLoggerProvider WithRoutes(IEnumerable<IRoute> routes, string profile = "undefined")
        {
            var provider = new RoutedLoggerProvider(profile);
            // SetRoutes blocks until the background thread has applied the routes, so the returned
            // provider already has them.
            provider.SetRoutes(routes);
            return provider;
        }
        #endregion CONSTRUCTORS

        /// <summary>
        /// Creates an instance of ILogger.
        /// </summary>
        public ILogger CreateLogger(string categoryName) =>
            new RoutedLogger(_routes, _defaultProfile, categoryName);

        protected string _defaultProfile;
        private readonly RouteCollection _routes = new RouteCollection();

        #region IDisposable implementation

        protected bool isDisposed;
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
                return;

            // Disposing the collection disposes every route, so the routes passed to WithRoutes
            // are unusable afterwards.
            _routes?.Dispose();

            isDisposed = true;
        }

        /// <summary>
        /// Disposes of (see <see cref="IDisposable"/>) any <see cref="Route"/>s in the collection.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion IDisposable implementation

        /// <summary>
        ///  Sets the routes, clearing any route that exists in the collection.
        /// </summary>
        public void SetRoutes(IEnumerable<IRoute> routes) => _routes.SetRoutes(routes);
    }
}
