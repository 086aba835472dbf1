/*
 * Static helpers for system events: configuration rights come from the workflow-wide check, which
 * takes no event id. Both Delete overloads hand the id to the data access, and one of them also
 * passes the caller's transaction.
 */
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca
{
    internal class SystemEvent
    {
        public static bool CanUserConfigure(IPermissionsService permissions)
        {
            return permissions.CanConfigureWorkflow();
        }

        public static void Delete(ISystemEventDataAccess dataAccess, long id)
        {
            dataAccess.Delete(id);
        }

        public static void Delete(ISystemEventDataAccess dataAccess, System.Data.Common.DbTransaction transaction, long id)
        {
            dataAccess.Delete(transaction, id);
        }
    }
}
