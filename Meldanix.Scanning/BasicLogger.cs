/*
 * Routes all three logging calls through one abstract line writer, so a subclass only supplies
 * WriteLine. Errors write the optional extra text first, then the full exception text.
 */
using System;

namespace Meldanix.Scanning
{
    public abstract class BasicLogger : ILogger
    {
        protected abstract void WriteLine(string line);

        public void WriteMessage(string message)
        {
            WriteLine(message);
        }

        public void WriteWarning(string warning)
        {
            WriteLine(warning);
        }

        public void WriteError(Exception ex, string extraMessage = "")
        {
            if (!string.IsNullOrWhiteSpace(extraMessage))
            {
                WriteLine(extraMessage);
            }
            WriteLine(ex.ToString());
        }
    }
}
