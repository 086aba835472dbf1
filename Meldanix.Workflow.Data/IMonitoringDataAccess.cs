/*
 * Declares internal queries for the activity of one queue since a given minimum time, for a named
 * data source. Each returns a mutable Dictionary pairing a long with each key: ad hoc task lists
 * performed, or the queues that documents came from and went to.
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
	interface IMonitoringDataAccess
	{
		Dictionary<ITaskList, long> GetAdhocTasksPerformed(string dataSourceName, long queueID, DateTime minTime);

		Dictionary<IQueue, long> GetDocumentSourceQueues(string dataSourceName, long queueID, DateTime minTime);

		Dictionary<IQueue, long> GetDocumentDestinationQueues(string dataSourceName, long queueID, DateTime minTime);
	}
}
