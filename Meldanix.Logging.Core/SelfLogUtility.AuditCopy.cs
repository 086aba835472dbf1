/*
 * Passes text to Serilog's SelfLog as an argument, so braces in it stay literal.
 */
using Serilog.Debugging;
using Meldanix.Logging.Configuration;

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
