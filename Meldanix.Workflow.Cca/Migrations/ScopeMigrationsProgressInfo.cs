/*
 * Progress payload for a scope migration run, naming which migration is running, its current step,
 * and a Current/Total pair.
 */
namespace Meldanix.Workflow.Cca.Migrations
{
	internal class ScopeMigrationsProgressInfo
	{
		public MigrationKind Kind { get; set; }

		public StatusEnum Status { get; set; }

		public int Current { get; set; }

		public int Total { get; set; }

		public enum MigrationKind
		{
			SystemTasks,
			SystemEvents,
		}

		public enum StatusEnum
		{
			CollectingInformation,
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
