using Schema = FenteLor;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Object representing a comments attached to an ROI Request.
    /// </summary>
    public class ROIRequestComment : CoreDataObjectContainerSessionBased<Schema.roirequestnote>
    {
        #region Public Properties

        /// <summary>
        /// Gets the Text of the comment.
        /// </summary>
        public string Text { get { return dataObject.requestnotetext; } }

        /// <summary>
        /// Gets the RequestID this comment is attached to.
        /// </summary>
        public long RequestID { get { return dataObject.roirequestnum; } }

        #endregion


        #region Contructors

        /// <summary>
        /// Wraps an existing note row; the row is used as it is.
        /// </summary>
        public ROIRequestComment(Schema.roirequestnote dObj) { this.dataObject = dObj; }

        public ROIRequestComment()
        { }

        #endregion

        /// <summary>
        /// Retrieves a list of comments for a set of ROIRequests.
        /// </summary>
        public static ROIRequestCommentList GetCommentsForRequests(Session session, IEnumerable<long> requestIDs)
        {
            // Returns the comments for all the given request IDs in one call.
            var access = new ROIRequestCommentDataAccess(session);
            return access.GetCommentsForRequests(requestIDs);
        }

        /// <summary>
        /// Returns a single comment for the request; what happens when none exists is up to the
        /// data access layer.
        /// </summary>
        public static ROIRequestComment GetCommentForRequest(Session session, long requestID)
        {
            var access = new ROIRequestCommentDataAccess(session);
            return access.GetCommentForRequest(requestID);
        }
    }
}
