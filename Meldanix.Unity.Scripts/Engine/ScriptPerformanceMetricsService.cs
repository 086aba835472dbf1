/*
 * Times script runs and passes each measurement to a subclass through ReportMetrics. TrackMetrics
 * returns a TrackingContext whose stopwatch is already running. The caller sets
 * IsExecutionSuccessful and disposes the context; disposal stops the clock, builds a
 * ScriptPerformanceMetrics and reports it.
 */
using System;
using System.Diagnostics;

using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine
{
    internal abstract class ScriptPerformanceMetricsService : IDisposable
    {
        public abstract void ReportMetrics(ScriptPerformanceMetrics metrics);

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// If Start throws, the new context is disposed before the exception propagates, and that
        /// disposal also reports its metrics.
        /// </summary>
        public virtual TrackingContext TrackMetrics(LongID operationId)
        {
            TrackingContext ctx = null;
            try
            {
                ctx = new TrackingContext(this, operationId);
                ctx.Start();
                return ctx;
            }
            catch
            {
                if (ctx != null)
                    ctx.Dispose();

                throw;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public class TrackingContext : IDisposable
        {
            private readonly ScriptPerformanceMetricsService _service;

            private readonly LongID _operationId;

            private readonly Stopwatch _stopwatch = new Stopwatch();

            public ScriptPerformanceMetricsService Service => _service;

            public LongID OperationId => _operationId;

            /// <summary>
            /// Defaults to false, so a run is reported as failed unless the caller sets this to
            /// true before disposing.
            /// </summary>
            public bool IsExecutionSuccessful { get; set; }

            private Stopwatch StopWatch => _stopwatch;

            private bool IsDisposed { get; set; }

            public TrackingContext(ScriptPerformanceMetricsService service, LongID operationId)
            {
                _service = service;
                _operationId = operationId;
            }

            protected virtual void Dispose(bool disposing)
            {
                // The guard limits reporting to one report per context. IsDisposed is set only
                // after ReportMetrics returns.
                if (IsDisposed)
                    return;

                Stop();

                var metrics = GetMetrics();

                Service.ReportMetrics(metrics);

                IsDisposed = true;
            }

            public void Start()
            {
                StopWatch.Start();
            }

            public void Stop()
            {
                StopWatch.Stop();
            }

            /// <summary>
            /// Can be called before disposal; while the stopwatch is running, Elapsed gives the
            /// time so far.
            /// </summary>
            public ScriptPerformanceMetrics GetMetrics()
            {
                return new ScriptPerformanceMetrics(OperationId, StopWatch.Elapsed, !IsExecutionSuccessful);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
