/*
 * Settable progress snapshot for a migration: which kind is running, which stage it is in, and a
 * Current out of Total count.
 */
namespace Meldanix.Workflow.Cca.Api.Migrations
{
    public class ProgressInfo
    {
        public MigrationKind Kind { get; set; }
        public StatusEnum Status { get; set; }
        public int Current { get; set; }
        public int Total { get; set; }

        public enum MigrationKind
        {
            SystemTasks = 0,
            SystemEvents,
        }

        /// <summary>
        /// Values start at zero with CollectingInformation and rise by one in declared order,
        /// ending with UpdatingScopes.
        /// </summary>
        public enum StatusEnum
        {
            CollectingInformation = 0,
            DesharingTaskLists,
            DesharingActions,
            DesharingRules,
            UpdatingReferences,
            DeletingOrphanActions,
            DeletingOrphanRules,
            DeletingOrphanTaskLists,
            UpdatingScopes,
        }
    }
}
