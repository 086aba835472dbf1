/*
 * Writes errors and warnings to the event log through EventLogWriter, and sends trace messages to
 * Logger.ILogger at Trace level with a "trace" profile. Before each event-log write, the code asks
 * the service controller whether the EventLog service is running. It drops the entry silently when
 * the service is not running, or when the platform throws NotImplementedException. WriteError
 * turns an exception into text through a chain of fallbacks: ToString first, then Message plus
 * StackTrace, then a fixed message.
 */
#region Using Directives

using System;
using Meldanix.Logging.Legacy;
using Microsoft.Extensions.Logging;

#endregion

namespace Meldanix.Logging
{
    /// <summary>
    /// Client implementation of <see cref="IDiagnosticsLogger"/>.
    /// </summary>
    public class ClientDiagnosticsLogger : IDiagnosticsLogger
    {
        /// <inheritdoc />
        public void WriteError(System.Exception ex, string errodId = null)
        {
            if (!IsEventLogServiceRunning())
            {
                return;
            }
            if (ex == null)
            {
                return;
            }
            // ToString and the Message or StackTrace getters can be overridden and can throw, so
            // the text is built in stages.
            string exceptionMessage = null;
            try
            {
                exceptionMessage = ex.ToString();
            }
            catch (Exception exx)
            {
                try
                {
                    exceptionMessage = ex.Message + Environment.NewLine + ex.StackTrace;
                }
                catch (Exception exxx)
                {
                    // Each failure is logged by a recursive call, which runs the same service
                    // check and the same fallback chain for that exception.
                    WriteError(exx);
                    WriteError(exxx);
                    exceptionMessage = "There was a problem generating the error message.";
                }
            }
            EventLogWriter.WriteEntry(exceptionMessage, System.Diagnostics.EventLogEntryType.Error);
        }

        /// <inheritdoc />
        public void WriteErrorMessage(string errorMessage, string module, string @class, string method)
        {
            if (!IsEventLogServiceRunning())
            {
                return;
            }
            // The module, class and method arguments are not used; only the message text reaches
            // the event log.
            EventLogWriter.WriteEntry(errorMessage, System.Diagnostics.EventLogEntryType.Error);
        }

        /// <inheritdoc />
        public void WriteTraceMessage(string traceMessage)
        {
            // Trace output skips the EventLog service check.
            Logger.ILogger.LogWithProfile(LogLevel.Trace, "trace", traceMessage);
        }

        /// <inheritdoc />
        public void WriteWarning(string warningMessage)
        {
            if (!IsEventLogServiceRunning())
            {
                return;
            }
            EventLogWriter.WriteEntry(warningMessage, System.Diagnostics.EventLogEntryType.Warning);
        }
        
        private bool IsEventLogServiceRunning()
        {
            // A new ServiceController is created on each call, so every event-log write queries
            // the service status afresh.
            var status = new System.ServiceProcess.ServiceController("EventLog");
            try
            {
                return status.Status == System.ServiceProcess.ServiceControllerStatus.Running;
            }
            catch (NotImplementedException)
            {
                // Mono's service controller on Unix knows no Windows services: no EventLog runs.
                return false;
            }
        }
    }
}
