/*
 * Adapts the OWIN logging interfaces to Logger.ILogger. The factory hands out one cached
 * OwinLogger per name. Each write translates the event type through DefaultServices.TraceEventMap
 * and passes on the formatted text, with the event type, event id and logger name as extra values.
 */
using Meldanix.Logging;
using Microsoft.Owin.Logging;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace Meldanix.OWIN.Core.Common
{
    public class OwinLogFactory : Microsoft.Owin.Logging.ILoggerFactory
    {
        internal ConcurrentDictionary<string, Microsoft.Owin.Logging.ILogger> loggers = new ConcurrentDictionary<string, Microsoft.Owin.Logging.ILogger>();

        public Microsoft.Owin.Logging.ILogger Create(string name)
        {
            // GetOrAdd may run the lambda more than once under contention, but only one logger is
            // kept for each name.
            return loggers.GetOrAdd(name, (n) => { return new OwinLogger(n); });
        }
    }

    public class OwinLogger : Microsoft.Owin.Logging.ILogger
    {
        private readonly string _className;

        public OwinLogger(string name)
        {
            _className = name;
        }

        public bool WriteCore(TraceEventType eventType, int eventId, object state, Exception exception, Func<object, Exception, string> formatter)
        {
            // Without a formatter nothing is written and the method returns false.
            if (formatter == null) return false;

            Logger.ILogger.LogWithExtraValues(DefaultServices.TraceEventMap[eventType], "trace", formatter.Invoke(state, exception), new System.Collections.Generic.Dictionary<string, object>
            {
                {"TraceEventType", eventType },
                {"Event Id", eventId },
                {"Class", _className }
            });

            return true;
        }
    }
}
