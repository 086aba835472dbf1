/*
 * Declares internal reads of task list definitions and their tasks for a named data source, plus
 * one write that enables log execution for a task list. Properties come back in a read-only
 * dictionary keyed by long. Tasks are linked to task lists through a dictionary of ordered
 * sequences, so the order of tasks within each list is part of the result.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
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
	interface ITaskListDataAccess
	{
		void EnableTaskListLogExecution(string dataSourceName, long taskListID);

		IReadOnlyDictionary<long, IConfigurationProperties> GetAllTaskListProperties(string dataSourceName);

		ICoreObjectList<ITaskList> GetAllTaskLists(string dataSourceName);

		IEnumerable<IWorkItemTypexSystemTaskList> GetWorkItemTypeSystemTasks(string dataSourceName);

		IEnumerable<long> GetTaskListIdsForUser(string dataSourceName, long userID);

		IDictionary<long, IOrderedEnumerable<ITaskListxTask>> GetTaskListXTasks(string dataSourceName);
	}
}
