namespace Meldanix.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// Provides a simple logging framework for Client-side Diagnostics.
    /// </summary>
    public static class DiagnosticsLogger
    {
        /// <summary>
        /// The client-side diagnostics switch for switching the level of output.
        /// </summary>
        public static TraceSwitch LoggingLevelSwitch = new TraceSwitch("LoggingLevel", "Client-side diagnostics logging level.");

        /// <summary>
        /// All registered diagnostics loggers.
        /// </summary>
        private static List<IDiagnosticsLogger> _loggers = new List<IDiagnosticsLogger>();

        /// <summary>
        /// Converts a <see cref="TraceLevel"/> to a <see cref="LoggingLevel"/>.
        /// </summary>
        /// <returns>A <see cref="LoggingLevel"/></returns>
        public static LoggingLevel GetLoggingLevel()
        {
            // The switch level is read on every call, so changing LoggingLevelSwitch.Level takes
            // effect immediately. Verbose has no LoggingLevel of its own and maps to Info; any
            // unlisted value falls back to Error.
            switch (LoggingLevelSwitch.Level)
            {
                case TraceLevel.Error:
                    return LoggingLevel.Error;
                case TraceLevel.Info:
                    return LoggingLevel.Info;
                case TraceLevel.Off:
                    return LoggingLevel.Off;
                case TraceLevel.Verbose:
                    return LoggingLevel.Info;
                case TraceLevel.Warning:
                    return LoggingLevel.Warning;
                default:
                    return LoggingLevel.Error;
            }
        }

        /// <summary>
        /// Attaches an <see cref="IDiagnosticsLogger"/> if an instance of the same type is not already attached.
        /// </summary>
        /// <param name="logger">The <see cref="IDiagnosticsLogger"/> to attach.</param>
        public static void AttachLogger(IDiagnosticsLogger logger)
        {
            // Loggers are unique by exact runtime type, not by instance; a second instance of a
            // type already attached is silently ignored, while a subclass counts as a different
            // type.
            foreach (IDiagnosticsLogger existingLogger in _loggers)
            {
                // A null logger throws NullReferenceException here once the list is non-empty; on
                // an empty list it skips the loop and is added.
                if (existingLogger.GetType() == logger.GetType())
                {
                    //don't attach if one is already attached
                    return;
                }
            }

            _loggers.Add(logger);
        }

        /// <summary>
        /// Detaches all loggers of the specified type from the diagnostics logger.
        /// </summary>
        /// <param name="loggerType">The type to detach.</param>
        public static void DetachLogger(Type loggerType)
        {
            // Walks backwards so RemoveAt does not shift the items still to be visited. Matching
            // is by exact type, so a subclass of loggerType stays attached.
            for (int i = _loggers.Count - 1; i >= 0; i -= 1)
            {
                if (_loggers[i].GetType() == loggerType)
                {
                    //detach with the passed in logger type.
                    _loggers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Writes an Error message.
        /// </summary>
        /// <param name="ex"><see cref="System.Exception"/> to be logged.</param>
        /// <param name="errorID">User provided Log ID to check for in Log Messages.</param>
        public static void WriteError(Exception ex, string errorID = null)
        {
            //short circuit when no error logging is needed
            if (GetLoggingLevel() < LoggingLevel.Error)
            {
                return;
            }

            //log
            foreach (IDiagnosticsLogger logger in _loggers)
            {
                // Loggers run in attach order; an exception from one stops the rest from receiving
                // the message.
                logger.WriteError(ex, errorID);
            }
        }

        /// <summary>
        /// Writes a formatted Error message.
        /// </summary>
        /// <param name="errorMessage">Message to be sent.</param>
        /// <param name="args">Parameters to be interpolated into <paramref name="errorMessage"/>.</param>
        public static void WriteErrorMessage(string errorMessage, params object[] args)
        {
            // string.Format throws FormatException if the placeholders do not match args, before
            // any level check, so this can throw even when logging is off.
            string message = string.Format(errorMessage, args);
            // Module, class and method are passed as empty strings, never null.
            WriteErrorMessageQualified(message, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Writes a detailed Error message.
        /// </summary>
        /// <param name="errorMessage">Message to be sent.</param>
        /// <param name="module">Module where the error occured. IE a DLL or EXE</param>
        /// <param name="class">Class where the error occured.</param>
        /// <param name="method">Method where the error occured.</param>
        public static void WriteErrorMessageQualified(string errorMessage, string module, string @class, string method)
        {
            //short circuit when no error logging is needed
            if (GetLoggingLevel() < LoggingLevel.Error)
            {
                return;
            }

            //log
            foreach (IDiagnosticsLogger logger in _loggers)
            {
                logger.WriteErrorMessage(errorMessage, module, @class, method);
            }
        }

        /// <summary>
        /// Writes a Trace message.
        /// </summary>
        /// <param name="message">Message to write to the logging output.</param>
        public static void WriteTraceMessage(string message)
        {
            //log
            foreach (IDiagnosticsLogger logger in _loggers)
            {
                // Trace messages have no level check and go to every logger even when the level is
                // Off.
                logger.WriteTraceMessage(message);
            }
        }

        /// <summary>
        /// Writes a formatted Trace message.
        /// </summary>
        /// <param name="traceMessage">Message to be sent.</param>
        /// <param name="parameters">Parameters to be interpolated into <paramref name="traceMessage"/>.</param>
        public static void WriteTraceMessage(string traceMessage, params object[] parameters)
        {
            WriteTraceMessage(string.Format(traceMessage, parameters));
        }

        /// <summary>
        /// Writes a formatted Warning message.
        /// </summary>
        /// <param name="warningMessage">Message to be sent.</param>
        /// <param name="parameters">Parameters to be interopolated into <paramref name="warningMessage"/>.</param>
        public static void WriteWarning(string warningMessage, params object[] parameters)
        {
            //short circuit when no error logging is needed
            if (GetLoggingLevel() < LoggingLevel.Warning)
            {
                return;
            }

            //log if necessary
            foreach (IDiagnosticsLogger logger in _loggers)
            {
                // The message is formatted once per logger; with no loggers attached the format
                // string is never evaluated, so a bad format goes unnoticed.
                string message = String.Format(warningMessage, parameters);
                logger.WriteWarning(message);
            }
        }

        /// <summary>
        /// Returns the IP Address of the client WebBrowser that has called the webservice
        /// </summary>
        public static string GetCallerIPAddress()
        {
            // Returned unchanged when no attached logger implements IServerDiagnosticsLogger.
            string serverIPAddress = "localhost";
            IServerDiagnosticsLogger logger;
            foreach (IDiagnosticsLogger testLogger in _loggers)
            {
                logger = testLogger as IServerDiagnosticsLogger;
                if (null != logger)
                {
                    serverIPAddress = logger.GetCallerIPAddress();
                    // Only the first server logger in attach order is asked.
                    break;
                }
            }

            return serverIPAddress;
        }
    }
}
