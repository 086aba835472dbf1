/*
 * Declares timer reads and updates for a named data source. Timers can be read all at once or per
 * queue ID, either as plain timers or as scheduler timers. For a given timer ID, the code records
 * a last execution time, reads execution windows, and reads a flags value through a bool result
 * with a long out parameter.
 */
using System;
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
	public interface ITimerDataAccess
	{
		ICoreObjectList<ITimer> GetAllTimers(string dataSourceName);

		ICoreObjectList<ITimer> GetTimersForQueueID(string dataSourceName, long queueID);

		ICoreObjectList<ISchedulerTimer> GetSchedulerTimersForQueueID(string dataSourceName, long queueID);

		void UpdateLastExecutionTime(string dataSourceName, long timerid, DateTime lastexecuted);

		IEnumerable<IExecutionWindow> GetExecutionWindows(string dataSourceName, long timerid);

		bool TryGetFlags(string dataSourceName, long timerid, out long flags);   
	}
}
