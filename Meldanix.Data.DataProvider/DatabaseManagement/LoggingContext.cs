/*
 * Exposes a Logger through virtual methods, each passing its message straight through to the
 * wrapped logger.
 */
using System;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.DatabaseManagement
{
    public class LoggingContext
    {
        private Logger _logger;

        protected LoggingContext() { }

        internal LoggingContext(Logger logger)
        {
            _logger = logger;
        }

        public virtual IDisposable BeginTimedLogger(string dataSourceName, string message)
        {
            // Times at Debug level under the SQL event, with an id hashed from the message text
            // through QueryId.GenerateQueryId, so the same message always yields the same id.
            return _logger.BeginTimedLogger(Microsoft.Extensions.Logging.LogLevel.Debug, DatabaseLoggingEvents.SQL, dataSourceName, message, QueryId.GenerateQueryId(message));
        }

        public virtual void LogDebug(string message)
        {
            _logger.LogDebug(message);
        }

        public virtual void LogError(string message)
        {
            _logger.LogError(message);
        }

        public virtual void LogError(string message, Exception exception)
        {
            _logger.LogError(message, exception);
        }

        public virtual void LogInformation(string message)
        {
            _logger.LogInformation(message);
        }

        public virtual void LogWarning(string message)
        {
            _logger.LogWarning(message);
        }
    }
}
