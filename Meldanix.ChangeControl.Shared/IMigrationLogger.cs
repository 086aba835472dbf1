using System;
using System.Collections.Generic;

using Meldanix.Common.Core.ChangeControl;
using Meldanix.ChangeControl.Shared.Import;

namespace Meldanix.ChangeControl.Shared {
    /// <summary>
    /// StartProcessing is meant to come before any logging and an EndProcessing overload after it.
    /// Each method returns false rather than throwing when logging fails.
    /// </summary>
    public interface IMigrationLogger {
        /// <summary>
        ///  This method can be called to handle an exception and log it in a way that the user can better handle.
        ///  It should only be called from top level methods and will subsequently clear the error queue after logging.
        /// </summary>
        /// <param name="e">The exception that needs to be handled.</param>
        /// <param name="severity">The severity of the event to be logged.</param>
        /// <returns>true if the event was logged, false if an error occurred while logging.</returns>
        bool LogEvent(Exception e, EventSeverity severity);

        /// <summary>
        /// This method can be called to log an event in a way that the user can better handle
        /// </summary>
        /// <param name="logEvent">The event that needs to be logged.</param>
        /// <param name="severity">The severity of the event to be logged.</param>
        /// <returns>true if the event was logged, false if an error occurred while logging.</returns>
        bool LogEvent(ILogEvent logEvent, EventSeverity severity);

        /// <summary>
        /// This method can be called to handle an exception and log it in a way that the user can better handle.
        /// It should only be called from top level methods and will subsequently clear the error queue after logging.
        /// </summary>
        /// <param name="e">The exception that needs to be handled.</param>
        /// <param name="logEvent">The event object that will contain information about the event.</param>
        /// <param name="severity">The severity of the event to be logged.</param>
        /// <returns>true if the event was logged, false if an error occurred while logging.</returns>
        bool LogEvent(Exception e, ILogEvent logEvent, EventSeverity severity);

        /// <summary>
        /// This method logs that columns were modified other than the expected PK.
        /// </summary>
        /// <param name="instance">The instance for which the columns were modified.</param>
        /// <param name="modifiedColumns">The list of columns that differ.</param>
        /// <param name="table">The table the instance belongs to.</param>
        bool LogModifiedColumns(ImportableTypeInstance instance, string table, IEnumerable<ModifiedColumn> modifiedColumns);

        /// <summary>
        /// This method is used to log whenever a modification is made.
        /// </summary>
        /// <param name="modificationEvent">The modification event that was processed.</param>
        /// <param name="success">The success information about the modification.</param>
        bool LogModifiedInstance(ImportableTypeInstance modificationEvent, bool success);

        /// <summary>
        /// This method is used to log when a child object is actually replaced by some other object
        /// </summary>
        /// <param name="instance">Import type instance object</param>
        /// <param name="childIdentifier">The row of the child object that was replaced.</param>
        bool LogReplacedChild(ImportableTypeInstance instance, DatabaseRow childIdentifier);

        /// <summary>
        /// This method should be called before any logging starts
        /// </summary>
        /// <param name="procType">The type of processor that is using this logger.</param>
        bool StartProcessing(ImportExportProcessorType procType);

        /// <summary>
        /// This method should be called when the logger has been given all events and is to stop logging
        /// </summary>
        /// <param name="retVal">ImportReturnValue return export value.</param>
        bool EndProcessing(ImportReturnValue retVal);

        /// <summary>
        /// This method should be called when the logger has been given all events and is to stop logging
        /// </summary>
        /// <param name="retVal">ExportReturnValue return export value.</param>
        bool EndProcessing(ExportReturnValue retVal);
    }
}
