/*
 * Wraps an optional ILogger behind a process-wide instance. Every helper funnels into Log, which
 * sends nothing when no ILogger is attached.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System;

namespace Meldanix.Integrations.LOBBroker
{

	public class LOBBrokerLogger
	{
		private static LOBBrokerLogger _instance = null;

		/// <summary>
		/// A null logger clears the instance. A non-null one is stored only when there is no
		/// instance or the current one has no ILogger, so the first real logger wins and later
		/// calls with another logger are ignored.
		/// </summary>
		public static void SetILoggerInstance(ILogger logger)
		{
			if (logger == null)
			{
				_instance = null;
				return;
			}

			if (_instance == null || _instance.ILogger == null)
			{
				_instance = new LOBBrokerLogger(logger);
			}
		}

		internal ILogger ILogger { get; }

		/// <summary>
		/// Creates a logger with no ILogger on first read; it discards all messages until
		/// SetILoggerInstance replaces it.
		/// </summary>
		public static LOBBrokerLogger Instance 
		{ 
			get {
				if (_instance == null)
				{
					_instance = new LOBBrokerLogger(null);
				}
				return _instance;
			}
		}

		public LOBBrokerLogger(ILogger logger)
		{
			ILogger = logger;
		}

		/// <summary>
		/// Sends a property dictionary as the state with a formatter that returns the message. Sinks
		/// therefore receive structured fields, and the formatted message text is the message.
		/// </summary>
		internal virtual void Log(
			LogLevel level, 
			EventId eventId,
			Exception ex, 
			string message,
			string dataSource = "", 
			string context = "")
		{
			if (ILogger != null)
			{
				Dictionary<string, object> properties = new Dictionary<string, object>();
				properties["Profile"] = "LOBBroker";
				properties["Message"] = message;
				properties["DataSource"] = dataSource;
				properties["Context"] = context;
				// The state is the property dictionary, and the formatter ignores it and returns
				// message unchanged.
				ILogger.Log(level, eventId, properties, ex, (state, error) => message);
			}
		}

		public virtual void LogInformation(string message)
		{
			Log(LogLevel.Information, 0, null, message, "", "");
		}

		public virtual void LogDebug(string message)
		{
			Log(LogLevel.Debug, 0, null, message, "", "");
		}

		public virtual void LogTrace(string message)
		{
			Log(LogLevel.Trace, 0, null, message, "", "");
		}

		public virtual void LogTrace(string message, string dataSource, string context)
		{
			Log(LogLevel.Trace, 0, null, message, dataSource, context);
		}

		public virtual void LogWarning(string message)
		{
			Log(LogLevel.Warning, 0, null, message, "", "");
		}

		public virtual void LogError(string message)
		{
			Log(LogLevel.Error, 0, null, message, "", "");
		}

		public virtual void LogError(string message, Exception ex)
		{
			Log(LogLevel.Error, 0, ex, message, "", "");
		}
	}
}
