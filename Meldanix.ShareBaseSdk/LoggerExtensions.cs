using System;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;


namespace Meldanix.ShareBaseSdk
{
    /// <summary>
    /// Adds an extension the Logger for enterprise object identification
    /// </summary>
    internal static class LoggerExtensions
    {
        /// <summary>
        /// Adds data to the scope of logging.
        /// </summary>
        /// <param name="logger">The logger instance</param>
        /// <param name="key">The name of the scoped data</param>
        /// <param name="value">the value of the scoped data. Can be strings, or lists.</param>
        /// <param name="logLevel">Optional parameter to set the add level. If unspecified will always add.</param>
        /// <returns>the logger scope</returns>
        internal static IDisposable AddScopeData(this ILogger logger, string key, object value, LogLevel? logLevel = null)
        {
            var metaData = new Dictionary<string, object>();
            // When the given level is disabled, an empty dictionary is still passed to BeginScope,
            // so the caller always gets a scope to dispose.
            if (!logLevel.HasValue || logger.IsEnabled(logLevel.Value))
            {
                metaData.Add(key, value);
            }

            return logger.BeginScope(metaData);
        }
    }
}
