using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Meldanix.Logging
{
	/// <summary>
	/// This class provides methods for writing logging messages to an underlying diagnostic logger.
	/// Instances of this class post messages directly to the server; they are not buffered in memory
	/// in any way by the interface.
	/// </summary>
	public static class DiagnosticsLogger
	{
		/// <summary>
		/// Gets the current logging level.
		/// </summary>
		public static LoggingLevel GetLoggingLevel()
		{
			// Verbose maps to Info, so the logger has no level finer than Info.
			switch (LoggingLevelSwitch.Level)
			{
				case TraceLevel.Error:
					return LoggingLevel.Error;
				case TraceLevel.Info:
					return LoggingLevel.Info;
				case TraceLevel.Off:
					return LoggingLevel.Off;
				case TraceLevel.Verbose:
					return LoggingLevel.Info;
				case TraceLevel.Warning:
					return LoggingLevel.Warning;
			}
			// A level that matches no case above is treated as Error.
			return LoggingLevel.Error;
		}

		/// <summary> 
		/// Hooks up an IDiagnosticLogger that will be called every time it receives a message.
		/// Multiple IDiagnosticsLoggers are supported, any one causes the logger to log.
		/// </summary>
		public static void AttachLogger(IDiagnosticsLogger logger)
		{
			// only allow one logger of a given type per "attach" order
			foreach (IDiagnosticsLogger current in _loggers)
			{
				// Loggers are de-duplicated by exact runtime type. A second instance of an
				// attached type is ignored, and no error is reported.
				if (current.GetType() == logger.GetType())
					return;
			}

			_loggers.Add(logger);
		}

		/// <summary>
		/// Given a specific logger's type, detach it from the multiply hooked loggers that can be subscribed.
		/// </summary>
		/// <param name="loggerType"> Type object representing the type of the logger. </param>
		public static void DetachLogger(Type loggerType)
		{
			// remove every logger of the given type
			for (int i = _loggers.Count - 1; i >= 0; i--)
			{
				// Only an exact type match is removed, so subclasses stay attached. Walking
				// backwards keeps RemoveAt from skipping entries.
				if (_loggers[i].GetType() == loggerType)
				{
					_loggers.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Writes the provided Exception to each of the referenced Loggers. This function is synchronously
		/// and will return only after all referenced loggers have an opportunity to process the message.
		/// </summary>
		/// <param name="ex"> Exception to log. </param>
		/// <param name="errorID"> A unique string identifier for this error. If specified, 
		/// and the calling user has Administration privileges, a link to the Error Lookup 
		/// page will be added to the message in the log.</param>
		public static void WriteError(Exception ex, string errorID = null)
		{
			if (GetLoggingLevel() >= LoggingLevel.Error)
			{
				// An exception that was never thrown has no stack trace. It is sent as
				// ex.ToString() through the message path, and errorID is dropped.
				if (ex.StackTrace != null)
				{
					foreach (IDiagnosticsLogger current in _loggers)
					{
						current.WriteError(ex, errorID);
					}
				}
				else
				{
					WriteErrorMessageQualified(ex.ToString(), String.Empty, String.Empty, String.Empty);
				}
			}
		}

		/// <summary>
		/// Writes the provided message to each of the referenced Loggers. This function is synchronously
		/// and will return only after all referenced loggers have an opportunity to process the message.
		/// The form passes no information about the module, class, or method of origin of the intended error. 
		/// </summary>
		/// <param name="message"></param>
		public static void WriteErrorMessage(string message)
		{
			WriteErrorMessageQualified(message, String.Empty, String.Empty, String.Empty);
		}


		/// <summary>
		/// Writes the provided message to each of the referenced Loggers. 
		/// The input message uses string formatting syntax and the parameters argument apply to it.
		/// This function is synchronously and will return 
		/// only after all referenced loggers have an opportunity to process the message.
		/// The form passes no information about the module, class, or method 
		/// of origin of the intended error. (In the case that more than one parameter is needed, 
		/// set up the message appropriately.)
		/// </summary>
		/// <param name="messageFormat">The format of the message</param>
		/// <param name="args">The arguments applied to the message</param>
		public static void WriteErrorMessage(string messageFormat, params object[] args)
		{
			WriteErrorMessageQualified(ApplyFormatting(messageFormat, args), String.Empty, String.Empty, String.Empty);
		}


		/// <summary>
		/// Writes the provided message to each of the referenced Loggers. This function is synchronously
		/// and will return only after all referenced loggers have an opportunity to process the message. 
		/// </summary>
		/// <param name="errorMessage"> Message to log. </param>
		/// <param name="module"> Module of origin of the error. </param>
		/// <param name="class"> Class of origin of the error. </param>
		/// <param name="method"> Method of origin of the error. </param>
		public static void WriteErrorMessageQualified(string errorMessage, string module, string @class, string method)
		{
			if (GetLoggingLevel() >= LoggingLevel.Error)
			{
				foreach (IDiagnosticsLogger current in _loggers)
				{
					current.WriteErrorMessage(errorMessage, module, @class, method);
				}
			}
		}

		/// <summary>
		/// Writes the provided message to each of the referenced Loggers. This function is buffered
		/// and does not guarantee to write its log entries before returning. Use this method when
		/// logging large amounts of programmatically generated information (i.e. when building
		/// a program generated SQL statement).
		/// </summary>
		/// <param name="message"> Message to log. </param>
		public static void WriteTraceMessage(string message)
		{
			// Trace messages skip the logging-level check and always reach every attached logger.
			foreach (IDiagnosticsLogger current in _loggers)
			{
				current.WriteTraceMessage(message);
			}
		}

		/// <summary>
		/// Writes the provided message to each of the referenced Loggers. The message uses string 
		/// formatting syntax and the input parameters are applied to it. This function is buffered
		/// and does not guarantee to write its log entries before returning. Use this method when
		/// logging large amounts of programmatically generated information (i.e. when building
		/// a program generated SQL statement).
		/// </summary>
		/// <param name="traceMessage">The trace message to be written,it may be in string format</param>
		/// <param name="parameters">The parameters that will be applied to the string format message</param>
		public static void WriteTraceMessage(string traceMessage, params object[] parameters)
		{
			WriteTraceMessage(ApplyFormatting(traceMessage, parameters));
		}


		/// <summary>
		/// Writes the provided warning message to each of the referenced Loggers. This function is buffered
		/// and does not guarantee to write its log entries before returning. 
		/// </summary>
		/// <param name="warningMessage">The warning message to be written</param>
		public static void WriteWarning(string warningMessage)
		{
			if (GetLoggingLevel() >= LoggingLevel.Warning)
			{
				foreach (IDiagnosticsLogger current in _loggers)
				{
					current.WriteWarning(warningMessage);
				}
			}
		}

		/// <summary>
		/// Writes the provided warning message to each of the referenced Loggers. The message uses string 
		/// formatting syntax and the input parameters are applied to it. This function is buffered
		/// and does not guarantee to write its log entries before returning. 
		/// </summary>
		/// <param name="warningMessage">The warning message to be written,it may be in string format</param>
		/// <param name="parameters">The parameters that will be applied to the string format message</param>
		public static void WriteWarning(string warningMessage, params object[] parameters)
		{
			WriteWarning(ApplyFormatting(warningMessage, parameters));
		}

		/// <summary>
		/// This function retrieves the ip address string of the caller.
		/// </summary>
		public static string GetCallerIPAddress()
		{
			// use a default value of localhost
			string strCallerAddress = "localhost";

			foreach (IDiagnosticsLogger current in _loggers)
			{
				// The first attached IServerDiagnosticsLogger supplies the address. With none
				// attached, "localhost" is returned.
				if (current is IServerDiagnosticsLogger)
				{
					// only one server logger has access to this info
					strCallerAddress = ((IServerDiagnosticsLogger)current).GetCallerIPAddress();
					break;
				}
			}

			return strCallerAddress;
		}

		/// <summary>
		/// The switch is read from the "LoggingLevel" entry of the system.diagnostics switches in
		/// the config file. When it is not configured, TraceSwitch reports Off.
		/// </summary>
		public static TraceSwitch LoggingLevelSwitch = new TraceSwitch("LoggingLevel", "Client-side diagnostics logging level.");

		private static List<IDiagnosticsLogger> _loggers = new List<IDiagnosticsLogger>();

		private static string ApplyFormatting(string message, params object[] parameters)
		{
			try
			{
				// A null message makes string.Format throw ArgumentNullException, which is not
				// caught here.
				return string.Format(message, parameters);
			}
			catch (FormatException ex)
			{
				// A malformed format string is logged as an error and the raw message is used
				// instead. WriteError does not format, so this cannot recurse.
				WriteError(ex);
				return message;
			}
		}
	}
}
