/*
 * Picks a log level: an explicit input wins, and LogLevel.None falls back to the parent level.
 */
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.ReportServices
{
	public static class LevelUtility
	{
		public static LogLevel LevelCheck(LogLevel input, LogLevel parent)
		{
			if (input != LogLevel.None)
			{
				return input;
			}

			return parent;
		}
	}
}
