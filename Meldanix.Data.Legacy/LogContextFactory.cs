using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System;

namespace Meldanix.Data.Legacy
{
	/// <summary>
	/// Singleton implementation of Meldanix.Data.Legacy.ILogContextFactory
	/// </summary>
	internal class LogContextFactory : ILogContextFactory
	{
		/// <summary>
		/// Singleton instance of Meldanix.Data.Legacy.LogContextFactory
		/// </summary>
		internal static ILogContextFactory Instance { get; set; } = new LogContextFactory();

		/// <summary>
		/// Empty constructor for Meldanix.Data.Legacy.LogContextFactory
		/// </summary>
		private LogContextFactory() { }

		/// <summary>
		/// Method used to get new returned LogContext disposable object
		/// </summary>
		public IDisposable Create(String logSql)
		{
			return new LogContext(logSql);
		}

		/// <summary>
		/// Whether or not the passed in LogLevel respects this Legacy Module's logger's minimum LogLevel
		/// </summary>
		public bool ShouldLog(LogLevel logLevel)
		{
			// A level passes when it is at or above the logger's minimum level. With the minimum
			// at Information, Warning passes and Debug does not.
			return Logger.MinimumLevel <= logLevel;
		}
	}
}
