/*
 * Declares internal work item access for the Unity lifecycle, mirroring the legacy contract but
 * keyed more finely. Per-item reads and writes of queue, priority, entry date, owner ID and owned
 * status take the IWorkItem and ILifeCycle and return a bool, with an out or plain value. Bulk
 * lookups and deletes address an item by item ID, class ID and content type, and each delete has a
 * NoClass twin that omits the class ID. The two availability toggles are the only members that go
 * through an ISession.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Security.Cryptography.X509Certificates;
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
	interface IUnityWorkItemDataAccess
	{
		bool ContainsWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle);

		bool TryGetQueueIdContainingWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out long queueID);

		bool TryGetPriorityForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out long priority);

		bool SetPriorityForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, long priority);

		bool TryGetEntryDateForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out DateTime entryDate);

		bool SetEntryDateForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, DateTime entryDate);

		bool TryGetOwnerIDForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out long ownerID);

		bool TryGetOwnedStatusForWorkItem(string dataSourceName, IWorkItem workItem, ILifeCycle lifeCycle, out OwnedStatus ownedStatus);

		/// <summary>
		/// Here the content type is a WorkItemType enum, while GetAllUnityQueuesWhereItemIsAssigned
		/// and the delete methods below take it as a raw long.
		/// </summary>
		IEnumerable<long> GetQueueIDsForWorkItem(string dataSourceName, long contentid, long classid, WorkItemType contenttype);

		IEnumerable<long> GetLifeCycleIDsForWorkItem(string dataSourceName, long contentid, long classid, WorkItemType contenttype);

		/// <summary>
		/// Argument order differs from the deletes: content type comes before content ID here.
		/// Because both are long, swapping them still compiles without error.
		/// </summary>
		List<long> GetAllUnityQueuesWhereItemIsAssigned(string dataSourceName, long contentType, long contentID);

		long DeleteAllUnityLBAssignmentsForItem(string dataSourceName, long itemID, long classID, long contenttype);

		long DeleteAllLastOwnersForItem(string dataSourceName, long itemID, long classID, long contenttype);

		long DeleteItemFromAllUnityLifeCycles(string dataSourceName, long itemID, long classID, long contenttype);

		long DeleteAllWorkItemDeleted(string dataSourceName, long itemID, long classID, long contenttype);

		long DeleteAllWorkItemContainersForItem(string dataSourceName, long itemID, long classID, long contenttype);

		/// <summary>
		/// The NoClass variants take no class ID, so they key an item by item ID and content type
		/// alone.
		/// </summary>
		long DeleteAllUnityLBAssignmentsForItemNoClass(string dataSourceName, long itemID, long contenttype);

		long DeleteAllLastOwnersForItemNoClass(string dataSourceName, long itemID, long contenttype);

		long DeleteItemFromAllUnityLifeCyclesNoClass(string dataSourceName, long itemID, long contenttype);

		long DeleteAllWorkItemDeletedNoClass(string dataSourceName, long itemID, long contenttype);

		long DeleteAllWorkItemContainersForItemNoClass(string dataSourceName, long itemID, long contenttype);

		void MakeWorkItemUnavailable(ISession session, long contentid, long classid, WorkItemType contenttype);

		void MakeWorkItemAvailable(ISession session, long contentid, long classid, WorkItemType contenttype);
	}
}
