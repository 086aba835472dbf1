using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;

namespace Meldanix.Common.Core.Diagnostics
{
    /// <summary>
    /// Writes trace lines: a message at a log level, and the entry to and exit from a method.
    /// Each line goes to System.Diagnostics.Trace, prefixed with its level.
    /// </summary>
    public static class TraceWrapper
    {
        public static void Write(LogLevel level, string message)
        {
            Trace.WriteLine(message, level.ToString());
        }

        /// <summary>
        /// Traces the entry to the calling method.
        /// </summary>
        public static void WriteEnter([CallerMemberName] string memberName = "")
        {
            Write(LogLevel.Trace, "Enter " + memberName);
        }

        /// <summary>
        /// Traces the exit from the calling method.
        /// </summary>
        public static void WriteExit([CallerMemberName] string memberName = "")
        {
            Write(LogLevel.Trace, "Exit " + memberName);
        }
    }
}
