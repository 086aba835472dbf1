/*
 * Writes text to Serilog's SelfLog as a format argument, so braces in it are not read as
 * placeholders.
 */
using Serilog.Debugging;

namespace Meldanix.Logging.Core
{
  internal static class SelfLogUtility
  {
		internal static void Write(string str)
		{
			SelfLog.WriteLine("{0}", (object)str, (object)null, (object)null);
		}
	}
}
