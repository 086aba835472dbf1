/*
 * Maintains the link rows between review queues and charts, and logs each change. AddChart inserts
 * a link when the queue has none for the chart, or rewrites its availability window otherwise,
 * while RemoveCharts deletes links in one statement. In both, the row change and the
 * DeficiencyTransactionLog entries are saved inside one transaction scope from the base class,
 * with Commit called last. The Get methods filter on the queue number plus an OR group of chart
 * numbers.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Public;

namespace Meldanix.Core.MedicalRecords.Data
{
	public class ChartXReviewQueueDataAccess : DataAccessBase
	{
		/// <summary>
		/// Passed to every DeficiencyTransactionLog so entries are written under the caller's
		/// session.
		/// </summary>
		private Session _session;

		public ChartXReviewQueueDataAccess(Session session)
			: base(session.DataSourceName)
		{
			_session = session;
		}

		/// <summary>
		/// Each chart goes through AddChart, so each gets its own lookup, scope and log entry.
		/// </summary>
		internal void AddCharts(long reviewQueueID, List<long> chartIDs, DateTime fromDate, DateTime toDate)
		{
			foreach(long chartID in chartIDs)
			{
				this.AddChart(reviewQueueID, chartID, fromDate, toDate);
			}
		}

		internal void AddChart(long reviewQueueID, long chartID, DateTime fromDate, DateTime toDate)
		{
			// Read before the scope opens; null means the queue has no link to this chart yet.
			ChartXReviewQueue cxrevq = this.GetChartXReviewQueue(reviewQueueID, chartID);
			using(TransactionScope scope = this.ObtainTransactionScope())
			{
				if (cxrevq == null)
				{
					cxrevq = new ChartXReviewQueue();
					cxrevq.ReviewQueueID = reviewQueueID;
					cxrevq.ChartID = chartID;
					// New rows keep only the date part, so 3 May 14:30 is stored as 3 May 00:00;
					// the update branch below writes the values as passed.
					cxrevq.AvailableDate = fromDate.Date;
					cxrevq.ExpiredDate = toDate.Date;

					this.Insert(cxrevq);
				}
				else
				{
					cxrevq.AvailableDate = fromDate;
					cxrevq.ExpiredDate = toDate;
					WhereClause whereClause = new WhereClause();
					whereClause.Add(chartxreviewqueue.Columns.MRREVIEWQUEUENUM, reviewQueueID);
					whereClause.Add(chartxreviewqueue.Columns.CHTNUM, chartID);

					// The where clause targets the existing row by queue number and chart number
					// together.
					this.NewDataOperation().Update(cxrevq, whereClause);
				}

				DeficiencyTransactionLog log = new DeficiencyTransactionLog(_session);
				log.Action = DeficiencyTransactionLogAction.ChartAddedToReviewQueue;
				log.ChartID = chartID;
				log.ExtraInfo1 = reviewQueueID;
				// The window bounds are logged as epoch values, next to the queue ID in
				// ExtraInfo1.
				log.ExtraInfo2 = Utility.DateTimeToEpoch(fromDate);
				log.ExtraInfo3 = Utility.DateTimeToEpoch(toDate);
				log.Save();

				scope.Commit();
			}
		}

		internal void RemoveCharts(long reviewQueueID, List<long> chartIDs)
		{
			using(TransactionScope scope = this.ObtainTransactionScope())
			{
				WhereClause whereClause = new WhereClause();
				whereClause.Add(chartxreviewqueue.Columns.MRREVIEWQUEUENUM, reviewQueueID, Operator.Equals);

				WhereClause chartClause = new WhereClause();
				foreach (long chartID in chartIDs)
				{
					chartClause.Add(chartxreviewqueue.Columns.CHTNUM, chartID, Operator.Equals, Connector.Or);
				}

				whereClause.Add(chartClause, Connector.And);

				// One delete covers every listed chart: queue = reviewQueueID AND (chart = a OR
				// chart = b ...).
				this.NewDataOperation().Delete<ChartXReviewQueue>(whereClause);

				// One log entry is written per chart ID passed, whether or not a matching row was
				// deleted.
				foreach (long chartID in chartIDs)
				{
					DeficiencyTransactionLog log = new DeficiencyTransactionLog(_session);
					log.Action = DeficiencyTransactionLogAction.ChartRemovedFromReviewQueue;
					log.ChartID = chartID;
					log.ExtraInfo1 = reviewQueueID;
					log.Save();
				}

				scope.Commit();
			}
		}

		internal ChartXReviewQueueList GetChartXReviewQueueList(long reviewQueueID, List<long> chartIDs)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(chartxreviewqueue.Columns.MRREVIEWQUEUENUM, reviewQueueID);

			WhereClause chartClause = new WhereClause();
			foreach (long chartID in chartIDs)
			{
				chartClause.Add(chartxreviewqueue.Columns.CHTNUM, chartID, Operator.Equals, Connector.Or);
			}

			whereClause.Add(chartClause);

			return this.NewDataOperation().SelectList<ChartXReviewQueueList>(whereClause);
		}

		internal ChartXReviewQueue GetChartXReviewQueue(long reviewQueueID, long chartID)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add(chartxreviewqueue.Columns.MRREVIEWQUEUENUM, reviewQueueID);
			WhereClause chartClause = new WhereClause();
			chartClause.Add(chartxreviewqueue.Columns.CHTNUM, chartID, Operator.Equals, Connector.Or);
			whereClause.Add(chartClause);

			return this.NewDataOperation().Select<ChartXReviewQueue>(whereClause);
		}
	}
}
