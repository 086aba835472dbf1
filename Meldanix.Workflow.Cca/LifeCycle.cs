/*
 * Static helpers for life cycles: a rights query scoped to one life cycle id, and two Delete
 * overloads. Each delete passes the scheduler administration and the user id to the data access,
 * and the second overload also passes the caller's transaction. An unsuccessful result becomes a
 * LifeCycleInUseException carrying the id.
 */
using Meldanix.Workflow.Cca.Api;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca
{
    internal class LifeCycle
    {
        public static bool CanUserConfigure(
            IPermissionsService permissions,
            long lifeCycleId)
        {
            return permissions.CanUserConfigureLifeCycle(lifeCycleId);
        }

        public static void Delete(
            ILifeCycleDataAccess dataAccess,
            IUnitySchedulerAdministration schedulerAdmin,
            long id,
            long userId)
        {
            var result = dataAccess.Delete(schedulerAdmin, id, userId);
            // Any false Success is reported as "in use", because the result is not inspected
            // further.
            if (!result.Success)
            {
                throw new LifeCycleInUseException(id);
            }
        }

        public static void Delete(
            ILifeCycleDataAccess dataAccess,
            System.Data.Common.DbTransaction transaction,
            IUnitySchedulerAdministration schedulerAdmin,
            long id,
            long userId)
        {
            var result = dataAccess.Delete(transaction, schedulerAdmin, id, userId);
            if (!result.Success)
            {
                throw new LifeCycleInUseException(id);
            }
        }
    }
}
