/*
 * Declares internal lookups from workflow objects and users to lifecycle and user group IDs. Seven
 * methods each take a set of queue, task list, action, rule, transition, timer or event IDs and
 * return lifecycle IDs, so one call can yield the IDs of several lifecycles.
 * GetUserGroupIdsForUser resolves a user's groups. The last two methods return permission rows as
 * tuples of longs: pairs for one lifecycle and triples across all lifecycles.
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
	interface IPermissionServiceDataAccess
	{
		IEnumerable<long> GetLifeCycleIdsForQueues(string dataSourceName, IEnumerable<long> queueIds);

		IEnumerable<long> GetLifeCycleIdsForTaskLists(string dataSourceName, IEnumerable<long> taskListIds);

		IEnumerable<long> GetLifeCycleIdsForActions(string dataSourceName, IEnumerable<long> actionIds);

		IEnumerable<long> GetLifeCycleIdsForRules(string dataSourceName, IEnumerable<long> ruleIds);

		IEnumerable<long> GetLifeCycleIdsForTransitions(string dataSourceName, IEnumerable<long> transitionIds);

		IEnumerable<long> GetLifeCycleIdsForTimers(string dataSourceName, IEnumerable<long> timerIds);

		IEnumerable<long> GetLifeCycleIdsForEvents(string dataSourceName, IEnumerable<long> eventIds);

		IEnumerable<long> GetUserGroupIdsForUser(string dataSourceName, long userId);

		IEnumerable<Tuple<long,long>> GetUserGroupPermissionsForLifeCycleId(string dataSourceName, long lifeCycleId);

		IEnumerable<Tuple<long, long, long>> GetAllLifeCycleUserGroupPermissions(string dataSourceName);
	}
}
