/*
 * Wraps one row of the ROI request transaction log so the shared database audit base can record
 * request status changes, and offers static lookups of those rows by request. The base class's
 * generic Action and SubAction values map onto the prior and new request status. Its user and time
 * map onto the row's user and log date. Its workstation, severity and trace values are dropped.
 * Each static method builds a new data-access object from the session and returns that object's
 * result directly.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;

using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.PDF;
using FenteLor;
using Meldanix.Core.Audit;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public class ROIRequestTransactionAudit:
    DBAuditBase<roirequesttxlog>
    {
        #region Data Properties 
        
        /// <summary>
        /// Each property reads and writes straight through to the wrapped row, so the row must
        /// exist before any property is touched.
        /// </summary>
        public long ID
	    {
		    get { return DataObject.roireqtxlognum; }
		    set { DataObject.roireqtxlognum = value; }
        }
        public long RequestID
        {
            get { return DataObject.roirequestnum; }
            set { DataObject.roirequestnum = value; }
        }
       
        /// <summary>
        /// Status enums are stored as long columns and cast both ways without range checks, so an
        /// unknown stored number comes back as an undefined enum value.
        /// </summary>
        public ROIRequestStatus PriorStatus
        {
            get { return (ROIRequestStatus) DataObject.priorstatus; }
            set { DataObject.priorstatus = (long) value; }
        }

        public ROIRequestStatus NewStatus
        {
            get { return (ROIRequestStatus) DataObject.newstatus; }
            set { DataObject.newstatus = (long) value; }
        }
        public DateTime LogDate
	    {
		    get { return DataObject.logdate; }
		    set { DataObject.logdate = value; }
        }
        
        public long UserID
        {
            get { return DataObject.usernum; }
            set { DataObject.usernum = value; }
        }
        #endregion

        /// <summary>
        /// The base may assign a workstation, but this setter discards it, so no workstation is
        /// stored.
        /// </summary>
        protected override long WorkstationId
        {
            set { }
        }

        protected override long UserId
        {
            set { UserID = value; }
        }

        protected override DateTime LogTime
        {
            set { LogDate = value; }
        }

        /// <summary>
        /// Action is the prior status and SubAction the new one: for example, a change from status
        /// 3 to status 5 gives Action 3 and SubAction 5.
        /// </summary>
        protected override long Action
        {
            get { return (int) PriorStatus; }
            set { PriorStatus = (ROIRequestStatus) value; }
        }

        protected override long SubAction
        {
            get { return (int) NewStatus; }
            set { NewStatus = (ROIRequestStatus) value; }
        }

        /// <summary>
        /// Severity and trace values are likewise accepted and dropped.
        /// </summary>
        protected override long SeverityFlag {set { } }

        protected override long TraceLvl { set { } }

        // Constructors

        public ROIRequestTransactionAudit()
            : base()
        {
        }

        public ROIRequestTransactionAudit(Session session)
			: base()
        {
            SessionObject = session;
        }

        /// <summary>
        /// Binds both the session and an existing log row, so the properties read that row's
        /// values.
        /// </summary>
        public ROIRequestTransactionAudit(Session session, roirequesttxlog translogDO)
            : base()
        {
            SessionObject = session;
            DataObject = translogDO;
        }
 
        /// <summary>
        /// Retrieves all the entries in the transaction log for the Request provided
        /// </summary>
        public static ROIRequestTransactionLogList GetStatusLogEntries(Session session, long requestID)
        {
            ROIRequestTransactionLogDataAccess daLog = new ROIRequestTransactionLogDataAccess(session);
            return daLog.GetTransactionLogEntries(requestID);
        }

        /// <summary>
        /// Retrieves the on hold entries in the transaction log for the Request provided
        /// </summary>
        public static ROIRequestTransactionLogList GetOnHoldEntries(Session session, long requestID)
        {
            // Only entries matching the OnHold status are returned, and the matching itself is
            // done in the data-access layer.
            ROIRequestTransactionLogDataAccess daLog = new ROIRequestTransactionLogDataAccess(session);
            return daLog.GetEntriesByStatus(requestID, ROIRequestStatus.OnHold);            
        }
        
        public static ROIRequestTransactionAudit GetCurrentOnHoldEntry(Session session, long requestID)
        {
            // Returns a single wrapped entry rather than a list; the data-access call decides what
            // comes back when the request has no hold.
            ROIRequestTransactionLogDataAccess daLog = new ROIRequestTransactionLogDataAccess(session);
            return daLog.GetCurrentOnHoldEntry(requestID);
        }

    }
}
