/*
 * Forwards a string to Serilog's SelfLog diagnostics as a format argument, so braces inside it are
 * not parsed.
 */
using Serilog.Debugging;

namespace Meldanix.Logging.Core
{
    internal static class SelfLogUtility
    {
        internal static void Write(string str)
        {
            SelfLog.WriteLine("{0}", str);
        }
    }
}
