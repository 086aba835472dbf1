/*
 * Full type name used to attach the schedulable script executor.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Scheduler {
	public static class EventExecutorNames {
		public static readonly string ISchedulableEventScript = typeof(SchedulableEventExecutor).FullName;
	}
}
