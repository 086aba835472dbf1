/*
 * Timer handler that writes the timer's name to the console and logs an error-level entry each
 * time it runs.
 */
using System;
using Meldanix.Logging;

namespace Meldanix.Core.Timers
{
    internal class ScriptTimerHandler : TimerHandlerBase
    {
        enum ScriptSource
        {
            Inline,
            DatabaseSourced,
            FileSourced,
            OnbaseSourced
        };

        const int	lFlag_NeedSession=1;

        public ScriptTimerHandler()
        {
        }

        /// <summary>
        /// Returns an empty string for every timer ID.
        /// </summary>
        public override string ActionDescription(long timerID)
        {
            return "";
        }

        public override void DoWork(TimerExecutionContext ctx)
        {
            TimerInfo	info = ctx.TimerInfo;

            Console.WriteLine(info.Name + ": running script");

            ErrorViewerWriter.Write(-1, "Not implemented", Microsoft.Extensions.Logging.LogLevel.Error);
        }
    }
}
