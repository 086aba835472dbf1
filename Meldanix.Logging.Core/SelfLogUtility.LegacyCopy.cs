/*
 * Forwards a diagnostic string to Serilog's self-log, passing it as the argument to a fixed "{0}"
 * template so braces inside the text are never read as placeholders.
 */
namespace Meldanix.Logging.Core
{
    internal static class SelfLogUtility
    {
        internal static void Write(string str)
        {
            Serilog.Debugging.SelfLog.WriteLine("{0}", str);
        }
    }
}
