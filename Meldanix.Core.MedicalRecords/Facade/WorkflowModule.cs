/*
 * Serves the workflow screens. It is bound to the Workflow records context through the base
 * constructor and limited to Workflow display columns. It lists charts in a given workflow queue
 * and the session's regular MRM queues by delegating to Chart and WorkflowUtility.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Canvas;
using Meldanix.Workflow;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.Facade
{
	internal class WorkflowModule : MRMModuleBase
	{
		protected override UIContextType[] AllowedDisplayColumns
		{
			get { return new UIContextType[] { UIContextType.Workflow }; }
		}

		#region CTORs

		/// <summary>
		/// Initialize
		/// </summary>
		/// <param name="session">session context</param>
		internal WorkflowModule(Session session)
			: base(session, MedicalRecordsContextType.Workflow)
		{
		}
		#endregion

		#region QUEUES
		internal ChartList GetChartsForWorkflowQueue(long queueID)
		{
			return Chart.GetChartsForWorkflowQueue(Session, queueID);
		}

		internal IEnumerable<IQueue> GetRegularQueuesForSession()
		{
			// Only queues of type Regular are returned for the session.
			return WorkflowUtility.GetMRMQueues(Session, MRMQueueType.Regular);
		}
		#endregion
	}
}
