/*
 * Declares a lookup of the system task lists held for an item type ID, evaluated within a session.
 */
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Internal;

namespace Meldanix.Workflow.MedicalRecords
{
    public interface IChartTaskListxDocTypeMap
    {
        ICoreObjectList<ITaskList> GetSystemTasksForItemType(ISession session, long itemTypeID);
    }
}
