namespace Meldanix.Diagnostics
{
    using System;

    /// <summary>
    /// Provides base-level logging features for client-side logging.
    /// </summary>
    public interface IDiagnosticsLogger
    {
        /// <summary>
        /// Writes an Error message.
        /// </summary>
        /// <param name="ex"><see cref="Exception"/> to be logged.</param>
        /// <param name="errorId">User provided Log ID to check for in Log Messages.</param>
        void WriteError(Exception ex, string errorId = null);

        /// <summary>
        /// Writes an Error message.
        /// </summary>
        /// <param name="errorMessage">Message to be sent.</param>
        /// <param name="module">Module where the error occured. IE a DLL or EXE</param>
        /// <param name="class">Class where the error occured.</param>
        /// <param name="method">Method where the error occured.</param>
        void WriteErrorMessage(string errorMessage, string module, string @class, string method);

        /// <summary>
        /// Writes a Trace message.
        /// </summary>
        /// <param name="traceMessage">Message to be sent.</param>
        void WriteTraceMessage(string traceMessage);

        /// <summary>
        /// Writes a Warning message.
        /// </summary>
        /// <param name="warningMessage">Message to be sent.</param>
        void WriteWarning(string warningMessage);
    }
}
