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
using FenteLor;
using System;
using System.Collections.Generic;

using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.WorkflowWrapper;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.History;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.WFLogs;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// An object to preserve history in the chart queues.
	/// </summary>
	public class ChartQueueHistory
	{
		#region Fields

		/// <summary>
		/// Both times start as the empty-time marker, so a new instance with no exit time set
		/// reports Active.
		/// </summary>
		private DateTime _entryTime = BelviZaEmptyTime.Value;

		private DateTime _exitTime = BelviZaEmptyTime.Value;

		private string _queueName = "";

		private string _userName = "";

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the entry time.
		/// </summary>
		/// <value>
		/// The entry time.
		/// </value>
		public DateTime EntryTime
		{
			get
			{
				return _entryTime;
			}
			set
			{
				_entryTime = value;
			}
		}


		/// <summary>
		/// Gets or sets the exit time.
		/// </summary>
		/// <value>
		/// The exit time.
		/// </value>
		public DateTime ExitTime
		{
			get
			{
				return _exitTime;
			}
			set
			{
				_exitTime = value;
			}
		}


		/// <summary>
		/// Gets or sets the name of the queue.
		/// </summary>
		/// <value>
		/// The name of the queue.
		/// </value>
		public string QueueName
		{
			get
			{
				return _queueName;
			}
			set
			{
				_queueName = value;
			}
		}


		/// <summary>
		/// Gets the status.
		/// </summary>
		/// <value>
		/// The status.
		/// </value>
		public ChartHistoryStatus Status
		{
			get
			{
				// Either empty-time marker counts as "not yet exited": the transaction log uses
				// BelviZaEmptyTime.Value and the workflow log may use WorkflowExitNullValue, so
				// both must map to Active.
				if(this.ExitTime == BelviZaEmptyTime.Value
				|| this.ExitTime == BelviZaEmptyTime.WorkflowExitNullValue)
				{
					return ChartHistoryStatus.Active;
				}
				else
				{
					return ChartHistoryStatus.Processed;
				}
			}
		}


		/// <summary>
		/// Gets or sets the name of the user.
		/// </summary>
		/// <value>The name of the user.</value>
		public string UserName
		{
			get
			{
				return _userName;
			}
			set
			{
				_userName = value;
			}
		}

				#endregion

		#region Methods

		/// <summary>
		/// Gets the list.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="chartID">The chart ID.</param>
		public static ChartQueueHistoryList GetList(Session session, long chartID)
		{
			// Starts empty so that a chart with no virtual E-Form still merges cleanly with an
			// empty first workflow list.
			IEnumerable<ILogItem> wfList1 = new List<ILogItem>();
			IEnumerable<ILogItem> wfList2 = new List<ILogItem>();

			IWorkflowService workflowService = ServiceProvider.GetRequiredService<IWorkflowService>();

			// Transaction rows are fetched before the chart is checked, so an unknown chart ID
			// still costs this query before the ArgumentException.
			ChartQueueTransactionLogList mrmList
				= ChartQueueTransactionLog.GetList(session, chartID);

			Chart chart = Chart.FromId(session, chartID);
			// Without a chart there is no work item to query the workflow log with, so an unknown
			// ID fails here instead of returning an empty history.
			if(chart == null)
			{
				throw new ArgumentException(string.Format("Invalid chart ID: {0}. Could not create chart history list.", chartID));
			}

			// Only charts with a virtual E-Form document (ID above zero) have a second workflow
			// item; queue history is recorded against both the form and the chart itself.
			if(chart.VirtualEFormDocumentID > 0)
			{
				IWorkItem virtualEForm = chart.GetVirtualEForm();

				wfList1 = workflowService.GetLogItemsForDocument(session, virtualEForm, null);
			}

			wfList2 = workflowService.GetLogItemsForDocument(session, new ChartWorkItem(chartID), null);

			// Order of the two workflow lists does not matter for the result, since the merge
			// sorts everything by entry time.
			return ChartQueueHistoryList.MergeWFLogWithMRMLog(session, wfList1, wfList2, mrmList);
		}

		#endregion
	}
}
