/*
 * Declares queue reads and writes for a named data source. They cover queue definitions, queue
 * properties, document types and filters assigned to a queue, per-user queue options, auto-open
 * queues and persistent filters. Queue membership lookups come in two forms: legacy queues are
 * found by document ID, and Unity queues by work item type, content ID and class ID, with an
 * option to include parent work items. Links from lifecycles to queues and from queues to task
 * lists are loaded whole as dictionaries keyed by long.
 */
using System;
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
	public interface IQueueDataAccess
	{
		ICoreObjectList<IQueue> GetQueues(string dataSourceName);

		IQueue GetQueue(string dataSourceName, long id);

		ICoreObjectList<IQueue> GetQueuesForTimerID(string dataSourceName, long timerID);

		IEnumerable<long> GetLegacyQueueIdsDocumentIsIn(string dataSourceName, long documentID);

		IEnumerable<long> GetUnityQueueIdsItemIsIn(string dataSourceName, WorkItemType type, long contentID, long classID, bool includeParentWorkItems);

		/// <summary>
		/// Tvalue is constrained to IConvertible, so values such as int, long, bool or string can
		/// be passed, but arbitrary objects cannot.
		/// </summary>
		void SetQueueProperty<Tvalue>(string dataSourceName, long queueID, string propertyName, Tvalue value) where Tvalue : IConvertible;

		void DeleteQueueProperty(string dataSourceName, long queueID, string propertyName);

		IEnumerable<long> GetFilterIDsAssignedToQueue(string dataSourceName, long queueID, WorkItemType itemType);

		IEnumerable<long> GetUnityContainedDocumentTypes(string dataSourceName, long queueID);

		IEnumerable<long> GetLegacyContainedDocumentTypes(string dataSourceName, long queueID);

		/// <summary>
		/// Each long key maps to an IOrderedEnumerable of lifecycle-queue links, so their order is
		/// part of the result.
		/// </summary>
		IDictionary<long, IOrderedEnumerable<ILifeCycleXQueue>> GetLifeCycleXQueues(string dataSourceName);

		IReadOnlyDictionary<long, long[]> GetQueueXTaskListLists(string dataSourceName);

		ICoreObjectList<IQueue> GetQueueUserOptions(string dataSourceName, QueueUserOption option, long userID);

		/// <summary>
		/// The trailing removeFlagIfNotIncluded flag defaults to true when a caller omits it.
		/// </summary>
		void SetQueueUserOptionForUser(string dataSourceName, QueueUserOption option, long userID,
			IEnumerable<IQueue> newQueueList, bool removeFlagIfNotIncluded = true);

		bool IsQueueUserOptionSet(string dataSourceName, QueueUserOption option, long queueId, long userId);

		long GetAutoOpenQueueID(string dataSourceName, long userId);

		void SetUserAutoOpenQueueID(string dataSourceName, long userID, long queueID);

		ICoreObjectList<IQueue> GetQueuesForUserID(string dataSourceName, long userID);

		IEnumerable<long> GetLegacyQueueIdsContainingDocumentInLC(string dataSourceName, long documentID, long lifecycleID);

		void SavePersistentFilter(string dataSourceName, long contextFrom, long queueID, long lifeCycleID, long contenttype,
			long relatedKeyID, long portfolioRelationID, long userID, long filterID, string postData);

		IEnumerable<IPersistentFilter> GetAllPersistentFiltersForUser(string dataSourceName, long userID);
	}
}
