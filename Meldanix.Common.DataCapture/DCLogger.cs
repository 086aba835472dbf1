/*
 * Wraps a contextual trace log writer so data capture code writes diagnostics at Debug level and
 * errors at Error level; a message given with an exception is written as the message, a newline,
 * then the exception.
 */
using System;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// Writes data capture diagnostic messages to the diagnostics log.
    /// </summary>
    public sealed class DCLogger
    {
        private readonly ContextualTraceLogWriter _writer;

        /// <summary>
        /// Internal, so loggers are created only inside this assembly, around the writer they wrap.
        /// </summary>
        internal DCLogger(ContextualTraceLogWriter writer)
        {
            _writer = writer;
        }

        public void Diagnostics(string message)
        {
            _writer.Write(LogLevel.Debug, "{0}", message);
        }

        public void Diagnostics(string message, Exception exception)
        {
            _writer.Write(LogLevel.Debug, "{0}{1}{2}", message, Environment.NewLine, exception);
        }

        public void Error(Exception exception)
        {
            _writer.Write(LogLevel.Error, "{0}", exception);
        }

        public void Error(string message, Exception exception)
        {
            _writer.Write(LogLevel.Error, "{0}{1}{2}", message, Environment.NewLine, exception);
        }
    }
}
