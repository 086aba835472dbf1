namespace Meldanix.Core.Configuration
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using Meldanix.Logging;
    using Microsoft.Extensions.Logging;

    /// <summary>
	/// The ConfigurationLog class provides a means to create entries in the Diagnostics Console's Profile writer for every module that uses this class (Server, Web Server, etc.)
	/// </summary>
	public static class ConfigurationLog
    {
        private const string SERVER_CONTEXT = "Server";

        /// <summary>
        /// Writes out the message to the diagnostics console using the configuration stream
        /// </summary>
        /// <param name="message">The message text to write out</param>
        /// <param name="args">The message text format arguments</param>
        public static void Write(Session session, string message, params object[] args)
        {
            InternalWrite(session, 1, null, message, args);
        }

        /// <summary>
        /// Writes out the message to the diagnostics console using the configuration stream
        /// </summary>
        /// <param name="session">Session used to write to the log (user, session ID).
        /// <param name="skipStackFrames">The number of stack frames to skip before determining file and method.</param>
        /// <param name="message">The message text to write out</param>
        /// <param name="args">The message text format arguments</param>
        public static void Write(Session session, int skipStackFrames, string message, params object[] args)
        {
            InternalWrite(session, 1 + skipStackFrames, null, message, args);
        }

        /// <summary>
        /// Writes out the message to the diagnostics console using the configuration stream
        /// </summary>
        /// <param name="session">Session used to write to the log (user, session ID).
        /// <param name="timeSpan">Duration of the event to write to the log.
        /// <param name="skipStackFrames">The number of stack frames to skip before determining file and method.</param>
        /// <param name="message">The message text to write out</param>
        /// <param name="args">The message text format arguments</param>
        public static void Write(Session session, TimeSpan timeSpan, int skipStackFrames, string message, params object[] args)
        {
            InternalWrite(session, 1 + skipStackFrames, timeSpan, message, args);
        }

        /// <summary>
        /// Writes out the message to the diagnostics console using the configuration stream
        /// </summary>
        /// <param name="session">Session used to write to the log (user, session ID).
        /// <param name="timeSpan">Duration of the event to write to the log.
        /// <param name="message">The message text to write out</param>
        /// <param name="args">The message text format arguments</param>
        public static void Write(Session session, TimeSpan timeSpan, string message, params object[] args)
        {
            InternalWrite(session, 1, timeSpan, message, args);
        }

        /// <summary>
        /// Writes out the message to the diagnostics console using the configuration stream
        /// </summary>
        /// <param name="message">The message text to write out</param>
        /// <param name="args">The message text format arguments</param>
        public static void Write(string message, params object[] args)
        {
            InternalWrite(null, 1, null, message, args);
        }

        /// <summary>
        /// Writes out the message to the diagnostics console using the configuration stream
        /// </summary>
        /// <param name="timeSpan">Duration of the event to write to the log.</param>
        /// <param name="message">The message text to write out</param>
        /// <param name="args">The message text format arguments</param>
        public static void Write(TimeSpan timeSpan, string message, params object[] args)
        {
            InternalWrite(null, 1, timeSpan, message, args);
        }

        /// <summary>
        /// Writes out the message to the diagnostics console using the configuration stream. Every
        /// entry of this stream is written at Information level, whatever trace level is given.
        /// </summary>
        public static void Write(Session session, Meldanix.Logging.Legacy.TraceLevel level, string message, params object[] args)
        {
            InternalWrite(session, 1, null, message, args);
        }

        public static void Write(Session session, Meldanix.Logging.Legacy.TraceLevel level, Exception e)
        {
            InternalWrite(session, 1, e);
        }

        public static void Write(Session session, Exception e)
        {
            InternalWrite(session, 1, e);
        }

        public static void Write(Session session, int skipStackFrames, Exception e)
        {
            InternalWrite(session, 1 + skipStackFrames, e);
        }

        public static void Write(Exception e)
        {
            InternalWrite(null, 1, e);
        }

        static void InternalWrite(Session session, int skipStackFrames, TimeSpan? timeSpan, string message, params object[] args)
        {
            int line = 0;
            string file = "N/A";
            string methodName = "N/A";
            // The frame index counts InternalWrite itself plus the public Write overload, so 1 +
            // skipStackFrames lands on the caller of Write; each public overload adds its own 1
            // for that reason. Example: a caller passing skipStackFrames 2 gives 1 + (1 + 2) = 4
            // frames skipped.
            StackFrame callStack = new StackFrame(1 + skipStackFrames, true);
            if (callStack != null)
            {
                // Without PDB symbols the line comes back as 0 and the file name as null, so the
                // "N/A" defaults stay in place.
                line = callStack.GetFileLineNumber();
                MethodBase method = callStack.GetMethod();
                if (method != null)
                {
                    methodName = method.Name;
                }
                string path = callStack.GetFileName();
                if (!string.IsNullOrEmpty(path))
                {
                    // Only the file name is kept, not the full build path.
                    file = new FileInfo(path).Name;
                }
            }

            // Formatting runs only when arguments are given, so a message holding literal braces
            // and no arguments is written unchanged instead of throwing FormatException.
            if (args.Length != 0)
            {
                message = string.Format(message, args);
            }

            WriteToDiagnosticsConsole(session, file, line, methodName, SERVER_CONTEXT, timeSpan, message);
        }

        static void InternalWrite(Session session, int skipStackFrames, Exception e)
        {
            int line = 0;
            string file = "N/A";
            string methodName = "N/A";
            // Same frame arithmetic as the message overload: one frame for this method, one for
            // the public Write.
            StackFrame callStack = new StackFrame(1 + skipStackFrames, true);
            if (callStack != null)
            {
                line = callStack.GetFileLineNumber();
                MethodBase method = callStack.GetMethod();
                if (method != null)
                {
                    methodName = method.Name;
                }
                string path = callStack.GetFileName();
                if (!string.IsNullOrEmpty(path))
                {
                    file = new FileInfo(path).Name;
                }
            }

            // Only the exception message goes to the configuration stream; the full exception is
            // sent separately to the error viewer at Error level.
            WriteToDiagnosticsConsole(session, file, line, methodName, SERVER_CONTEXT, null, e.Message);

            ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
        }

        static void WriteToDiagnosticsConsole(
            Session session,
            string file,
            int line,
            string method,
            string context,
            TimeSpan? timeSpan,
            string messageText)
        {
            // Every entry is written at Information level on the configuration stream, including
            // entries for exceptions.
            var msgObj = new MessageObject(Microsoft.Extensions.Logging.LogLevel.Information, LoggingStreamName.Config, messageText);
            msgObj.ProcessId = Process.GetCurrentProcess().Id;
            msgObj.ThreadId = Thread.CurrentThread.ManagedThreadId;
            msgObj["File"] = file;
            // Line is stored as text; 0 means no symbol information was available.
            msgObj["Line"] = line.ToString();
            msgObj["Method"] = method;
            msgObj["Context"] = context;
            if (timeSpan != null)
            {
                msgObj["TimeSpan"] = timeSpan.Value;
            }

            // Without a session the entry carries no session ID or user; session.User is read
            // without a null check.
            if (session != null)
            {
                msgObj.SessionId = session.ID;
                msgObj["User"] = session.User.Name;
            }

            _writer.Write(msgObj);
        }

        /// <summary>
        /// One writer shared by all callers, created with the class.
        /// </summary>
        private static ProfileWriter _writer = new ProfileWriter(LoggingStreamName.Config, Microsoft.Extensions.Logging.LogLevel.Information);
    }
}
