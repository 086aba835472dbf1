namespace Meldanix.ReportingDashboards.Services
{
    using System;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Service for tracing and logging.
    /// </summary>
    public interface ITraceService
    {
        /// <summary>
        /// Starts a new trace context which is attached to all logs until it is disposed.
        /// Use this anonymously typed with "using" like so: using(TraceService.Instance.BeginTraceContext(...)) { }
        /// </summary>
        /// <param name="traceContext">The context.</param>
        /// <param name="logLevel">The log level.</param>
        /// <param name="skipStackFrames">The number of stack frames to skip when logging (for example, if calling through a path which should be consolidated to appear as the same line number).</param>
        /// <param name="overrideTraceLevel">if set to <c>true</c> the session's trace level is overridden, and the tracing level using the trace level passed in 'level'.</param>
        /// <returns>A disposable which should be wrapped around a using statement.</returns>
        IDisposable BeginTraceContext(string traceContext, LogLevel logLevel, int skipStackFrames=0, bool overrideTraceLevel = false);

        /// <summary>
        /// Starts a new trace context which is attached to all logs until it is disposed.
        /// Use this anonymously typed with "using" like so: using(TraceService.Instance.BeginTraceContext(...)) { }
        /// </summary>
        /// <param name="traceContext">The context.</param>
        /// <param name="logLevel">The log level.</param>
        /// <param name="session">The current session.</param>
        /// <param name="skipStackFrames">The number of stack frames to skip when logging (for example, if calling through a path which should be consolidated to appear as the same line number).</param>
        /// <param name="overrideTraceLevel">if set to <c>true</c> the session's trace level is overridden, and the tracing level using the trace level passed in 'level'.</param>
        /// <returns>A disposable which should be wrapped around a using statement.</returns>
        IDisposable BeginTraceContext(string traceContext, LogLevel logLevel, ISession session, int skipStackFrames=0, bool overrideTraceLevel = false);

        /// <summary>
        /// Writes the specified log.
        /// </summary>
        /// <param name="logLevel">The log level.</param>
        /// <param name="traceContext">The trace context.</param>
        /// <param name="overrideTraceLevel">if set to <c>true</c> the session's trace level is overridden, and the tracing level using the trace level passed in 'level'.</param>
        /// <returns><c>True if the write succeeded, otherwise false.</c></returns>
        bool Write(LogLevel logLevel, string traceContext = "", bool overrideTraceLevel = false);

        /// <summary>
        /// Writes the specified log.
        /// </summary>
        /// <param name="logLevel">The log level.</param>
        /// <param name="session">Current session to determine trace level.</param>
        /// <param name="traceContext">The trace context.</param>
        /// <param name="overrideTraceLevel">if set to <c>true</c> the session's trace level is overridden, and the tracing level using the trace level passed in 'level'.</param>
        /// <returns><c>True if the write succeeded, otherwise false.</c></returns>
        bool Write(LogLevel logLevel, ISession session, string traceContext = "", bool overrideTraceLevel = false);

        /// <summary>
        /// Writes the specified log.
        /// </summary>
        /// <param name="logLevel">The log level.</param>
        /// <param name="message">The message.</param>
        /// <param name="skipStackFrames">The number of stack frames to skip when logging (for example, if calling through a path which should be consolidated to appear as the same line number).</param>
        /// <param name="traceContext">The trace context.</param>
        /// <param name="overrideTraceLevel">if set to <c>true</c> the session's trace level is overridden, and the tracing level using the trace level passed in 'level'.</param>
        /// <returns><c>True if the write succeeded, otherwise false.</c></returns>
        bool Write(LogLevel logLevel, LazyTraceMsg message, int skipStackFrames=0, string traceContext = "", bool overrideTraceLevel = false);

        /// <summary>
        /// Writes the specified log.
        /// </summary>
        /// <param name="logLevel">The log level.</param>
        /// <param name="session">Current session to determine trace level.</param>
        /// <param name="message">The message.</param>
        /// <param name="skipStackFrames">The number of stack frames to skip when logging (for example, if calling through a path which should be consolidated to appear as the same line number).</param>
        /// <param name="traceContext">The trace context.</param>
        /// <param name="overrideTraceLevel">if set to <c>true</c> the session's trace level is overridden, and the tracing level using the trace level passed in 'level'.</param>
        /// <returns><c>True if the write succeeded, otherwise false.</c></returns>
        bool Write(LogLevel logLevel, ISession session, LazyTraceMsg message, int skipStackFrames = 0, string traceContext = "", bool overrideTraceLevel = false);

        /// <summary>
        /// Writes the specified log.
        /// </summary>
        /// <param name="ex">Exception that caused the log.</param>
        /// <param name="skipStackFrames">The number of stack frames to skip when logging (for example, if calling through a path which should be consolidated to appear as the same line number).</param>
        /// <param name="traceContext">The trace context.</param>
        void Write(Exception ex, int skipStackFrames=0, string traceContext = "");

        /// <summary>
        /// Writes the specified log.
        /// </summary>
        /// <param name="session">Current session to determine trace level.</param>
        /// <param name="ex">Exception that caused the log.</param>
        /// <param name="skipStackFrames">The number of stack frames to skip when logging (for example, if calling through a path which should be consolidated to appear as the same line number).</param>
        /// <param name="traceContext">The trace context.</param>
        void Write(ISession session, Exception ex, int skipStackFrames = 0, string traceContext = "");

        /// <summary>
        /// Determines whether this instance is trace level enabled the specified log level.
        /// </summary>
        /// <param name="logLevel">Log level to check if enabled.</param>
        /// <param name="session">Current session to determine trace level.</param>
        /// <returns>True if the trace level is enabled; otherwise false.</returns>
        bool IsTraceLevelEnabled(LogLevel logLevel, ISession session);

        /// <summary>
        /// Gets default trace level.
        /// </summary>
        /// <returns>
        /// LogLevel.
        /// </returns>
        LogLevel GetDefaultTraceLevel();
    }
}
