using System;
using System.Diagnostics;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Workflow.Shared;

using Logging = Meldanix.Logging;

namespace Meldanix.Workflow.Core.Trace
{
    /// <summary>
    /// Implementation of <see cref="IDisposable"/> that is used for Workflow Scoped Traces.
    /// </summary>
    internal class WorkflowScopedTraceEntry : IDisposable
    {
        /// <summary>
        /// Writes a workflow trace message and a session diagnostics entry on construction. It
        /// writes the exit message on Dispose, so it should be used in a using block.
        /// </summary>
        private bool _disposed;
        private readonly Action<String> _writetoworkflow;
        private readonly SessionDiagnosticsScopedLogEntry _scopedOddLog;
        private readonly Int64 _minlevel;
        private readonly Func<String> _entrymessage;
        private readonly Func<String> _exitmessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowScopedTraceEntry"/> class.
        /// </summary>
        /// <param name="trace">The trace.</param>
        /// <param name="minlevel">The minimum trace level required to dump the scoped trace.</param>
        /// <param name="entrymessage">The entry message.</param>
        /// <param name="exitmessage">The exit message.</param>
        /// <param name="writetoworkflow">A delegate to a function we can use to write to the workflow trace file;
        /// this is broken out of the constructor so that we can eliminate a circuluar dependency between
        /// the diagnostics logger and the workflow trace.</param>
        public WorkflowScopedTraceEntry(WorkflowTraceBase trace, Int64 minlevel, Func<String> entrymessage, Func<String> exitmessage, Action<String> writetoworkflow)
        {
            Guard.VerifyArgumentNotNull(trace, nameof (trace));
            Guard.DoNotVerify(minlevel);
            Guard.DoNotVerify(entrymessage);
            Guard.DoNotVerify(exitmessage);
            Guard.DoNotVerify(writetoworkflow);
            
            _minlevel = minlevel;
            _entrymessage = entrymessage;
            _exitmessage = exitmessage;
            _writetoworkflow = writetoworkflow;
            // The diagnostics entry gets the same message delegates, so both logs record matching
            // entry and exit text.
            _scopedOddLog = new SessionDiagnosticsScopedLogEntry(
                trace.DiagnosticsHelper, minlevel, _entrymessage, _exitmessage);
            // The entry message is written as soon as the instance is built, so the scope begins
            // at construction.
            _writetoworkflow(_entrymessage());
        }


        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(Boolean disposing)
        {
            // The _disposed flag makes a second Dispose a no-op, so the exit message is written at
            // most once.
            if (!_disposed)
            {
                if (disposing)
                {
                    // cleanup managed objects by calling their dispose methods if they have one.
                    _scopedOddLog.Dispose();
                    // The exit message is written only when disposing explicitly. A finalizer run
                    // writes nothing.
                    _writetoworkflow(_exitmessage());
                }
                // cleanup unmanaged objects
                _disposed = true;
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // dispose of both unmanaged and managed resources.
            Dispose(true);
            // call the GC to ignore finialize so we don't invoke the destructor that will try to free everything again.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="WorkflowScopedTraceEntry" /> class.
        /// </summary>
        ~WorkflowScopedTraceEntry()
        {
            // Must cleanup unmanaged objects here, don't hold references to managed objects (they may already be garbage)
            Dispose(false);
        }
    }
}
