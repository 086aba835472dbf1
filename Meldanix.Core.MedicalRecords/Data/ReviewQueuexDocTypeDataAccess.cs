using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Class to interact with the Data Provider for the ReviewQueueDocType object
    /// </summary>
    internal class ReviewQueuexDocTypeDataAccess : DataAccessBase
    {
        #region Private Members
        private Session _session;
        #endregion

        #region Constructors
        /// <summary>
        /// Gets an instance for the session's data source
        /// </summary>
        /// <param name="session"></param>
        internal ReviewQueuexDocTypeDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }
        #endregion
        /// <summary>
        /// Gets document types against a queue
        /// </summary>
        /// <param name="queueid">Queue's ID</param>
        /// <returns>Returns list of document types</returns>
        public DocumentTypeList GetDocumentTypes(long queueid)
        {
            // Ids of zero or below throw here, before any query runs.
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(queueid, "ReviewQueueID");

            WhereClause wcQueue = new WhereClause();
            wcQueue.Add(mrreviewqueuexitemtype.Columns.MRREVIEWQUEUENUM, queueid);
            // Each row links this queue to one item type number; the document types themselves
            // come from the separate lookup below.
            ReviewQueuexDocTypeList lstRQ = this.NewDataOperation().SelectList<ReviewQueuexDocTypeList>(wcQueue);
            DocumentTypeList lstDocType = MedicalRecordsDocumentType.GetDocumentTypes(_session);
            DocumentTypeList lstFiltered = new DocumentTypeList();
            // The result follows the order of the full document type list, not the link rows. A
            // link whose item type number is not in that list is dropped, and duplicate links
            // still yield one entry per type.
            lstDocType.Action(d1 =>
            {
                if (lstRQ.Find(q => q.ItemTypeNum == d1.ID) != null)
                    lstFiltered.Add(d1);
            });

            return lstFiltered;
        }


        /// <summary>
        /// update document types against a queue
        /// </summary>
        /// <param name="queueid">Queue's ID</param>
        /// <param name="itemTypes">itemTypes</param>
        /// <returns>No return</returns>
        public void UpdateDocumentTypes(long queueid, DocumentTypeList itemTypes)
        {
            WhereClause wcQueue = new WhereClause();
            wcQueue.Add(mrreviewqueuexitemtype.Columns.MRREVIEWQUEUENUM, queueid);
            // Replace-all: every existing link for the queue is deleted before the new set is
            // inserted, so an empty itemTypes leaves the queue with no document types. The delete
            // and insert are separate operations.
            this.NewDataOperation().Delete<mrreviewqueuexitemtype>(wcQueue);
            List<mrreviewqueuexitemtype> lstItemTypes = new List<mrreviewqueuexitemtype>();
            itemTypes.Action(l => lstItemTypes.Add(new mrreviewqueuexitemtype() { mrreviewqueuenum = queueid, itemtypenum = l.ID }));
            this.NewDataOperation().Insert<mrreviewqueuexitemtype>(lstItemTypes, true);
        }

        

    }
}
