using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Workflow.WFLogs;
using Meldanix.Workflow.Core.History;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// An <see cref="ChartQueueHistory"/> list type
	/// </summary>
	public class ChartQueueHistoryList : List<ChartQueueHistory>
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartQueueHistoryList"/> class.
		/// </summary>
		public ChartQueueHistoryList()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds the items of the specified list.
		/// </summary>
		/// <param name="list">The list.</param>
		public void AddRange(ChartQueueHistoryList list)
		{
			base.AddRange(list);
		}


		/// <summary>
		/// Converts the chart queue transaction log list.
		/// </summary>
		/// <param name="list">The mrm list.</param>
		/// <param name="session">The session.</param>
		public static ChartQueueHistoryList ConvertChartQueueTransactionLogList(Session session, ChartQueueTransactionLogList list)
		{
			ChartQueueHistoryList chartHistoryList = new ChartQueueHistoryList();

			foreach(ChartQueueTransactionLog chartQueueTransactionLog in list)
			{
				ChartQueueHistory chartHistory = new ChartQueueHistory();

				chartHistory.EntryTime = chartQueueTransactionLog.EntryTime;
				chartHistory.ExitTime = chartQueueTransactionLog.ExitTime;
				// The queue name is the enum's text, so an undefined numeric queue type shows as
				// its number.
				chartHistory.QueueName = Convert.ToString(chartQueueTransactionLog.Type);

				UserInfo userInfo = UserInfo.FromID(session, chartQueueTransactionLog.UserID);
				// A missing user leaves UserName as the empty string and only traces the miss, so
				// one bad user ID does not drop the row or fail the whole history.
				if(userInfo != null)
				{
					chartHistory.UserName = userInfo.DisplayName;
				}
				else
				{
					Meldanix.Logging.TraceLogWriter.Write(string.Format("Could not find user for id: {0} while creating chart history list for chart id: {1}.", chartQueueTransactionLog.UserID, chartQueueTransactionLog.ChartID));
				}

				chartHistoryList.Add(chartHistory);
			}

			return chartHistoryList;
		}


		/// <summary>
		/// Converts the workflow log list.
		/// </summary>
		/// <param name="list">The list.</param>
		public static ChartQueueHistoryList ConvertWorkflowLogList(IEnumerable<ILogItem> list)
		{
			ChartQueueHistoryList chartHistoryList = new ChartQueueHistoryList();

			// Cast throws InvalidCastException if any item is an ILogItem that is not a LogItem.
			foreach(LogItem logItem in list.Cast<LogItem>())
			{
				ChartQueueHistory chartHistory = new ChartQueueHistory();

				chartHistory.EntryTime = logItem.EntryTime;
				chartHistory.ExitTime = logItem.ExitTime;
				chartHistory.QueueName = logItem.QueueName;
				// The exit user is shown, so an entry still active may show no user.
				chartHistory.UserName = logItem.ExitUserDisplayName;

				chartHistoryList.Add(chartHistory);
			}

			return chartHistoryList;
		}


		/// <summary>
		/// Merges the wf log with MRM log.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workflowLogList1">The first workflow log list.</param>
		/// <param name="workflowLogList2">The second workflow log list.</param>
		/// <param name="mrmList">The MRM list.</param>
		public static ChartQueueHistoryList MergeWFLogWithMRMLog(Session session, IEnumerable<ILogItem> workflowLogList1, IEnumerable<ILogItem> workflowLogList2, ChartQueueTransactionLogList mrmList)
		{
			ChartQueueHistoryList historyList = new ChartQueueHistoryList();

			historyList.AddRange(ConvertWorkflowLogList(workflowLogList1));
			historyList.AddRange(ConvertWorkflowLogList(workflowLogList2));

			ChartQueueHistoryList historyList2 = ConvertChartQueueTransactionLogList(session, mrmList);
			historyList.AddRange(historyList2);
			// List.Sort is unstable, so entries with equal entry times may come back in any order.
			historyList.Sort(new EntryTimeComparer());

			return historyList;
		}

		#endregion

		#region Helper Classes

		/// <summary>
		/// A helper class to sort chart queue history list by entry time.
		/// </summary>
		private class EntryTimeComparer
			: IComparer<ChartQueueHistory>
		{
			#region IComparer<ChartQueueHistory> Members

			/// <summary>
			/// Compares the specified x.
			/// </summary>
			/// <param name="x">The x.</param>
			/// <param name="y">The y.</param>
			/// <returns>int</returns>
			public int Compare(ChartQueueHistory x, ChartQueueHistory y)
			{
				// Negating the comparison sorts newest first, e.g. 10:05 before 09:30; empty-time
				// markers therefore fall wherever their value sorts.
				return - x.EntryTime.CompareTo(y.EntryTime);
			}

			#endregion
		};

		#endregion
	}
}
