using System;

namespace Meldanix.Core.OnDemandDiagnostics
{
    /// <summary>
    /// A wrapper that writes to the log when it's created and when it's disposed,
    /// expecting to be called with a using to wrap a given section of code, and 
    /// messages generate lazilly so that we avoid the overhead of doing so if 
    /// diagnostics aren't enabled.
    /// </summary>
    public class SessionDiagnosticsScopedLogEntry : IDisposable
    {
        /// <summary>
        /// Guards against a second Dispose writing the end entry twice.
        /// </summary>
        private bool _disposed = false;
        private readonly SessionDiagnosticsHelper _helper;
        private readonly long _minlevel;
        private readonly Func<string> _getentrymessage;
        private readonly Func<string> _getexitmessage;

        /// <summary>
        /// The begin entry is written as soon as the object is built, so it should be created in a
        /// using statement that ends the section.
        /// </summary>
        public SessionDiagnosticsScopedLogEntry(SessionDiagnosticsHelper helper, long minlevel, Func<string> getentrymessage, Func<string> getexitmessage)
        {
            _helper = helper;
            _minlevel = minlevel;
            _getentrymessage = getentrymessage;
            _getexitmessage = getexitmessage;
            WriteEntry();
        }

        public Func<string> EntryMessage { get { return _getentrymessage; } }
        public Func<string> ExitMessage { get { return _getexitmessage; } }
        public long MinimumLevel { get { return _minlevel; } }
        public SessionDiagnosticsHelper Helper { get { return _helper; } }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The end entry is written only on an explicit Dispose; a finalizer run does not
                // touch the helper, which may already have been collected.
                if (disposing)
                    WriteExit();
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // After a normal Dispose the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        ~SessionDiagnosticsScopedLogEntry() { Dispose(false); }

        protected virtual void WriteEntry() {
            _helper.WriteToLog(_minlevel, new SessionDiagnosticsLogOptions { Scoped = new SessionDiagnosticsScopedLogOptions { Type = NodeType.Begin } }, _getentrymessage);
        }

        protected virtual void WriteExit() {
            _helper.WriteToLog(_minlevel, new SessionDiagnosticsLogOptions { Scoped = new SessionDiagnosticsScopedLogOptions { Type = NodeType.End } }, _getexitmessage);
        }
    }

    public class SessionDiagnosticsScopedLogOptions
    {
        /// <summary>
        /// Returns a new instance on every read, so changing the result never alters a shared
        /// value.
        /// </summary>
        public static SessionDiagnosticsScopedLogOptions Empty => new SessionDiagnosticsScopedLogOptions();
        public NodeType Type { get; set; }
    }
}
