using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Object container for review queue x document type row. This object also has a corresponding list
    /// container, of type ReviewQueuexDocTypeList.
    /// </summary>
    public class ReviewQueuexDocType : DataObjectContainer<mrreviewqueuexitemtype>
    {
        /// <summary>
        /// The ID of the Review queue x document type row.
        /// </summary>
        public long ID
        {
            // ID reads and writes the mrreviewqueuenum column, so this is the review queue's
            // number and not a separate key for the row.
            get { return dataObject.mrreviewqueuenum; }
            set { dataObject.mrreviewqueuenum = value;}
        }

        /// <summary>
        /// The Document Type ID
        /// </summary>
        public long ItemTypeNum
        {
            get { return dataObject.itemtypenum; }
            set { dataObject.itemtypenum = value;}
        }

        /// <summary>
        /// The flags of the row.
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value;}
        }

        /// <summary>
        /// Parameterless constructor for the data-object container; the row values are set through
        /// the properties.
        /// </summary>
        public ReviewQueuexDocType() { }

        /// <summary>
        /// Returns the document types linked to a review queue. If the current user has no access
        /// to the queue, the result is an empty list and never null, so callers cannot tell "no
        /// access" from "no types".
        /// </summary>
        public static DocumentTypeList GetDocumentTypes(Session session, long queueid)
        {
            DocumentTypeList documenttypes = new DocumentTypeList();

            // The access check runs before any data access object is made, so no query is issued
            // for a queue the user cannot see.
            if (ReviewQueue.CurrentUserHasAccess(session, queueid))
            {
                ReviewQueuexDocTypeDataAccess da = new ReviewQueuexDocTypeDataAccess(session);
                documenttypes = da.GetDocumentTypes(queueid);
            }

            return documenttypes;
        }
    }

    /// <summary>
    /// List object class for: ReviewQueuexDocType
    /// </summary>
    public class ReviewQueuexDocTypeList : DataObjectList<ReviewQueuexDocType>
    {
        /// <summary>
        /// Create an instance of the ReviewQueuexDocTypeList.
        /// </summary>
        public ReviewQueuexDocTypeList() { }
    }
}
