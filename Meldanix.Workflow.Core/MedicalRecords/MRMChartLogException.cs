using System;
using Meldanix.Workflow.MedicalRecords;

namespace Meldanix.Workflow.Core.MedicalRecords
{
    /// <summary>
    /// The chart code flow row of a chart could not be written when it entered or left a coding
    /// queue; carries the life cycle, queue, work item, chart and operation of the failure.
    /// </summary>
    public class MRMChartLogException : ApplicationException
    {
        public MRMChartLogException(long lifeCycleID, long queueID, long workItemID, long chartID, string message, WorkflowOperation operation)
            : base(message)
        {
            LifeCycleID = lifeCycleID;
            QueueID = queueID;
            WorkItemID = workItemID;
            ChartID = chartID;
            Operation = operation;
        }

        public long LifeCycleID { get; }

        public long QueueID { get; }

        public long WorkItemID { get; }

        public long ChartID { get; }

        public WorkflowOperation Operation { get; }
    }
}
