using Meldanix.Data.Legacy;
using FenteLor;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Core.Data;


namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// A legacy log of actions taken with a document set.
    /// </summary>
    public class DocumentTransitionLogEntry : DataObjectContainer<batchdoclog>
    {
        internal void Save(Session session)
        {
            if (LogID == 0)
            {
                // A key is generated only on first save; later saves reuse the same LogID and
                // update that row.
                LogID = KeyGenerator.GenerateLegacyKey(session.DataSourceName, LegacyKeys.BatchDocumentLogNum);
            }

            // Saved through the data-access service for the session's data source.
            TransitionLogDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).Save(this);
        }

        /// <summary>
        /// Retrieves the document set action for this transition log.
        /// </summary>
        /// <param name="session">The Datasource session to be used in database access.</param>
        public DocumentSetTransitionLogAuditEntry GetDocumentSetTransitionEntry(Meldanix.Core.Session session)
        {
            // Looks up the parent audit entry by TransitionLogID, linking this per-document row
            // back to its set-level entry.
            return TransitionLogDataAccessRegistry.Instance.GetService().Create(session.DataSourceName)
                .GetTransitionLogEntryByID(this.TransitionLogID);
        }

        /// <summary>
        /// ctor for serializer use only
        /// </summary>
        public DocumentTransitionLogEntry()
        {
        }


        /// <summary>
        /// The ID for the document transition log entry
        /// </summary>
        public long LogID
        {
            get { return dataObject.batchdoclognum; }
            private set { dataObject.batchdoclognum = value; }
        }

        /// <summary>
        /// The ID of the document
        /// </summary>
        public long DocumentID
        {
            internal set { dataObject.itemnum = value; }
            get { return dataObject.itemnum; }
        }

        /// <summary>
        /// The ID of the document set transition log with which this is associated.
        /// </summary>
        public long TransitionLogID
        {
            internal set { dataObject.transitionlognum = value; }
            get { return dataObject.transitionlognum; }
        }

        /// <summary>
        /// The ID of the set of documents with which this document set existed.
        /// </summary>
        public long SourceSetID
        {
            internal set { dataObject.sourcesetnum = value; }
            get { return dataObject.sourcesetnum; }
        }

        public long PageCount
        {
            internal set { dataObject.pagecount = value; }
            get { return dataObject.pagecount; }
        }
    }
}
