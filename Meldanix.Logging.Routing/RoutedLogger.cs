using Microsoft.Extensions.Logging;

namespace Meldanix.Logging.Routing
{
    /// <summary>
    /// A logger which only sends messages to <see cref="Route"/>s set in the RouteCollection
    /// that the logger has been initialized with.
    /// </summary>
    /// <see cref="LoggerProviders.RoutedLoggerProvider"/>
    public class RoutedLogger<T> : Meldanix.Logging.RoutedLogger, ILogger<T>
    {
        /// <summary>
        /// Creates a RoutedLogger that belongs to the specified category and will log to the specified routes.
        /// </summary>
        public RoutedLogger(RouteCollection routes) : base(routes, "undefined", typeof(T).FullName) { }

        /// <summary>
        /// Creates a RoutedLogger that belongs to the specified category and will log to the specified routes.
        /// </summary>
        public RoutedLogger(RouteCollection routes, string profile) : base(routes, profile, typeof(T).FullName) { }
    }
}
