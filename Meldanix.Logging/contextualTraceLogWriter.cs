using System;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;


namespace Meldanix.Logging
{
    /// <summary>
    /// TraceLog writer with the ability to set an (optional) context and (optional) tag by the user
    /// </summary>
    public sealed class ContextualTraceLogWriter
    {
        /// <summary>
        /// This constant is not read in this class.
        /// </summary>
        private const int SINGLE_FRAME = 1;
        
        private readonly string _category;
        private readonly string _context = string.Empty;        
        private string _tag = string.Empty;
        private readonly bool _echoToErrorTab = false;
        private LogLevel _level;

        /// <summary>
        /// Swaps the writer's tag on construction and restores the saved tag on Dispose. Nested
        /// uses must be disposed in reverse order, or an outer tag is restored too early.
        /// </summary>
        private class TagChanger : IDisposable
        {
            private readonly ContextualTraceLogWriter _logger;
            private readonly string _originalTag;
            public TagChanger(ContextualTraceLogWriter logger, string originalTag, string newTag)
            {
                _logger = logger ?? throw new ArgumentNullException(nameof(logger));
                _originalTag = originalTag;
                
                // This writes shared instance state with no locking, so the tag is visible to
                // every thread using this writer while the change is active.
                _logger._tag = newTag;
            }

            public void Dispose()
            {
                _logger._tag = _originalTag;
            }
        }

        /// <summary>
        /// Initializes an instance of ContextualTraceLogWriter for writing trace messages.
        /// </summary>
        /// <param name="category">The functional area, for example "Automation Services" or "Remote Synchronization"</param>
        /// <param name="context">The entry point of the task, for example "Synchronization of Unity Forms from a Laserfiche Source"</param>
        /// <param name="tag">The specific subtask, for example "ConvertLfDocumentsToOnBase" or "MoveDocumentsToRepository"</param>
        /// <param name="echoToErrorTab">Echo trace messages to Error Viewer.  Warning, this will flood the Error Viewer and cause it to respond slowly.</param>
        public ContextualTraceLogWriter(string category, string context = "", string tag = "", bool echoToErrorTab = false, LogLevel level = LogLevel.Trace)
        {
            this._category = category;
            this._context = context;
            this._tag = tag;
            this._echoToErrorTab = echoToErrorTab;
            this._level = level;
        }

        /// <summary>
        /// Initializes an instance of ContextualTraceLogWriter for writing trace messages by reusing category and context from an initial ContextualTraceLogWriter.
        /// </summary>
        /// <param name="writer">The initial ContextualTraceLogWriter.</param>
        /// <param name="tag">The specific subtask, for example "ConvertLfDocumentsToOnBase" or "MoveDocumentsToRepository"</param>
        public ContextualTraceLogWriter(ContextualTraceLogWriter writer, string tag, LogLevel level = LogLevel.Trace)
        {
            this._category = writer._category;
            this._context = writer._context;
            this._echoToErrorTab = writer._echoToErrorTab;
            this._tag = tag;
            this._level = level;
        }

        /// <summary>
        /// One-line method that writes a formattable trace message with parameters.
        /// </summary>
        /// <param name="message">The trace message that may contain formattable parameters.</param>
        public void WriteFormattable(FormattableString message, LogLevel level = LogLevel.None)
        {
            // LogLevel.None means "use the writer's default level" throughout this class.
            var actualLevel = level == LogLevel.None ? _level : level;
            WriteMessage(actualLevel, message.Format, message.GetArguments());
        }

        /// <summary>
        /// One-line method that writes the specified message at the trace log level.
        /// </summary>
        /// <param name="message">A message describing the occurrence.</param>
        public void Write(string message, params object[] parameters)
        {
            // Legacy Write is always Trace for compatibility
            WriteMessage(LogLevel.Trace, message, parameters);
        }

        /// <summary>
        /// One-line method that writes the specified message at the specified log level.
        /// </summary>
        /// <param name="level">The log level for the message</param>
        /// <param name="message">A message describing the occurrence.</param>
        public void Write(LogLevel level, string message, params object[] parameters)
        {
            var actualLevel = level == LogLevel.None ? _level : level;
            WriteMessage(actualLevel, message, parameters);
        }
        
        public void WriteDebugFormattable(FormattableString message, LogLevel level = LogLevel.None)
        {
            var actualLevel = level == LogLevel.None ? _level : level;
            WriteMessage(actualLevel, message.Format, message.GetArguments());
        }

        [Obsolete("Please include a LogLevel")]
        public void WriteDebug(string message, params object[] parameters)
        {
            WriteMessage(_level, message, parameters);
        }

        public void WriteDebug(LogLevel level, string message, params object[] parameters)
        {
            WriteMessage(level, message, parameters);
        }

        public void WriteInfoFormattable(FormattableString message, LogLevel level = LogLevel.None)
        {
            var actualLevel = level == LogLevel.None ? _level : level;
            
            WriteMessage(actualLevel, message.Format, message.GetArguments());
        }

        [Obsolete("Please include a LogLevel")]
        public void WriteInfo(string message, params object[] parameters)
        {
            WriteMessage(_level, message, parameters);
        }

        public void WriteInfo(LogLevel level, string message, params object[] parameters)
        {
            WriteMessage(level, message, parameters);
        }

        public void WriteWarningFormattable(FormattableString message, LogLevel level = LogLevel.None)
        {
            var actualLevel = level == LogLevel.None ? _level : level;
            
            WriteMessage(actualLevel, message.Format, message.GetArguments());
        }

        [Obsolete("Please include a LogLevel")]
        public void WriteWarning(string message, params object[] parameters)
        {
            WriteMessage(_level, message, parameters);
        }

        public void WriteWarning(LogLevel level, string message, params object[] parameters)
        {
            WriteMessage(level, message, parameters);
        }

        public void WriteErrorFormattable(FormattableString message, LogLevel level = LogLevel.None)
        {
            var actualLevel = level == LogLevel.None ? _level : level;
            // Legacy Write for errors also writes to the Error Viewer
            WriteMessage(actualLevel, message.ToString());
            // The message is pre-formatted with ToString, so no parameters are passed on. Frames
            // is 0 because ErrorViewerWriter adds one for its own frame.
            EchoToError(actualLevel, message.ToString(), 0);
        }

        [Obsolete("Please include a LogLevel")]
        public void WriteError(string message, params object[] parameters)
        {
            // Legacy Write for errors also writes to the Error Viewer
            WriteMessage(_level, message, parameters);
            // The entry is written at the writer's default level, but the echoed copy is always
            // Error.
            EchoToError(LogLevel.Error, message, 0, parameters);
        }

        public void WriteError(LogLevel level, string message, params object[] parameters)
        {
            // Legacy Write for errors also writes to the Error Viewer
            WriteMessage(level, message, parameters);
            EchoToError(level, message, 0, parameters);
        }

        private void WriteError(LogLevel level, string message, int frames, params object[] parameters)
        {
            // Legacy Write for errors also writes to the Error Viewer
            WriteMessage(level, message, parameters);
            // Adds one frame for this extra wrapper, so the caller lookup does not stop inside it.
            EchoToError(level, message, frames + 1, parameters);
        }

        private void WriteMessage(LogLevel level, string message, params object[] parameters)
        {
            string formattedMessage = LegacyLoggingUtils.GetMessage(message, parameters);
            MessageObject trace = new MessageObject(level, "trace", formattedMessage);

            trace["Category"] = this._category;
            trace["Context"] = this._context;
            trace["Tag"] = this._tag;
            // The Legacy flag is set on every entry from this writer.
            trace["Legacy"] = true;

            Logger.ILogger.LogMessage(trace);
        }

        private void EchoToError(LogLevel level, string message, int frames, params object[] parameters)
        {
            // The echo happens only if the writer was built with echoToErrorTab. Without it, the
            // error methods write to the trace profile only.
            if (_echoToErrorTab)
            {
                ErrorViewerWriter.WriteMessage(level, message, frames, parameters);
            }
        }

        /// <summary>
        /// Changes the tag value of the class until IDisposable.Dispose is called.
        /// </summary>
        /// <param name="methodName">The new tag to use.  If omitted, the method name will be used.</param>
        /// <returns>An object that must be disposed to revert the class back to the original tag value.</returns>
        public IDisposable UseMethodNameForTag([CallerMemberName] string methodName = null)
        {
            // Reached only when null is passed explicitly, since CallerMemberName fills in the
            // name otherwise.
            if (methodName == null)
            {
                throw new ArgumentNullException(nameof(methodName));
            }
            
            // The current tag is captured now, so disposing restores the tag that was active when
            // this call was made.
            return new TagChanger(this, _tag, methodName);
        }
    }
}
