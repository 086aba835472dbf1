/*
 * Deletes timers by passing the id and the scheduler administration object to ITimerDataAccess,
 * optionally within the caller's database transaction.
 */
using System.Data.Common;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca
{
    internal class Timer
    {
        public static void Delete(ITimerDataAccess dataAccess, IUnitySchedulerAdministration admin, long id) => dataAccess.Delete(admin, id);

        public static void Delete(ITimerDataAccess dataAccess, DbTransaction transaction, IUnitySchedulerAdministration admin, long id)
        {
            dataAccess.Delete(transaction, admin, id);
        }
    }
}
