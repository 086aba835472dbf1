/*
 * Links an ROI request to a batch and records the batch's type, user, status and state. Static
 * helpers query or update these links through a data-access object built per call. Inserting a new
 * link stamps the current user and starts the link as prepared and active; later calls change its
 * status or mark links inactive. Most helpers verify the session first and pass their other
 * arguments unchanged to the data layer.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Class that represents a single ROIRequestXBatchDO object in the 
    /// database. This class contains properties and methods for manipulating the individual record.
    /// </summary>
    public class ROIRequestXBatch :
        CoreDataObjectContainerSessionBased<roirequestxbatch>
    {
        #region Data Properties

        /// <summary>RequestID</summary>
        /// <value>A Key that uniquely identifies this object.</value>
        public long RequestID
        {
            // Properties map one-to-one onto columns of the wrapped row, and enums are stored as
            // long.
            get { return dataObject.roirequestnum; }
            set { dataObject.roirequestnum = value; }
        }

        /// <summary>BatchID</summary>
        /// <value>A Key that uniquely identifies this object.</value>
        public long BatchID
        {
            get { return dataObject.batchnum; }
            set { dataObject.batchnum = value; }
        }

        public ROIBatchType BatchType
        {
            get { return (ROIBatchType) dataObject.batchtype; }
            set { dataObject.batchtype = (long) value; }
        }

        public long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        public ROIBatchStatus BatchStatus
        {
            get { return (ROIBatchStatus) dataObject.batchstatus; }
            set { dataObject.batchstatus = (long) value; }
        }

        public ROIBatchState BatchState
        {
            get { return (ROIBatchState) dataObject.batchstate; }
            set { dataObject.batchstate = (long) value; }
        }

        #endregion

        #region Constructors

        public ROIRequestXBatch()
            : base()
        {
        }

        /// <summary>
        /// Insert needs this session, because it reads the current user from it and opens its data
        /// access with it.
        /// </summary>
        public ROIRequestXBatch(Session session)
            : base()
        {
            SessionObject = session;
        }

        #endregion

        /// <summary>
        /// Fetches links for several requests in one data-access call. The request list is passed
        /// on unchecked, so the handling of a null or empty list depends on that call.
        /// </summary>
        internal static ROIRequestXBatchList GetAllBatches(Session session, IEnumerable<long> requestIDs)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            ROIRequestXBatchDataAccess roirequestxbatchDAL = new ROIRequestXBatchDataAccess(session);
            return roirequestxbatchDAL.GetBatchesForRequests(requestIDs);
        }

        /// <summary>
        /// Any user, status or state the caller set is overwritten here, so a new link always
        /// starts as Prepared and Active and is owned by the session's user.
        /// </summary>
        internal void Insert()
        {
            // Session and its User must both be set; otherwise this line throws before anything is
            // written.
            UserID = Session.User.ID;
            BatchStatus = ROIBatchStatus.Prepared;
            BatchState = ROIBatchState.Active;
            ROIRequestXBatchDataAccess roirequestxbatchDAL = new ROIRequestXBatchDataAccess(this.Session);
            roirequestxbatchDAL.Insert(this);
        }

        /// <summary>
        /// Returns the request's links filtered by the given status, with the filtering done in the
        /// data layer.
        /// </summary>
        internal static ROIRequestXBatchList GetRequestBatches(Session session, long requestID,
                                                               ROIBatchStatus batchStatus)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            ROIRequestXBatchDataAccess roirequestxbatchDAL = new ROIRequestXBatchDataAccess(session);
            return roirequestxbatchDAL.GetRequestBatches(requestID, batchStatus);
        }

        internal static ROIRequestXBatchList GetAllCompletedBatches(Session session, long requestID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            ROIRequestXBatchDataAccess roirequestxbatchDAL = new ROIRequestXBatchDataAccess(session);
            return roirequestxbatchDAL.GetAllCompletedBatchesForRequest(requestID);
        }
        
        internal static ROIRequestXBatchList GetRequestBatchesForStop(Session session, long requestID )
        {
            Guard.VerifyArgumentNotNull(session, "session");
            ROIRequestXBatchDataAccess roirequestxbatchDAL = new ROIRequestXBatchDataAccess(session);
            return roirequestxbatchDAL.GetRequestBatchesForStop(requestID);
        }

        /// <summary>
        /// Passes maxBatchID through to the data layer, which decides how it bounds the request's
        /// links.
        /// </summary>
        internal static void MarkBatchesInActive(Session session, long requestID, long maxBatchID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            ROIRequestXBatchDataAccess roirequestxbatchDAL = new ROIRequestXBatchDataAccess(session);
            roirequestxbatchDAL.MarkBatchesInActiveForRequest(requestID, maxBatchID);
        }

        /// <summary>
        /// Takes no request ID, so the update is keyed by the batch ID alone.
        /// </summary>
        internal static void UpdateBatchStatus(Session session, long batchID, ROIBatchStatus newStatus)
        {
            ROIRequestXBatchDataAccess roirequestxbatchDAL = new ROIRequestXBatchDataAccess(session);
            roirequestxbatchDAL.UpdateBatchStatus(batchID, newStatus);
        }
    }
}
