using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Meldanix.Logging;
using Meldanix;
using Meldanix.ReportingDashboards.Services;
using Microsoft.Extensions.Logging;
using System.Configuration;
using System.Threading;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// Implements the capability to write trace messages to the log file.<br />
    /// </summary>
    public sealed class TraceService : ITraceService
    {
        private ProfileWriterEx _profileWriter = new ProfileWriterEx("report.services");

        /// <summary>
        /// Instantiates the TraceService
        /// </summary>
#pragma warning disable S2325 // Methods should not be made static
        public TraceService()
#pragma warning restore S2325
        {
        }

        /// <summary>
        /// Writes an entry trace message to mark the start of a new context.
        /// </summary>
        /// <param name="traceContext">The context to begin tracing.</param>
        /// <param name="logLevel">The log level to trace at.</param>
        /// <param name="skipStackFrames">Number of stack frames to skip when tracing in order to get an accurate source of the trace message.
        /// This is useful in cases where one method is used to wrap another.</param>
        /// <param name="overrideTraceLevel">Should we check the current trace level while writing this message?.</param>
        /// <returns>When disposed, creates a trace message to mark the exit of a context.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
#pragma warning disable S3168 // "async" methods should not return "void"

        public IDisposable BeginTraceContext(string traceContext, LogLevel logLevel, int skipStackFrames = 0, bool overrideTraceLevel = false)
#pragma warning restore S3168 // "async" methods should not return "void"

        {
            // Adds one frame for this overload so the caller's location, not this method, is
            // recorded.
            return BeginTraceContext(traceContext, logLevel, null, skipStackFrames + 1, overrideTraceLevel);
        }

        /// <summary>
        /// Writes an entry trace message to mark the start of a new context with userId and sessionId set.
        /// </summary>
        /// <param name="traceContext">The context to begin tracing.</param>
        /// <param name="logLevel">The log level to trace at.</param>
        /// <param name="session">The session tracing this message.</param>
        /// <param name="skipStackFrames">Number of stack frames to skip when tracing in order to get an accurate source of the trace message.
        /// This is useful in cases where one method is used to wrap another.</param>
        /// <param name="overrideTraceLevel">Should we check the current trace level while writing this message?.</param>
        /// <returns>When disposed, creates a trace message to mark the exit of a context.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDisposable BeginTraceContext(string traceContext, LogLevel logLevel, ISession session, int skipStackFrames = 0, bool overrideTraceLevel = false)
        {
            // When tracing is off this returns null, so callers must allow for a null disposable,
            // for example by using a using statement, which skips Dispose on null.
            if (!overrideTraceLevel && !IsTraceLevelEnabled(logLevel, session))
            {
                return null;
            }

            // The message starts empty; TraceContext replaces its text with the BEGIN marker.
            var message = createProfileMessage(logLevel, session, new LazyTraceMsg(), null, skipStackFrames + 1);
            return new TraceContext(traceContext, _profileWriter, message);
        }

        /// <summary>
        /// Trace a message at a specified log level.
        /// </summary>
        /// <param name="logLevel">The log level of the implementing trace service.</param>
        /// <param name="traceContext">The current trace context.</param>
        /// <param name="overrideTraceLevel">Should we check the current trace level while writing this message?.</param>
        /// <returns>Boolean to determine if the message was traces.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Write(LogLevel logLevel, string traceContext = "", bool overrideTraceLevel = false)
        {
            // Passes 1 rather than a caller-supplied count because this overload takes none; the
            // single frame accounts for this method.
            return Write(logLevel, null, new LazyTraceMsg(), 1, traceContext, overrideTraceLevel);
        }

        /// <summary>
        /// Trace a message at a specified log level.
        /// </summary>
        /// <param name="logLevel">The log level of the implementing trace service.</param>
        /// <param name="session">Session tracing this message.</param>
        /// <param name="traceContext">The current trace context.</param>
        /// <param name="overrideTraceLevel">Should we check the current trace level while writing this message?.</param>
        /// <returns>Boolean to determine if the message was traces.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Write(LogLevel logLevel, ISession session, string traceContext = "", bool overrideTraceLevel = false)
        {
            return Write(logLevel, session, new LazyTraceMsg(), 1, traceContext, overrideTraceLevel);
        }

        /// <summary>
        /// Trace a message at a specified log level.
        /// </summary>
        /// <param name="logLevel">The log level of the implementing trace service.</param>
        /// <param name="message">Message to be traced.</param>
        /// <param name="skipStackFrames">Number of stack frames to skip when tracing in order to get an accurate source of the trace message.
        /// This is useful in cases where one method is used to wrap another.</param>
        /// <param name="traceContext">The current trace context.</param>
        /// <param name="overrideTraceLevel">Should we check the current trace level while writing this message?.</param>
        /// <returns>Boolean to determine if the message was traces.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Write(LogLevel logLevel, LazyTraceMsg message, int skipStackFrames = 0, string traceContext = "", bool overrideTraceLevel = false)
        {
            // Each forwarding overload adds one so that the frame count stays aligned with the
            // real caller.
            return Write(logLevel, null, message, skipStackFrames + 1, traceContext, overrideTraceLevel);
        }
        /// <summary>
        /// Trace a message at a specified log level.
        /// </summary>
        /// <param name="logLevel">The log level of the implementing trace service.</param>
        /// <param name="session">Session tracing this message.</param>
        /// <param name="message">Message to be traced.</param>
        /// <param name="skipStackFrames">Number of stack frames to skip when tracing in order to get an accurate source of the trace message.
        /// This is useful in cases where one method is used to wrap another.</param>
        /// <param name="traceContext">The current trace context.</param>
        /// <param name="overrideTraceLevel">Should we check the current trace level while writing this message?.</param>
        /// <returns>Boolean to determine if the message was traces.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Write(LogLevel logLevel, ISession session, LazyTraceMsg message, int skipStackFrames = 0, string traceContext = "", bool overrideTraceLevel = false)
        {
            if (!overrideTraceLevel && !IsTraceLevelEnabled(logLevel, session))
            {
                return false;
            }

            // One more frame is added here because WriteImpl is a further call between the caller
            // and createProfileMessage.
            return WriteImpl(logLevel, session, message, skipStackFrames + 1, traceContext);
        }

        private bool WriteImpl(LogLevel logLevel, ISession session, LazyTraceMsg message, int skipStackFrames, string traceContext)
        {
            // createProfileMessage adds its own frame on top of this, so the count passed down
            // covers every layer back to the caller.
            var profileMessage = createProfileMessage(logLevel, session, message, traceContext, skipStackFrames + 1);
            _profileWriter.Write(profileMessage);
            return true;
        }

        /// <summary>
        /// Logs an exception at level.
        /// </summary>
        /// <param name="ex">Exception to log.</param>
        /// <param name="skipStackFrames">Number of stack frames to skip when tracing in order to get an accurate source of the trace message.
        /// This is useful in cases where one method is used to wrap another.</param>
        /// <param name="traceContext">The current trace context.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Write(Exception ex, int skipStackFrames = 0, string traceContext = "")
        {
            Write(null, ex, skipStackFrames + 1, traceContext);
        }

        /// <summary>
        /// Logs an exception at level.
        /// </summary>
        /// <param name="session">Session tracing this message.</param>
        /// <param name="ex">Exception to log.</param>
        /// <param name="skipStackFrames">Number of stack frames to skip when tracing in order to get an accurate source of the trace message.
        /// This is useful in cases where one method is used to wrap another.</param>
        /// <param name="traceContext">The current trace context.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Write(ISession session, Exception ex, int skipStackFrames = 0, string traceContext = "")
        {
            // The exception always reaches the error viewer, even when the trace level check below
            // suppresses the log entry.
            ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            if (IsTraceLevelEnabled(LogLevel.Error, session))
            {
                // The enabled check is made at Error, and the entry is written at Error as well.
                var profileMessage = createProfileMessage(LogLevel.Error, session, new LazyTraceMsg(ex.ToString()), traceContext, skipStackFrames + 1);
                _profileWriter.Write(profileMessage);
            }
        }

        /// <summary>
        /// Determines if the specified trace level is needed in the service.
        /// </summary>
        /// <param name="logLevel">The log level of the implementing trace service.</param>
        /// <param name="session">Session for which to get the trace level.
        /// We will fall back on our configs if this is not specified.</param>
        /// <returns>Boolean to determine if the trace level needed.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsTraceLevelEnabled(LogLevel logLevel, ISession session)
        {
            if (session != null)
            {
                // A smaller LogLevel value is more verbose, so a level is enabled when it is at or
                // above the threshold: with a threshold of Information, Warning passes and Debug
                // does not. A session's own level replaces the configured one whenever a session
                // is given.
                return session.GetSessionTraceLevel() <= logLevel;
            }

            return GetDefaultTraceLevel() <= logLevel;
        }

        /// <summary>
        /// Get our default global trace level we use if the session passed in doesn't return a valid trace level.
        /// </summary>
        /// <returns>Default log tracing level.</returns>
        public LogLevel GetDefaultTraceLevel()
        {
            // The setting is read and parsed on every call, so a changed config value is picked up
            // without a restart. A missing value fails to parse and falls back below.
            var result = System.Enum.TryParse(ConfigurationManager.AppSettings["reportServiceTraceLevel"], out LogLevel traceLevel);
            // TryParse also accepts numeric strings that name no member, so IsDefined rejects
            // those as well.
            if (!result || !Enum.IsDefined(typeof(LogLevel), traceLevel))
            {
                // if not a valid log level then set a default level
                traceLevel = LogLevel.Information;
            }

            return traceLevel;
        }

        private static MessageObject createProfileMessage(LogLevel level, ISession session, LazyTraceMsg message, string traceContext, int skipStackFrames)
        {
            var lineNumber = 0;
            var fileName = "N/A";
            var methodName = "N/A";
            // The +1 skips this method itself; callers have already added one per wrapper, so the
            // frame landed on is the code that called the public Write or BeginTraceContext.
            // Adding or removing a wrapper layer without adjusting the count shifts the reported
            // file, line and method.
            var frame = new StackFrame(skipStackFrames + 1, true);
            if (frame != null)
            {
                lineNumber = frame.GetFileLineNumber();
                var method = frame.GetMethod();
                if (method != null)
                {
                    methodName = method.Name;
                }
                var frameFileName = frame.GetFileName();
                if (!string.IsNullOrEmpty(frameFileName))
                {
                    fileName = new FileInfo(frameFileName).Name;
                }
            }

            // The User entry dereferences session.User whenever a session is given, so such a
            // session must have a User.
            var profileMessage = new MessageObject(level, "report.services", message.ToString())
            {
                ["User"] = session?.User.Name,
                ["Machine"] = Environment.MachineName,
                ["File"] = fileName,
                ["Line"] = lineNumber.ToString(),
                ["Context"] = traceContext,
                ["Object"] = methodName,
            };

            if (session != null)
            {
                profileMessage.SessionId = session.ID;
                // Session-only fields are added only when a session exists; without one, the entry
                // has no SessionId or data source.
                profileMessage["ReportingDataSource"] = session.GetReportingDataSource();
            }
            return profileMessage;
        }

        private class ProfileWriterEx : ContextWriterBase
        {
            /// <summary>
            /// This counts the depth of nested Begin calls per writer instance; a single writer is
            /// shared by every call on one TraceService.
            /// </summary>
            private int _localSequence;
            /// <summary>
            /// Static, so the global sequence is shared by all writers and all threads, and gives
            /// every written entry a distinct, increasing number.
            /// </summary>
            private static long SEQUENCE_NUM;

            public ProfileWriterEx(string messageType) : base(messageType, LogLevel.Information)
            {
            }

            public bool Begin(IMessage message)
            {
                try
                {
                    // Each Begin, End and Write takes a new global number, so entries can be put
                    // in order across threads.
                    var sequence = Interlocked.Increment(ref SEQUENCE_NUM);  // Sequence number for this message
                    _localSequence = Interlocked.Increment(ref _localSequence); // Increment local sequence no and display it in context

                    // A Begin entry is always written with LocalSequence 0, whatever the current
                    // depth is.
                    WriteStart(new ContextWrapper(message)
                    {
                        LocalSequence = 0,
                        Sequence = sequence
                    }, LogLevel.None);
                    return true;
                }
                catch (Exception e)
                {
                    Meldanix.Logging.ErrorViewerWriter.Write(e, null, LogLevel.Error);
                    return false;
                }
            }

            /// <summary>
            /// End writes the depth after it has been decremented, so after one Begin it reports 0
            /// again.
            /// </summary>
            public bool End(IMessage message)
            {
                try
                {
                    var sequence = Interlocked.Increment(ref SEQUENCE_NUM); // Sequence number for this message
                    _localSequence = Interlocked.Decrement(ref _localSequence); ; // Set the local sequence no to original value
                    WriteEnd(new ContextWrapper(message)
                    {
                        LocalSequence = _localSequence,
                        Sequence = sequence
                    }, LogLevel.None);
                    return true;
                }
                catch (Exception e)
                {
                    Meldanix.Logging.ErrorViewerWriter.Write(e, null, LogLevel.Error);
                    return false;
                }
            }

            /// <summary>
            /// A single message is written as a pushed context that is ended at once, tagged with
            /// the current nesting depth.
            /// </summary>
            public bool Write(IMessage message)
            {
                try
                {
                    var sequence = Interlocked.Increment(ref SEQUENCE_NUM);  // Sequence number for this message
                    var errContext = new ContextWrapper(message)
                    {
                        LocalSequence = _localSequence,
                        Sequence = sequence
                    };

                    // The context is pushed before it is ended, so the end has a matching start.
                    Push(errContext, LogLevel.None);
                    WriteEnd(errContext, LogLevel.None);
                    return true;
                }
                catch (Exception e)
                {
                    Meldanix.Logging.ErrorViewerWriter.Write(e, null, LogLevel.Error);
                    return false;
                }
            }
        }

        private class TraceContext : IDisposable
        {
            private ProfileWriterEx _writer;
            private MessageObject _message;
            private string _traceContext;
            private Stopwatch _stopWatch;

            public TraceContext(string traceContext, ProfileWriterEx writer, MessageObject message)
            {
                // A null message skips the BEGIN entry; Dispose then writes no END entry either.
                if (message != null)
                {
                    message.Message = string.Format("[BEGIN] {0}", traceContext);
                    message["Context"] = traceContext;
                    writer.Begin(message);
                }

                _traceContext = traceContext;
                _writer = writer;
                _message = message;
                // Timing starts after the BEGIN entry is written, so TimeSpan does not include the
                // time spent writing it.
                _stopWatch = Stopwatch.StartNew();
            }

            ~TraceContext()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
            }

#pragma warning disable CA1063 // Implement IDisposable Correctly
#pragma warning disable S2936 // Generic type parameters should be disposable when possible
            /// <summary>
            /// Only an explicit Dispose writes the END entry with its elapsed time; the finalizer
            /// path writes nothing. Clearing _writer makes a repeated Dispose do nothing.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (_writer != null)
                {
                    if (disposing && _message != null)
                    {
                        _message.Message = string.Format("[END] {0}", _traceContext);
                        _message["Context"] = _traceContext;
                        _message["TimeSpan"] = _stopWatch.Elapsed;
                        _writer.End(_message);
                    }
                    _writer = null;
                    _message = null;
                }
            }
#pragma warning restore S2936 // Generic type parameters should be disposable when possible
#pragma warning restore CA1063 // Implement IDisposable Correctly
        }
    }
}
