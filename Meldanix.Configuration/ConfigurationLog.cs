namespace Meldanix.Configuration
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using Meldanix.Logging;

    /// <summary>
    /// Class for writing to the client diagnostics console.
    /// </summary>
    public static class ConfigurationLog
    {
        /// <summary>
        /// The string name of the context (in diagnostics)
        /// </summary>
        private const string CLIENT_CONTEXT = "Client";

        /// <summary>
        /// Message log to write messages levels Warn and Info.
        /// </summary>
        /// <param name="message">The message to write to the log</param>
        /// <param name="args">Arguments for the message</param>
        public static void Write(string message, params object[] args)
        {
            // Skips one frame so the reported file, line and method are those of the code that
            // called Write, not Write itself.
            InternalWrite(1, null, message, args);
        }

        /// <summary>
        /// Message log to write messages levels Warn and Info. -- overload that skips arbitrary stack frames
        /// </summary>
        /// <param name="skipStackFrames">The skip stack frames.</param>
        /// <param name="message">The message to write to the log</param>
        /// <param name="args">Arguments for the message</param>
        public static void Write(int skipStackFrames, string message, params object[] args)
        {
            // Adds one for this overload's own frame, so a caller passing 0 still gets its own
            // location reported.
            InternalWrite(skipStackFrames + 1, null, message, args);
        }

        /// <summary>
        /// Message log to write messages levels Warn and Info. -- overload that includes a timespan
        /// </summary>
        /// <param name="timeSpan">The time span.</param>
        /// <param name="skipStackFrames">The number of stack frames to skip.</param>
        /// <param name="message">The message to write to the log.</param>
        /// <param name="args">Arguments for the message</param>
        public static void Write(TimeSpan timeSpan, int skipStackFrames, string message, params object[] args)
        {
            // Adds one for this overload's own frame; the time span is attached to the message as
            // its "TimeSpan" entry.
            InternalWrite(skipStackFrames + 1, timeSpan, message, args);
        }

        /// <summary>
        /// Message log to write messages levels Warn and Info. -- overload that includes a timespan
        /// </summary>
        /// <param name="timeSpan">The time span.</param>
        /// <param name="message">The message to write to the log.</param>
        /// <param name="args">Arguments for the message</param>
        public static void Write(TimeSpan timeSpan, string message, params object[] args)
        {
            // One frame is skipped so the location reported is the caller's.
            InternalWrite(1, timeSpan, message, args);
        }

        /// <summary>
        /// Error log to write messages levels error and above.
        /// </summary>
        /// <param name="e">The exception to write to the log</param>
        public static void Write(Exception e)
        {
            // One frame is skipped so the location reported is the caller's, not this overload's.
            InternalWrite(1, e);
        }

        /// <summary>
        /// Error log to write messages levels error and above. --- overload that skips stack frames
        /// </summary>
        /// <param name="skipStackFrames">The number of stack frames to skip.</param>
        /// <param name="e">The exception to write to the log</param>
        public static void Write(int skipStackFrames, Exception e)
        {
            // Adds one for this overload's frame on top of the frames the caller asked to skip.
            InternalWrite(skipStackFrames + 1, e);
        }

        /// <summary>
        /// Internals the write.
        /// </summary>
        /// <param name="skipStackFrames">The skip stack frames.</param>
        /// <param name="timeSpan">The time span.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The args.</param>
        private static void InternalWrite(int skipStackFrames, TimeSpan? timeSpan, string message, params object[] args)
        {
            // Defaults stay in place when the frame has no symbol information, e.g. file stays
            // "N/A" and the line stays 0.
            int lineNumber = 0;
            string file = "N/A";
            string methodName = "N/A";

            // The extra 1 skips InternalWrite itself; with skipStackFrames of 1 from a public
            // overload, frame 2 is the caller of that overload.
            StackFrame frame = new StackFrame(1 + skipStackFrames, true);
            if (frame != null)
            {
                lineNumber = frame.GetFileLineNumber();
                MethodBase methodBase = frame.GetMethod();
                if (methodBase != null)
                {
                    methodName = methodBase.Name;
                }

                string fileName = frame.GetFileName();
                if (!string.IsNullOrEmpty(fileName))
                {
                    // Only the bare file name is kept, so a full build path is reduced to
                    // something like "Repository.cs".
                    file = new FileInfo(fileName).Name;
                }
            }

            // Formatting only when arguments are present lets a message holding literal braces be
            // logged unformatted; with arguments, braces must be escaped or string.Format throws.
            if (args.Length > 0)
            {
                message = string.Format(message, args);
            }

            WriteToDiagnosticsConsole(file, lineNumber, methodName, CLIENT_CONTEXT, timeSpan, message);
        }

        /// <summary>
        /// Internals the write.
        /// </summary>
        /// <param name="skipStackFrames">The skip stack frames.</param>
        /// <param name="e">The reported exception</param>
        private static void InternalWrite(int skipStackFrames, Exception e)
        {
            int lineNumber = 0;
            string file = "N/A";
            string methodName = "N/A";

            StackFrame frame = new StackFrame(1 + skipStackFrames, true);
            if (frame != null)
            {
                lineNumber = frame.GetFileLineNumber();
                MethodBase methodBase = frame.GetMethod();
                if (methodBase != null)
                {
                    methodName = methodBase.Name;
                }

                string fileName = frame.GetFileName();
                if (!string.IsNullOrEmpty(fileName))
                {
                    file = new FileInfo(fileName).Name;
                }
            }

            // A service exception carries its meaningful text in its Error object, so that message
            // is shown instead of the exception's own.
            if (e is Meldanix.Public.ServiceException serviceException)
            {
                WriteToDiagnosticsConsole(file, lineNumber, methodName, CLIENT_CONTEXT, null, serviceException.Error.Message);
            }
            else
            {
                WriteToDiagnosticsConsole(file, lineNumber, methodName, CLIENT_CONTEXT, null, e.Message);
            }

            // Besides the console line, the full exception is also sent to the error viewer at
            // Error level.
            ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
        }

        /// <summary>
        /// Writes to diagnostics console.
        /// </summary>
        /// <param name="file">The source file.</param>
        /// <param name="line">The current line number</param>
        /// <param name="method">The method name.</param>
        /// <param name="context">The context.</param>
        /// <param name="timeSpan">A time used for the entire call</param>
        /// <param name="messageText">The message text.</param>
        private static void WriteToDiagnosticsConsole(string file, int line, string method, string context, TimeSpan? timeSpan, string messageText)
        {
            // Every message goes out at Information level under the "configuration" category,
            // whatever its content.
            MessageObject message = new MessageObject(Microsoft.Extensions.Logging.LogLevel.Information, "configuration", messageText)
            {
                ProcessId = Process.GetCurrentProcess().Id,
                ThreadId = Thread.CurrentThread.ManagedThreadId
            };
            message["File"] = file;
            message["Line"] = line.ToString();
            message["Method"] = method;
            message["Context"] = context;

            if (timeSpan != null)
            {
                // Only timed overloads add this entry, so consumers must not expect it on every
                // message.
                message["TimeSpan"] = timeSpan.Value;
            }

            _writer.Write(message);
        }

        /// <summary>
        /// The writer
        /// </summary>
        private static ProfileWriter _writer = new ProfileWriter("configuration",Microsoft.Extensions.Logging.LogLevel.Information);
    }
}
