using System;

namespace Meldanix.Logging {
    public interface IDiagnosticsLogger {
        /// Writes the message to the diagnostics log as an error including the exception if present.
        /// The default diagnostics log level is:  Off
        void WriteError(Exception ex, string errorId = null);
        /// Writes the message to the diagnostics log as an error.
        /// The default diagnostics log level is:  Off
        void WriteErrorMessage(string errorMessage, string module, string @class, string method);
        /// Writes the message to the diagnostics log as trace information.
        /// The default diagnostics log level is:  Info
        void WriteTraceMessage(string traceMessage);
        /// Writes the message to the diagnostics log as warning information.
        /// The default diagnostics log level is:  Warning
        void WriteWarning(string warningMessage);

    }
}
