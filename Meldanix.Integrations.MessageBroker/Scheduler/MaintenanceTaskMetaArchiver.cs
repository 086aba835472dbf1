using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Core.Unity;

namespace Meldanix.Integrations.MessageBroker.Scheduler
{
	/// <summary>
	/// Scheduler entry for the message broker archiver task.
	/// </summary>
	public class MaintenanceTaskMetaArchiver : MaintenanceTaskMeta
	{

		public MaintenanceTaskMetaArchiver()
			: base()
		{

		}
		/// <summary>
		/// Get a schedulable instance for a given task id
		/// </summary>
		/// <param name="session">OnBase Session object</param>
		/// <param name="taskId">objectid of a message broker maintenance task object</param>
		public override ISchedulable FindSchedulableTask(Session session, long taskId)
		{
			// The task ID is ignored; each call returns a new schedulable that runs the archiver.
			return new MaintenanceTaskSchedulable(SchedulerTaskType.MessageBrokerArchiver);
		}

		/// <summary>
		/// Return a localized message to display during maintenance task execution 
		/// </summary>
		public override string GetLocalizedTaskTypeName()
		{
			return Meldanix.Localization.Strings.GetString("STR_RC_MB_TASK_ARCHIVER");
		}
	}
}
