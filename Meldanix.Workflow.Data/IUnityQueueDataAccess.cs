/*
 * Declares internal lookups of the users assigned to one work item in a load-balanced Unity queue.
 * All three methods take the same parameters: queue ID, work item ID, class ID and WorkItemType.
 * Their names split the lookup by user, by user group and by role, and each returns IUserInfo
 * objects as an ICoreObjectList.
 */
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
	interface IUnityQueueDataAccess
	{
		ICoreObjectList<IUserInfo> GetUsersAssignedToItemInLoadBalancedUnityQueueByUser(string dataSourceName, long queueID, long workItemID, long workItemClassID, WorkItemType workItemType);

		ICoreObjectList<IUserInfo> GetUsersAssignedToItemInLoadBalancedUnityQueueByUserGroup(string dataSourceName, long queueID, long workItemID, long workItemClassID, WorkItemType workItemType);

		ICoreObjectList<IUserInfo> GetUsersAssignedToItemInLoadBalancedUnityQueueByRole(string dataSourceName, long queueID, long workItemID, long workItemClassID, WorkItemType workItemType);
	}
}
