/*
 * Declares the stored state and settings behind queue load balancing for a named data source. A
 * last-assigned ID is kept for each pair of lifecycle and queue and can be read and updated. The
 * users, user groups and roles configured for a queue are read with an isUnityQueue flag that
 * selects the kind of queue. Recipient settings are fetched by queue ID and LoadBalanceType,
 * either as the single default or as the full sequence.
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
	public interface IQueueLoadBalanceDataAccess
	{
		long GetLastAssignedForQueue(string dataSourceName, long lifeCycleID, long queueID);

		void UpdateLastAssignedForQueue(string dataSourceName, long lifeCycleID, long queueID, long lastAssignedID);

		IEnumerable<long> GetLoadBalancedUsers(string dataSourceName, long queueID, bool isUnityQueue);

		IEnumerable<long> GetLoadBalancedUserGroups(string dataSourceName, long queueID, bool isUnityQueue);

		IEnumerable<long> GetLoadBalancedRoles(string dataSourceName, long queueID, bool isUnityQueue);

		ILoadBalanceSetting GetDefaultRecipientInfoForQueue(string dataSourceName, long queueID, LoadBalanceType loadBalanceType);

		IEnumerable<ILoadBalanceSetting> GetLoadBalanceSettingsForQueue(string dataSourceName, long queueID, LoadBalanceType loadBalanceType);
	}
}
