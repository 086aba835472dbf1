using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System;
using System.ServiceProcess;
using Meldanix.Logging;
using System.Threading;

namespace Meldanix.Common.Diagnostics
{
    /// <summary>
    /// Static utility class for tracing.
    /// </summary>
    /// <remarks>
    /// Using Meldanix.Logging!
    /// </remarks>
    [SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveDefaultConstructors", Justification = "This is an intentional API design")]
    public class TraceHelper
    {
        private static readonly TraceSwitch _traceSwitch = new TraceSwitch("meldanixTracing",
                "Controls tracing through Meldanix.Logging (used by Meldanix.Core based modules).");

        /// <summary>
        /// Simple version, just sets up verbose trace (log 'trace' things) and logs two strings.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The <see cref="DateTime"/> that was logged.</returns>
        public static DateTime WriteLine(string text)
        {
            // DateTime.MinValue marks "no start time". No elapsed time is appended, and one extra
            // stack frame is skipped to pass over this overload.
            return WriteLine(text, DateTime.MinValue);
        }

        /// <summary>
        /// Second version, has a start time for time in log
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="start">The start.</param>
        /// <returns>The <see cref="DateTime"/> that was logged.</returns>
        public static DateTime WriteLine(string text, DateTime start)
        {
            // The timestamp is taken and returned even when verbose tracing is off, so it can be
            // passed back as the next start.
            DateTime end = DateTime.Now;
            if (_traceSwitch.TraceVerbose)
            {
                var st = new StackTrace(false);
                int i = 0;
                if (start == DateTime.MinValue)
                {
                    i = 1;
                }

                // The thread id is written in hex and in decimal; for example, 26 gives "1a 26".
                string write = $"ID {Thread.CurrentThread.ManagedThreadId:x} {Thread.CurrentThread.ManagedThreadId} : {end.ToString()} - {st.GetFrame(1 + i).GetMethod().Name}(): {text}";
                if (start != DateTime.MinValue)
                {
                    // Elapsed time is truncated to whole milliseconds, so 12.9 ms logs as 12ms.
                    write += " in " + (long)end.Subtract(start).TotalMilliseconds + "ms";
                }

                Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "trace", write);
            }
            return end;
        }
    }
}
