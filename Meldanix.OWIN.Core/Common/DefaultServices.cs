/*
 * Builds process-wide defaults once, when the static constructor first runs: a CORS policy read
 * from the corsPolicy app setting, an OWIN logger factory, and a fixed table that OwinLogger uses
 * to turn TraceEventType values into LogLevel values. The fields are readonly, so the values
 * chosen at first access stay for the life of the AppDomain.
 */
using Microsoft.Owin.Logging;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Meldanix.OWIN.Core.Common
{
    public static class DefaultServices
    {
        public static readonly ICorsPolicy CorsPolicy;
        public static readonly Microsoft.Owin.Logging.ILoggerFactory LoggerFactory;

        /// <summary>
        /// Has an entry for every TraceEventType member, so indexing it with a defined event type
        /// never misses. Verbose and the activity events Start, Stop, Suspend, Resume and Transfer
        /// all map to Trace.
        /// </summary>
        public static readonly Dictionary<TraceEventType, LogLevel> TraceEventMap = new Dictionary<TraceEventType, LogLevel>
        {
            { TraceEventType.Critical, LogLevel.Critical},
            { TraceEventType.Error, LogLevel.Error},
            { TraceEventType.Warning, LogLevel.Warning},
            { TraceEventType.Information, LogLevel.Information},
            { TraceEventType.Verbose, LogLevel.Trace},
            { TraceEventType.Start, LogLevel.Trace},
            { TraceEventType.Stop, LogLevel.Trace},
            { TraceEventType.Suspend, LogLevel.Trace},
            { TraceEventType.Resume, LogLevel.Trace},
            { TraceEventType.Transfer, LogLevel.Trace}
        };

        static DefaultServices()
        {
            var configCorsPolicy = ConfigurationManager.AppSettings["corsPolicy"];
            if (string.IsNullOrEmpty(configCorsPolicy))
            {
                // A missing or empty setting falls back to "*". A set value is kept whole as one
                // origin string, so "a,b" stays a single entry.
                configCorsPolicy = "*";
            }

            CorsPolicy = new InMemoryCorsPolicy(configCorsPolicy);

            LoggerFactory = new OwinLogFactory();
        }
    }
}
