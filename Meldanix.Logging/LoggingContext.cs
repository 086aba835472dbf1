using System.Threading;

namespace Meldanix.Logging
{
    /// <summary>
    /// Holds the logging context of the current async flow.
    /// </summary>
    public static class LoggingContext
    {
        private static readonly AsyncLocal<LoggingContextBase> _current = new AsyncLocal<LoggingContextBase>();

        /// <summary>
        /// The context of the current async flow, or null when none is set.
        /// </summary>
        public static LoggingContextBase Current
        {
            get => _current.Value;
            set => _current.Value = value;
        }
    }
}
