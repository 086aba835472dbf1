/*
 * Declares one link between a work item type, an item type ID and a task list ID.
 */
using FenteLor;
using Meldanix.Workflow.Data;

namespace Meldanix.Workflow.MedicalRecords
{
    public interface IChartTaskListxDocType
    {
        WorkItemType WorkItemType { get; }
        long ItemTypeID { get; }
        long TaskListID { get; }
    }
}
