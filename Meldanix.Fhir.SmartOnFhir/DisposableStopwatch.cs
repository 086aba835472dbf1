/*
 * Times one operation for LoggerExtensions.LogPerformanceTrace: the stopwatch arrives already
 * started, and disposing this object stops it and writes the elapsed milliseconds at Trace level
 * under the given description.
 */
using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Meldanix.Fhir.SmartOnFhir
{
    internal class DisposableStopwatch : IDisposable
    {
        private readonly Stopwatch _stopwatch;
        private readonly ILogger _logger;
        private readonly string _description;

        public DisposableStopwatch(ILogger logger, string description, Stopwatch stopwatch)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            description.StringIsNotNullOrWhitespace(nameof(description));
            _description = description;
            _stopwatch = stopwatch ?? throw new ArgumentNullException(nameof(stopwatch));
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Only the first disposal stops the watch and logs, because later calls see disposedValue
        /// and do nothing. Any exception from stopping or logging is swallowed, so leaving the
        /// using block never throws from here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    try
                    {
                        _stopwatch.Stop();
                        _logger.LogTrace("PERF: Operation '{0}' completed in {1} milliseconds", _description, _stopwatch.ElapsedMilliseconds);
                    }
                    catch
                    { }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
