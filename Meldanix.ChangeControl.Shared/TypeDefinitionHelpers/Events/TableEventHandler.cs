using Meldanix.ChangeControl.Shared.Import;
using Meldanix.Common.Core.ChangeControl;
using System.Collections.Generic;

namespace Meldanix.ChangeControl.Shared.TypeDefinitionHelpers.Events
{
    /// <summary>
    /// Represents all the events for a given table that a type definition handles.
    /// </summary>
    public class TableEventHandler
    {
        /// <summary>
        /// Records which events have a handler; a delegate property set to null still counts as
        /// handled once its Handle method was called.
        /// </summary>
        private HashSet<TypeEvent> _handledEvents = new HashSet<TypeEvent>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TableEventHandler"/> class.
        /// </summary>
        /// <param name="tableName">Table name that these events are for.</param>
        internal TableEventHandler(string tableName)
        {
            TableName = tableName;
        }

        /// <summary>
        /// Gets the table name that the events will run for.
        /// </summary>
        public string TableName { get; private set; }

        /// <summary>
        /// Gets the <see cref="ShouldExportRowFunc"/> we should execute for the given table.
        /// </summary>
        internal ShouldExportRowFunc ShouldExport { get; private set; }

        /// <summary>
        /// Gets the <see cref="GetConditionalItemsFunc"/> we should execute for the given table.
        /// </summary>
        public GetConditionalItemsFunc GetConditionalItems { get; private set; }

        /// <summary>
        /// Gets the <see cref="OnPostExportFunc"/> we should execute for the given table.
        /// </summary>
        internal OnPostExportFunc OnPostExport { get; private set; }

        /// <summary>
        /// Gets the <see cref="OnPostExportFunc"/> we should execute for the given table. This
        /// event will only execute if item is included as a map only dependency.
        /// </summary>
        internal OnPostExportFunc OnPostExportMapOnly { get; private set; }

        /// <summary>
        /// Gets the <see cref="OnPreImportFunc"/> we should execute for the given table.
        /// </summary>
        internal OnPreImportFunc OnPreImport { get; private set; }

        /// <summary>
        /// Gets the <see cref="OnPostImportFunc"/> we should execute for the given table.
        /// </summary>
        internal OnPostImportFunc OnPostImport { get; private set; }

        /// <summary>
        /// Gets the <see cref="SanityCheckFunc"/> we should execute for the given table.
        /// </summary>
        internal SanityCheckFunc OnSanityCheck { get; private set; }

        /// <summary>
        /// Subscribes a function to the ShouldExportRow event for a given table.
        /// </summary>
        /// <param name="func">Function to handle event.</param>
        /// <returns>The table event handler for chaining.</returns>
        public TableEventHandler HandleShouldExport(ShouldExportRowFunc func)
        {
            // Registering again replaces the earlier delegate; only one handler per event per
            // table is kept.
            ShouldExport = func;
            _handledEvents.Add(TypeEvent.PreExport);
            return this;
        }

        /// <summary>
        /// Subscribes a function to the GetConditionalItems event for a given table.
        /// </summary>
        /// <param name="func">Function to handle event.</param>
        /// <returns>The table event handler for chaining.</returns>
        public TableEventHandler HandleGetConditionalItems(GetConditionalItemsFunc func)
        {
            // GetConditionalItems is public, unlike the other delegates, so callers outside the
            // assembly can invoke it directly.
            GetConditionalItems = func;
            _handledEvents.Add(TypeEvent.GetConditionalItems);
            return this;
        }

        /// <summary>
        /// Subscribes a function to the OnPostExport event for a given table.
        /// </summary>
        /// <param name="func">Function to handle event.</param>
        /// <returns>The table event handler for chaining.</returns>
        public TableEventHandler HandleOnPostExport(OnPostExportFunc func)
        {
            OnPostExport = func;
            _handledEvents.Add(TypeEvent.PostExport);
            return this;
        }

        /// <summary>
        /// Subscribes a function to the OnPostExport event for a given table when that table is exported as a map only item.
        /// </summary>
        /// <param name="func">Function to handle event.</param>
        /// <returns>The table event handler for chaining.</returns>
        public TableEventHandler HandleOnPostExportMapOnly(OnPostExportFunc func) 
        {
            // Runs instead of OnPostExport, not in addition to it, when the row is exported as map
            // only.
            OnPostExportMapOnly = func;
            _handledEvents.Add(TypeEvent.PostExportMapOnly);
            return this;
        }

        /// <summary>
        /// Subscribes a function to the OnPreImport event for a given table.
        /// </summary>
        /// <param name="func">Function to handle event.</param>
        /// <returns>The table event handler for chaining.</returns>
        public TableEventHandler HandleOnPreImport(OnPreImportFunc func)
        {
            OnPreImport = func;
            _handledEvents.Add(TypeEvent.PreImport);
            return this;
        }

        /// <summary>
        /// Subscribes a function to the OnPostImport event for a given table.
        /// </summary>
        /// <param name="func">Function to handle event.</param>
        /// <returns>The table event handler for chaining.</returns>
        public TableEventHandler HandleOnPostImport(OnPostImportFunc func)
        {
            OnPostImport = func;
            _handledEvents.Add(TypeEvent.PostImport);
            return this;
        }

        /// <summary>
        /// Subscribes a function to the SanityCheck event for a given table.
        /// </summary>
        /// <param name="func">Function to handle event.</param>
        /// <returns>The table event handler for chaining.</returns>
        public TableEventHandler HandleSanityCheck(SanityCheckFunc func)
        {
            OnSanityCheck = func;
            _handledEvents.Add(TypeEvent.SanityCheck);
            return this;
        }

        /// <summary>
        /// Checks to see if the given table handles the event.
        /// </summary>
        /// <param name="tableEvent">Event to check for.</param>
        /// <returns>True is the event is subscribed.</returns>
        public bool DoesHandleEvent(TypeEvent tableEvent)
        {
            // True only if the matching Handle method was called on this instance.
            return _handledEvents.Contains(tableEvent);
        }
    }
}
