/*
 * Declares access to scheduler timers and task configurations. Timers are fetched by ID, and a
 * task configuration is fetched by task ID and may come back null; a configuration can also be set
 * or deleted. The delete has two overloads, one addressed by data source name and one taking a
 * DatabaseContext. Links between queues and timers are returned as pairs of longs.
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
	public interface ISchedulerDataAccess
	{
		ISchedulerTimer GetSchedulerTimer(string dataSourceName, long id);

		IWFSchedulerTaskConfiguration? GetWFSchedulerTaskConfiguration(string dataSourceName, long taskId);

		IEnumerable<long> GetQueueIdsForTimer(string dataSourceName, long timerID);
		
		void SetWFSchedulerTaskConfiguration(string dataSourceName, long taskId, IWFSchedulerTaskConfiguration configuration);

		void DeleteWFSchedulerTaskConfiguration(string dataSourceName, long taskId);

		void DeleteWFSchedulerTaskConfiguration(DatabaseContext ctx, long taskId);

		IEnumerable<Tuple<long, long>> GetAllQueueXTimers(string dataSourceName);
	}
}
