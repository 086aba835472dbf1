using Meldanix.Workflow;

namespace Meldanix.Core.MedicalRecords.WorkflowWrapper
{
    /// <summary>A workflow work item that stands for a medical records chart.</summary>
    public interface IChartWorkItem : IWorkItem
    {
        /// <summary>The chart's ID.</summary>
        long ID { get; }
    }
}
