/*
 * Declares data access for work items in the legacy lifecycle. Per-item reads and writes of queue,
 * priority and entry date take the IWorkItem and ILifeCycle objects and return a bool, with the
 * value passed as an out or plain parameter. Load-balancing lookups and the removal methods work
 * on raw document, content and lifecycle IDs instead, and the removal and delete methods return a
 * long rather than void. Most members are addressed by a data source name; GetWorkItemsForDocument
 * is the one member keyed by an ISession.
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
	/// <summary>
	/// Data Access methods focused on managing work items in the legacy lifecycle
	/// </summary>
	public interface ILegacyWorkItemDataAccess
	{
		bool ContainsWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle);

		/// <summary>
		/// C# requires the out queueID to be assigned on every return path, so a value is present
		/// even when the result is false; only the bool tells the two cases apart.
		/// </summary>
		bool TryGetQueueIdContainingWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out long queueID);

		bool TryGetPriorityForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out long priority);

		bool SetPriorityForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, long priority);

		bool TryGetEntryDateForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out DateTime entryDate);

		bool SetEntryDateForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, DateTime entryDate);

		/// <summary>
		/// The non-rules-based lookups return a single long ID per document and queue, while the
		/// rules-based counterparts below return sequences of user, user group or role IDs.
		/// </summary>
		long GetNonRulesBasedLoadBalancedUserID(string dataSourceName, long documentID, IQueue queue);

		long GetNonRulesBasedLoadBalancedUserGroupID(string dataSourceName, long documentID, IQueue queue);

		IEnumerable<long> GetRulesBasedLoadBalancedUserIDs(string dataSourceName, long documentID, IQueue queue);

		IEnumerable<long> GetRulesBasedLoadBalancedUserGroupIDs(string dataSourceName, long documentID, IQueue queue);

		IEnumerable<long> GetRulesBasedLoadBalancedRoleIDs(string dataSourceName, long documentID, IQueue queue);

		IEnumerable<long> GetQueueIDsForWorkItem(string dataSourceName, long contentid);

		IEnumerable<long> GetLifeCycleIDsForWorkItem(string dataSourceName, long contentid);

		/// <summary>
		/// Keyed by both document and lifecycle ID, unlike DeleteDocumentFromAllLegacyLifeCycles,
		/// which takes only the document ID.
		/// </summary>
		long RemoveFromLegacyLifecycle(string dataSourceName, long documentid, long lifecycleid);

		long RemoveLoadBalanceAssignmentsForDocumentInLegacyLC(string dataSourceName, long documentID, long lifecycleID);

		List<long> GetAllLegacyQueuesWhereItemIsAssigned(string dataSourceName, long documentID);

		long DeleteAllLegacyRuleBasedAssignmentsForItem(string dataSourceName, long documentID);

		long DeleteDocumentFromAllLegacyLifeCycles(string dataSourceName, long documentID);

		IEnumerable<ILegacyWorkItem> GetWorkItemsForDocument(ISession session, long documentID);
	}
}
