/*
 * Reads and writes transition log rows for documents through two queries that are built once and
 * shared by every instance, running each call on a fresh operation from NewDataOperation. Document
 * log entries are fetched by item number in log-number order, a single transition log row is
 * looked up by its number and wrapped in an audit entry, and Save chooses between insert and
 * update from the entry's own state.
 */
using Meldanix.Core.Batch.Routing;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    ///  Provides an interface for interacting with the Transition Log Entries in the OnBase database.
    /// </summary>
    internal class TransitionLogDataAccess : DataAccessBase, ITransitionLogDataAccess
    {
        #region Initial Queries

        /// <summary>
        /// Binds one value, the document's item number, and sorts by log number ascending so
        /// callers get the entries in a repeatable order.
        /// </summary>
        private static readonly IQuery _getDocumentLogEntriesByDocument =
            Select.From<batchdoclog>()
                .Where.Column(batchdoclog.Columns.ITEMNUM).Equals.Value
                .OrderAscendingBy.Column(batchdoclog.Columns.BATCHDOCLOGNUM)
                .EndQuery;

        /// <summary>
        /// Filters on the transition log's own number, so the value passed in must be that number
        /// and not a document or batch log number.
        /// </summary>
        private static readonly IQuery _getTransitionLogEntryByDocumentLog =
            Select.From<transitionlog>()
                .Where.Column(transitionlog.Columns.TRANSITIONLOGNUM).Equals.Value
                .EndQuery;

        #endregion

        /// <summary>
        /// Constructs an instance of <see cref="TransitionLogDataAccess"/>
        /// </summary>
        /// <param name="dataSource">The data source target, typically "TD" to represent the main database.</param>
        public TransitionLogDataAccess(string dataSource)
            : base(dataSource)
        {
        }

        #region ITransitionLogDataAccess Implementation

        /// <inheritdoc />
        public DataObjectList<DocumentTransitionLogEntry> GetDocumentLogEntriesByDocument(long documentID)
        {
            // The document ID is bound to the single ITEMNUM placeholder and the rows are
            // materialized straight into the typed list.
            return _getDocumentLogEntriesByDocument.ExecuteListAs<DataObjectList<DocumentTransitionLogEntry>>(NewDataOperation(), documentID);
        }

        /// <inheritdoc />
        public DocumentSetTransitionLogAuditEntry GetTransitionLogEntryByID(long documentLogID)
        {
            transitionlog transitionLogEntries = _getTransitionLogEntryByDocumentLog.Execute(
                    NewDataOperation(),
                    documentLogID)
                .GetDataObject<transitionlog>();

            // The fetched row is wrapped rather than returned, so callers only see the audit entry
            // type.
            return new DocumentSetTransitionLogAuditEntry(transitionLogEntries);
        }

        /// <inheritdoc />
        public bool Save(DocumentTransitionLogEntry documentTransitionLogEntry)
        {
            // New entries always go through Insert, whatever their dirty state.
            if (documentTransitionLogEntry.IsNew)
            {
                return Insert(documentTransitionLogEntry);
            }

            // An existing entry that is not dirty returns false without any database call, and an
            // update counts as success only when Update returns a non-zero value.
            return documentTransitionLogEntry.IsDirty && Update(documentTransitionLogEntry) != 0;
        }

        #endregion
    }
}
