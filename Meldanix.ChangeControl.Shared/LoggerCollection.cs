using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Logging.Legacy;
using System;
using System.Collections.Generic;

namespace Meldanix.ChangeControl.Shared
{
	/// <summary>
	/// A collection class for IMigrationLogger instances.
	/// </summary>
	public class LoggerCollection : List<IMigrationLogger>, IMigrationLogger
	{
		/// <summary>
		/// Constructs an instance of <see cref="LoggerCollection"/>
		/// </summary>
		/// <param name="collection">The collection of <see cref="IMigrationLogger"/> instance to log to.</param>
		public LoggerCollection(IEnumerable<IMigrationLogger> collection) : base(collection) { }

		/// <summary>
		/// Constructs an instance of <see cref="LoggerCollection"/>
		/// </summary>
		public LoggerCollection() { }

		/// <summary>
		/// Logs an exception using the specified source and severity.
		/// </summary>
		/// <param name="e">The exception to log.</param>
		/// <param name="severity">The severity of the event.</param>
		/// <returns>Always returns false as we do not need to guarantee logging.</returns>
		public bool LogEvent(Exception e, Common.Core.ChangeControl.EventSeverity severity)
		{
			foreach (var log in this)
			{
				log.LogEvent(e, severity);
			}
			// The return values of the individual loggers are ignored; this and every other method
			// here always returns false.
			return false;
		}
		/// <summary>
		/// Logs a standard log event using the specified source and severity.
		/// </summary>
		/// <param name="logEvent">The event to log.</param>
		/// <param name="severity">The severity of the event.</param>
		/// <returns>Always returns false as we do not need to guarantee logging.</returns>
		public bool LogEvent(ILogEvent logEvent, Common.Core.ChangeControl.EventSeverity severity)
		{
			foreach (var log in this)
			{
				log.LogEvent(logEvent, severity);
			}
			return false;
		}
		/// <summary>
		/// Logs a standard log event using the specified source and severity.
		/// </summary>
		/// <param name="e">The exception to log.</param>
		/// <param name="logEvent">The event to log.</param>
		/// <param name="severity">The severity of the event.</param>
		/// <returns>Always returns false as we do not need to guarantee logging.</returns>
		public bool LogEvent(Exception e, ILogEvent logEvent, Common.Core.ChangeControl.EventSeverity severity)
		{
			// The same order and failure rule applies to all the fan-out methods below.
			foreach (var log in this)
			{
				log.LogEvent(e, logEvent, severity);
			}
			return false;
		}
		/// <inheritdoc />
		public bool LogModifiedColumns(ImportableTypeInstance importableInstance, string table, IEnumerable<ModifiedColumn> modifiedColumns)
		{
			foreach (var log in this)
			{
				log.LogModifiedColumns(importableInstance, table, modifiedColumns);
			}
			return false;
		}
		/// <inheritdoc />
		public bool LogModifiedInstance(ImportableTypeInstance importableInstance, bool success)
		{
			foreach (var log in this)
			{
				log.LogModifiedInstance(importableInstance, success);
			}
			return false;
		}

		/// <inheritdoc />
		public bool LogReplacedChild(ImportableTypeInstance importableInstance, DatabaseRow child)
		{
			foreach (var log in this)
			{
				log.LogReplacedChild(importableInstance, child);
			}
			return false;
		}
		/// <summary>
		/// Informs every logger that the specified processor has started.
		/// </summary>
		/// <param name="procType">The processor that started.</param>
		/// <returns>Always returns false as we do not need to guarantee logging.</returns>
		public bool StartProcessing(ImportExportProcessorType procType)
		{
			// Every logger is told about each processor start; an empty collection is a valid
			// no-op.
			foreach (var log in this)
			{
				log.StartProcessing(procType);
			}
			return false;
		}
		/// <summary>
		/// Informs every logger that the import has ended.
		/// </summary>
		/// <param name="retVal">The result of the import.</param>
		/// <returns>Always returns false as we do not need to guarantee logging.</returns>
		public bool EndProcessing(ImportReturnValue retVal)
		{
			foreach (var log in this)
			{
				log.EndProcessing(retVal);
			}
			return false;
		}
		/// <summary>
		/// Informs every logger that the export has ended.
		/// </summary>
		/// <param name="retVal">The result of the export.</param>
		/// <returns>Always returns false as we do not need to guarantee logging.</returns>
		public bool EndProcessing(ExportReturnValue retVal)
		{
			foreach (var log in this)
			{
				log.EndProcessing(retVal);
			}
			return false;
		}
	}
}
