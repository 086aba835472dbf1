using Serilog.Debugging;

namespace Meldanix.Logging.Core
{
    internal static class SelfLogUtility
    {
        /// <summary>
        /// Logs messages for debugging our SelfLog log implementation
        /// </summary>
        /// <param name="str"></param>
        internal static void Write(string str)
        {
            SelfLog.WriteLine("{0}", str);
        }
    }
}
