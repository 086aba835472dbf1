using Meldanix.Core;
using Meldanix.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Integrations.EISWorkflowMessaging.Scheduler;
using Meldanix.Localization;

namespace Meldanix.Integrations.EISWorkflowMessaging.Scheduler
{
	/// <summary>
	/// ArchiveTask meta class instances get added right after the main class initialization.
	/// </summary>
	public class MaintenanceTaskMetaArchiver : MaintenanceTaskMeta
	{
		// default constructor is used which is mandatory for TaskMeta classes.

		/// <summary>
		/// Returns an instance of the archive task.
		/// </summary>
		public override ISchedulable FindSchedulableTask( Session session, long taskId )
		{
			// Every task ID returns the same archiver task type; taskId and session are not used.
			return new MaintenanceTaskSchedulable( SchedulerTaskType.DETypeMonitorArchiverID );
		}

		/// <summary>
		/// Will return Localized string displayed in the tasks menu.
		/// </summary>
		public override string GetLocalizedTaskTypeName()
		{
            // The localized name is looked up by resource key, so the key must exist in the string
            // tables.
            return Strings.GetString("STR_MC_EIS_WFMSG_TASK_ARCHIVER");
		}
	}
}
