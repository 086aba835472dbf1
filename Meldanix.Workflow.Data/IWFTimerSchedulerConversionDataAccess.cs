/*
 * Declares lookups of a timer and its execution window entries, a lifecycle's name and calendar
 * ID, the queues that hold a timer, and the user groups on a queue, all for a named data source.
 * Timer and lifecycle name lookups may return null.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Scheduler;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.WFLogs;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Canvas;
using Meldanix.Workflow.Internal;

#nullable enable

namespace Meldanix.Workflow.Data
{
	#region Interface

	public interface IWFTimerSchedulerConversionDataAccess
	{
		ITimer? GetTimer(string dataSourceName, long timerId);
		IEnumerable<IExecutionWindow> GetExecWndEntriesForTimer(string dataSourceName, long timerId);
		string? GetLifeCycleName(string dataSourceName, long lifeCycleId);
		/// <summary>
		/// Both flag updates take the session user ID and return a bool. This one takes a full
		/// flags value, whereas UpdateTimerFlagsBit takes one flagsBit and a bool value for it.
		/// </summary>
		bool UpdateTimerFlags(string dataSourceName, long timerId, long flags, long sessionUserID);
		bool UpdateTimerFlagsBit(string dataSourceName, long timerId, long flagsBit, bool value, long sessionUserID);
		long GetCalendarIDForLifeCycle(string dataSourceName, long lifeCycleId);

		IEnumerable<long> GetQueueIdsContainingTimer(string dataSourceName, long timerId);
		IEnumerable<long> GetUserGroupsAssignedToQueue(string dataSourceName, long queueId);
	}
	#endregion
}
