/*
 * Keeps one coding-history row recording which user held a chart in a coding queue, who moved it,
 * and when the stint started and finished. Rows are usually created by copying a ChartCodeFlow,
 * which also stamps the session user as the transit user. Lookups, insert, delete and completion
 * all go through ChartCodingHistoryDataAccess. Duration and Status are derived from the entry and
 * finish dates, using the BelviZaEmptyTime marker for an unset date.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Workflow;
using Meldanix.Data;
using FenteLor;
using System;

namespace Meldanix.Core.MedicalRecords
{
    public class ChartCodeHistory : CoreDataObjectContainerSessionBased<chartcodehist>
	{

		#region Public Members

        public long ChartID
        {
            get { return dataObject.chtnum; }
            set { dataObject.chtnum = value; }
        }

        public DateTime EntryDate
        {
            get { return dataObject.entrydate; }
            set { dataObject.entrydate = value; }
        }

        public DateTime FinishDate
        {
            get { return dataObject.finishdate; }
            set { dataObject.finishdate = value; }
        }


        /// <summary>
        /// Returns "N/A" when either date is the empty marker, and zeros when the finish is not
        /// after the entry; seconds are dropped. Example: entry at 08:00 on day 1 and finish at
        /// 10:30 on day 3 give "2 days 2 hours 30 minutes".
        /// </summary>
        public string Duration
        {
            get
            {
                if (!BelviZaEmptyTime.IsBelviZaNull(FinishDate) && !BelviZaEmptyTime.IsBelviZaNull(EntryDate))
                {
                    int days = 0;
                    int hours = 0;
                    int minutes = 0;
                    TimeSpan span = FinishDate - EntryDate;
                    if (span.Ticks > 0)
                    {
                        days = span.Days;
                        hours = span.Hours;
                        minutes = span.Minutes;
                    }
                    return String.Format("{0} days {1} hours {2} minutes", days, hours, minutes);
                }
                return "N/A";
            }
        }

        /// <summary>
        /// The getter ignores the base flag and reads the stored row again on every call, reporting
        /// a change in lifecycle, transit user, user or finish date. Queue and workflow numbers are
        /// not compared. The setter only writes the base flag, which this getter does not read.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // This overload matches on the session user, not on this row's UserID.
                var history = GetChartCodingHistory(Session, ChartID, QueueID, EntryDate);
                bool lifecycleChanged = !(history.LifecycleID == LifecycleID);
                bool transUserChanged = !(history.TransitUserID == TransitUserID);
                bool userChanged = !(history.UserID == UserID);
                bool complete = history.FinishDate != FinishDate;

                return lifecycleChanged || transUserChanged || userChanged || complete;
            }
            set
            {
                base.IsDirty = value;
            }
           
        }

        public long LifecycleID
        {
            get { return dataObject.codingflownum; }
            set { dataObject.codingflownum = value; }
        }

        public long QueueID
        {
            get { return dataObject.codingqueuenum; }
            set { dataObject.codingqueuenum = value; }
        }

        public string QueueName
        {
            get 
            {
                // Queue IDs of 0 or below give "N/A", an ID with no queue found gives an empty
                // string, and each read runs a queue lookup.
                if (QueueID > 0)
                {
                    var queue = CodingQueue.GetQueue(Session, QueueID);
                    if (queue == null)
                        return "";
                    return queue.Name;
                }
                return "N/A"; 
            }
        }

        public long CodingWorkflowLifecycleID
        {
            get { return dataObject.lcnum; }
            set { dataObject.lcnum = value; }
        }

        public long CodingWorkflowQueueID
        {
            get { return dataObject.statenum; }
            set { dataObject.statenum = value; }
        }

        public Meldanix.Common.MedicalRecords.ChartHistoryStatus Status
        {
            get
            {
                // Open only when FinishDate equals the marker value exactly; every other date
                // counts as Complete.
                if (FinishDate == BelviZaEmptyTime.Value)
                {
                    return Meldanix.Common.MedicalRecords.ChartHistoryStatus.Open;
                }
                else
                {
                    return Meldanix.Common.MedicalRecords.ChartHistoryStatus.Complete;
                }
            }
        }

        public long TransitUserID
        {
            get { return dataObject.transituser; }
            set { dataObject.transituser = value; }
        }

        public long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

		#endregion

		#region Typed Static Methods
		/// <summary>
		/// Retrieves all history records for a given chartID
		/// </summary>
        public static ChartCodeHistoryList GetChartCodingHistory(Session session, long chartID)
        {
            ChartCodingHistoryDataAccess da = new ChartCodingHistoryDataAccess(session);
            return da.GetChartCodingHistory(chartID);
        }

		/// <summary>
		/// Retrieves a ChartCodeHistory record for the passed-in parameters. 
		/// </summary>
        public static ChartCodeHistory GetChartCodingHistory(Session session, long chartID, long queueID, DateTime entryDate)
        {
            ChartCodingHistoryDataAccess da = new ChartCodingHistoryDataAccess(session);
            // The session user's ID is used as the user filter.
            return da.GetChartCodingHistory(chartID, queueID, session.User.ID, entryDate);
        }

		/// <summary>
		/// Retrieves a ChartCodeHistory record for the passed-in parameters. 
        /// Use this overload for cases where finishDate is known.
		/// </summary>
        public static ChartCodeHistory GetChartCodingHistory(Session session, long chartID, long queueID, DateTime entryDate, DateTime finishDate)
        {
            ChartCodingHistoryDataAccess da = new ChartCodingHistoryDataAccess(session);
            // Same as the overload above, with the finish date added to the match.
            return da.GetChartCodingHistory(chartID, queueID, session.User.ID, entryDate, finishDate);
        }

		/// <summary>
		/// Retrieves a ChartCodeHistory record for all the passed-in parameters. 
		/// </summary>
        public static ChartCodeHistory GetChartCodingHistory(Session session, long chartID, long queueID, long userID, DateTime entryDate, DateTime finishDate)
        {
            ChartCodingHistoryDataAccess da = new ChartCodingHistoryDataAccess(session);
            // The only lookup overload here that takes the user from the caller instead of the
            // session.
            return da.GetChartCodingHistory(chartID, queueID, userID, entryDate, finishDate);
        }

		/// <summary>
		/// Obtains the chart code history for the selected chart, user, queue, lifecycle and state specified.
		/// </summary>
        public static ChartCodeHistory GetChartCodingHistoryForWorkflowQueue(Session session, long chartID, long userID, DateTime entryDate, DateTime finishDate, long workflowQueueID)
        {
            ChartCodingHistoryDataAccess da = new ChartCodingHistoryDataAccess(session);
            // Matches on the workflow queue ID instead of a coding queue ID.
            return da.GetChartCodingHistoryForWorkflowQueue(chartID, userID, entryDate, finishDate, workflowQueueID);
        }

		/// <summary>
		/// Copies the passed-in ChartCodeFlow object to the ChartCodeHistory table without removing it 
		/// </summary>
        public static void Insert(Session session, ChartCodeFlow chartCodeFlow)
        {
            // FinishDate is not copied, so the row is written as it is after construction; no
            // other copied field is changed.
            ChartCodeHistory codeHistory = new ChartCodeHistory();
            codeHistory.SessionObject = session;
            codeHistory.ChartID = chartCodeFlow.ChartID;
            codeHistory.LifecycleID = chartCodeFlow.LifecycleID;
            codeHistory.QueueID = chartCodeFlow.QueueID;
            codeHistory.UserID = chartCodeFlow.UserID;
            // The transit user is whoever runs the session, which in Route is the user doing the
            // routing, while UserID is the flow's assigned user.
            codeHistory.TransitUserID = session.User.ID;
            codeHistory.EntryDate = chartCodeFlow.EntryDate;
            codeHistory.CodingWorkflowLifecycleID = chartCodeFlow.CodingWorkflowLifecycleID;
            codeHistory.CodingWorkflowQueueID = chartCodeFlow.CodingWorkflowQueueID;
            codeHistory.Insert();
        }

		#endregion

		#region Update and Delete Methods

		/// <summary>
		/// Deletes this ChartCodingHistory object
		/// </summary>
        public void Delete()
        {
            ChartCodingHistoryDataAccess da = new ChartCodingHistoryDataAccess(Session);
            // Removes this row through the data access layer.
            da.Delete(this);
        }

		/// <summary>
		/// Inserts this ChartCodingHistory object
		/// </summary>
        public void Insert()
        {
            ChartCodingHistoryDataAccess da = new ChartCodingHistoryDataAccess(Session);
            // Inserts this row as its properties stand.
            da.Insert(this);
        }

		#endregion

		#region Other Methods

		/// <summary>
		/// Completes the passed-in ChartCodeHistory object
		/// </summary>
        public void Complete()
        {
            ChartCodingHistoryDataAccess da = new ChartCodingHistoryDataAccess(Session);
            // The data access layer finishes this row; the instance's FinishDate is not set here.
            da.Complete(this);
        }
		#endregion
	}
}
