/*
 * Declares scheduler queries: the ad hoc schedules assigned to a task, a try-get of a task's ad
 * hoc execution window ID, and a count of scheduler services active within a time span. The
 * factory takes a database context.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Data
{
    public interface IUnitySchedulerDataAccess
    {
        IReadOnlyList<long> GetAdhocSchedulesAssignedToTask(long taskId);
        bool TryGetAdhocExeuctionWindowIdForTask(long taskId, out long execWndId);
        long GetActiveSchedulerServicesCount(System.TimeSpan interval);
    }

    public interface IUnitySchedulerDataAccessFactory
    {
        IUnitySchedulerDataAccess Create(Meldanix.Data.DatabaseContext databaseContext);
    }
}
