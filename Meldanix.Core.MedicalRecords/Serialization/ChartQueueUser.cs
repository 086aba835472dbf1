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
using FenteLor;
using Meldanix.Common.MedicalRecords;
using System.Collections.Generic;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.Types;
using Meldanix.Common.Core;

namespace Meldanix.Core.MedicalRecords.Serialization
{
    /// <summary>
    /// Provides information about a chart's queue and user. This class has been provided to
    /// abstract the use of Workflow queues from non-Workflow queues.
    /// </summary>
    public class ChartQueueUser
    {
        /// <summary>
        /// A negative ID never passes the WorkflowQueueID &gt; 0 check, so MRM charts always return
        /// a null WorkflowQueue.
        /// </summary>
        private const long noWorkflowQueueID = -1;

        private Session _session;

        /// <summary>
        /// ID of the Chart
        /// </summary>
        public long ChartID { get; private set; }

        /// <summary>
        /// ID of the queue the chart is in
        /// </summary>
        public long QueueID { get; private set; }

        /// <summary>
        /// ID of the workflow queue if the chart is in a workflow system
        /// </summary>
        public long WorkflowQueueID { get; private set; }

        /// <summary>
        /// Gets the associated workflow queue or null if the workflow queue doesn't exist or
        /// the system is not currently using workflow systems.
        /// </summary>
        public IQueue WorkflowQueue
        {
            get
            {
                IQueue workflowQueue = null;
                // A Workflow queue is fetched on every read of this property, and only for a
                // positive ID on a Workflow coding system.
                if (WorkflowQueueID > 0 && WorkflowUtility.IsWorkflowCodingSystem(_session))
                {
                    workflowQueue = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(_session.DataSourceName, WorkflowQueueID);
                }
                return workflowQueue;
            }
        }

        private ChartQueueUser(Session session, long chartID, long queueID, long workflowQueueID)
        {
            _session = session;
            this.ChartID = chartID;
            this.QueueID = queueID;
            this.WorkflowQueueID = workflowQueueID;
        }

        /// <summary>
        /// Creates a ChartQueueUser instance associated with a chart in a Workflow coding system.
        /// </summary>
        /// <param name="session">OnBase session</param>
        /// <param name="chartID">ID of the chart</param>
        /// <param name="workflowQueueID">ID of the workflow queue the chart is in</param>
        public static ChartQueueUser WorkflowCodingChartQueueUser(Session session, long chartID, long workflowQueueID)
        {
            // In Workflow systems QueueID is set to the default coding queue, and the real queue
            // is held only in WorkflowQueueID.
            return new ChartQueueUser(session, chartID, (long)DefaultQueues.CodingQueueID, workflowQueueID);
        }

        /// <summary>
        /// Creates a ChartQueueUser instance associated with a chart in an MRM queue.
        /// </summary>
        /// <param name="session">OnBase session</param>
        /// <param name="chartID">ID of the chart</param>
        /// <param name="queueID">ID of the queue the chart is in</param>

        public static ChartQueueUser MRMCodingChartQueueUser(Session session, long chartID, long queueID)
        {
            return new ChartQueueUser(session, chartID, queueID, noWorkflowQueueID);
        }

        /// <summary>
        /// Creates a ChartQueueUser object from an Element object for a ChartQueueUser
        /// </summary>
        /// <param name="session">OnBase session</param>
        /// <param name="codingChart"> Coding chart element </param>
        public static ChartQueueUser FromElement(Session session, Element codingChart)
        {
            ChartQueueUser chartQueueUser;
            long chartID;
            // A missing or unparsable ID becomes 0 instead of throwing.
            if (!long.TryParse(codingChart["ID"] as string, out chartID))
            {
                chartID = 0;
            }
            long mrmQueueID;
            if (!long.TryParse(codingChart["QueueID"] as string, out mrmQueueID))
            {
                mrmQueueID = 0;
            }

            // In Workflow coding systems the element's QueueID is read as a Workflow queue ID, not
            // an MRM queue ID.
            if (WorkflowUtility.IsWorkflowCodingSystem(session))
            {
                chartQueueUser = ChartQueueUser.WorkflowCodingChartQueueUser(session, chartID, mrmQueueID);
            }
            else
            {
                chartQueueUser = ChartQueueUser.MRMCodingChartQueueUser(session, chartID, mrmQueueID);
            }
            return chartQueueUser;
        }

        /// <summary>
        /// Creates a list of ChartQueueUser objects from a list of coding chart elements
        /// </summary>
        /// <param name="session">OnBase session.</param>
        /// <param name="codingChartElements"> List of coding chart elements.</param>
        public static IList<ChartQueueUser> FromElementList(Session session, ElementList codingChartElements)
        {
            IList<ChartQueueUser> chartQueueUsers = new List<ChartQueueUser>();

            foreach (Element cce in codingChartElements)
            {
                chartQueueUsers.Add(ChartQueueUser.FromElement(session, cce));
            }
            return chartQueueUsers;
        }
    }
}
