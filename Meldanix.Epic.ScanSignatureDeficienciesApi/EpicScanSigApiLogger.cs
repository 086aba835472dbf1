using System;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
	/// <summary>
	/// Wraps an <see cref="ILogger"/> for the Epic Scan Signature Deficiencies API.
	/// </summary>
	public class EpicScanSigApiLogger
	{
		private const string LOG_PROFILE = "EpicScanSigApi";
		private readonly ILogger _logger;

		/// <summary>
		/// Creates a new instance of the <see cref="EpicScanSigApiLogger"/> class.
		/// </summary>
		/// <param name="logger">The <see cref="ILogger"/> to be used. If null, OnBase's global logger will be used.</param>
		public EpicScanSigApiLogger( ILogger logger = null )
		{
			// Falls back to the global logger, so a null argument never leaves _logger null.
			_logger = logger ?? Logger.ILogger;
		}

		/// <summary>
		/// Writes a log entry. This method is useful in wrapping application code, such as the Deficiency API Toolkit.
		/// </summary>
		/// <param name="level">Entry will be written on this level.</param>
		/// <param name="message">Format string of the log message.</param>
		/// <param name="args">An object array that contains zero or more objects to format.</param>
		public void Log( LogLevel level, string message, params object[] args )
		{
			// Every entry carries the same profile name so this API's output can be filtered
			// together.
			_logger.LogWithProfile( level, LOG_PROFILE, message, args );
		}

		/// <summary>
		/// Writes a critical log entry.
		/// </summary>
		/// <param name="message">Format string of the log message.</param>
		/// <param name="args">An object array that contains zero or more objects to format.</param>
		public void LogCritical( string message, params object[] args )
		{
			Log( LogLevel.Critical, message, args );
		}

		/// <summary>
		/// Writes an error log entry.
		/// </summary>
		/// <param name="message">Format string of the log message.</param>
		/// <param name="args">An object array that contains zero or more objects to format.</param>
		public void LogError( string message, params object[] args )
		{
			Log( LogLevel.Error, message, args );
		}

		/// <summary>
		/// Writes an exception error log entry.
		/// </summary>
		/// <param name="ex">Exception to log.</param>
		/// <param name="message">Log message.</param>
		/// <param name="args">Format parameters for the log message.</param>
		public void LogException( Exception ex, string message = null, params object[] args )
		{
			// Logged at Error level; message may be null when only the exception matters.
			_logger.LogWithProfile( LogLevel.Error, LOG_PROFILE, ex, message, args );
		}

		/// <summary>
		/// Writes a warning log entry.
		/// </summary>
		/// <param name="message">Format string of the log message.</param>
		/// <param name="args">An object array that contains zero or more objects to format.</param>
		public void LogWarning( string message, params object[] args )
		{
			Log( LogLevel.Warning, message, args );
		}

		/// <summary>
		/// Writes an informational log entry.
		/// </summary>
		/// <param name="message">Format string of the log message.</param>
		/// <param name="args">An object array that contains zero or more objects to format.</param>
		public void LogInfo( string message, params object[] args )
		{
			Log( LogLevel.Information, message, args );
		}

		/// <summary>
		/// Writes a debug log entry.
		/// </summary>
		/// <param name="message">Format string of the log message.</param>
		/// <param name="args">An object array that contains zero or more objects to format.</param>
		public void LogDebug( string message, params object[] args )
		{
			Log( LogLevel.Debug, message, args );
		}

		/// <summary>
		/// Writes a trace log entry.
		/// </summary>
		/// <param name="message">Format string of the log message.</param>
		/// <param name="args">An object array that contains zero or more objects to format.</param>
		public void LogTrace( string message, params object[] args )
		{
			Log( LogLevel.Trace, message, args );
		}

		/// <summary>
		/// Writes an enter trace log entry. This log can be used to mark the beginning of method execution for tracing purposes.
		/// </summary>
		/// <param name="method">The method's name.</param>
		public void LogEnter( string method )
		{
			// Named placeholder, so structured loggers record the method name as a property.
			Log( LogLevel.Trace, "Enter {method}", method );
		}

		/// <summary>
		/// Writes an exit trace log entry. This log can be used to mark the end of method execution for tracing purposes.
		/// </summary>
		/// <param name="method">The method's name.</param>
		public void LogExit( string method )
		{
			Log( LogLevel.Trace, "Exit {method}", method );
		}
	}
}
