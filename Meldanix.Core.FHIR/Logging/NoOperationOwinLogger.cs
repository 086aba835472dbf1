/*
 * Provides a logger factory and logger that discard every message. WriteCore reports true without
 * writing anything.
 */
using Microsoft.Owin.Logging;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace Meldanix.Core.FHIR.Logging
{
    public class NoOperationOwinLoggerFactory : ILoggerFactory
    {
        /// <summary>
        /// Keeps one logger per name, so repeated Create calls with the same name return the same
        /// instance.
        /// </summary>
        internal ConcurrentDictionary<string, ILogger> loggers = new ConcurrentDictionary<string, ILogger>();

        public ILogger Create(string name)
        {
            return loggers.GetOrAdd(name, (string n) =>
            {
                return new NoOperationOwinLogger();
            });
        }
    }

    public class NoOperationOwinLogger : ILogger
    {
        public bool WriteCore(TraceEventType eventType, int eventId, object state, Exception exception, Func<object, Exception, string> formatter)
        {
            return true;
        }
    }
}
