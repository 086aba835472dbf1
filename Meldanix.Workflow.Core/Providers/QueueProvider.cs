/*
 * Resolves workflow queues for a data source or a session, choosing between a data-source-wide
 * cache, a per-session cache and direct data access. Service accounts always get the whole data
 * source's queue list, while other users go through the session cache or a query scoped to their
 * user ID. Single-queue lookups validate the ID, return null for zero and search the chosen list.
 * Item membership gathers queue IDs from data access and maps them onto cached queue objects.
 */
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core.Providers
{
	[DependencyInjected(ServiceLifetime.Singleton, typeof(IQueueProvider))]
	internal class QueueProvider : IQueueProvider
	{
		private readonly ILifeCycleProvider _lifeCycleProvider;

		private readonly IQueueDataAccess _queueDataAccess;

		private readonly IDataSourceCache _dataSourceCache;

		private readonly ISessionCache _sessionCache;

		public QueueProvider(ILifeCycleProvider lifeCycleProvider, IQueueDataAccess queueDataAccess, IDataSourceCache dataSourceCache, ISessionCache sessionCache)
		{
			Guard.VerifyArgumentNotNull(lifeCycleProvider, "lifeCycleProvider");
			Guard.VerifyArgumentNotNull(queueDataAccess, "queueDataAccess");
			Guard.VerifyArgumentNotNull(dataSourceCache, "dataSourceCache");
			Guard.VerifyArgumentNotNull(sessionCache, "sessionCache");
			_lifeCycleProvider = lifeCycleProvider;
			_queueDataAccess = queueDataAccess;
			_dataSourceCache = dataSourceCache;
			_sessionCache = sessionCache;
		}

		public ICoreObjectList<IQueue> GetQueues(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return _dataSourceCache.GetQueues(dataSourceName);
		}

		public ICoreObjectList<IQueue> GetQueues(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			// Service accounts skip the per-user session cache and receive every queue in the data
			// source.
			if (session.User.IsServiceAccount)
			{
				return GetQueues(session.DataSourceName);
			}
			return _sessionCache.GetQueues(session);
		}

		public ICoreObjectList<IQueue> GetQueuesNoCache(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			if (session.User.IsServiceAccount)
			{
				return _queueDataAccess.GetQueues(session.DataSourceName);
			}
			// The NoCache variant reads straight from data access, keeping the same
			// service-account versus per-user split as the cached overload.
			return _queueDataAccess.GetQueuesForUserID(session.DataSourceName, session.UserID);
		}

		public ICoreObjectList<IQueue> GetQueues(ISession session, QueueUserOption option, bool includeHiddenQueues = false)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			ICoreObjectList<IQueue> queues = ServiceProvider.GetRequiredService<ISessionCache>().GetQueues(session, option);
			// Unless includeHiddenQueues is true, a new list holding only non-hidden queues is
			// returned, so the list from the session cache is not changed by the filter.
			if (!includeHiddenQueues)
			{
				ICoreObjectList<IQueue> visibleQueues = new CoreObjectList<IQueue>((from q in (System.Collections.Generic.IEnumerable<IQueue>)queues
					where !q.IsHidden
					select q));
				return visibleQueues;
			}
			return queues;
		}

		public ICoreObjectList<IQueue> GetLatestQueues(ISession session, QueueUserOption option)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			// Refreshing the session's queue options first means the following read sees current
			// settings; hidden queues are always excluded here.
			ServiceProvider.GetRequiredService<ISessionCache>().RefreshQueueUserOptions(session, option);
			return GetQueues(session, option, false);
		}

		public IQueue GetQueue(string dataSourceName, long id)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentGreaterThanEqualZero(id, "id");
			// The guard has already rejected negative IDs, so zero is the only non-positive value
			// left and means no queue, answered without touching the cache.
			if (id == 0L)
			{
				return null;
			}
			return GetQueues(dataSourceName).Find(id);
		}

		public IQueue GetQueueNoCache(string dataSourceName, long id)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentGreaterThanEqualZero(id, "id");
			if (id == 0L)
			{
				return null;
			}
			return _queueDataAccess.GetQueue(dataSourceName, id);
		}

		public IQueue GetQueue(ISession session, long id)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentGreaterThanEqualZero(id, "id");
			if (id == 0L)
			{
				return null;
			}
			return GetQueues(session).Find(id);
		}

		public ICoreObjectList<IQueue> GetQueuesForItem(string dataSourceName, IWorkItem item)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(item, "item");
			return GetQueuesForItem(dataSourceName, item, true);
		}

		public ICoreObjectList<IQueue> GetQueuesForItem(string dataSourceName, IWorkItem item, bool includeParentWorkItems)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(item, "item");
			Meldanix.IDocument document = item as Meldanix.IDocument;
			// A document that is not a core document is given no queue membership at all.
			if (document != null && !document.IsCoreDocument)
			{
				return new CoreObjectList<IQueue>();
			}
			// Legacy queue IDs are looked up only for documents, while unity queue IDs are looked
			// up for every item; for example legacy ID 5 and unity ID 9 become the sequence 5, 9.
			System.Collections.Generic.IEnumerable<long> queueIds = Enumerable.Empty<long>();
			if (document != null)
			{
				queueIds = _queueDataAccess.GetLegacyQueueIdsDocumentIsIn(dataSourceName, ((ICoreObjectIndexedById)document).ID);
			}
			queueIds = queueIds.Concat(_queueDataAccess.GetUnityQueueIdsItemIsIn(dataSourceName, item.WorkItemType, item.ID, item.ClassID, includeParentWorkItems));
			CoreObjectList<IQueue> result = new CoreObjectList<IQueue>();
			ICoreObjectList<IQueue> queues = GetQueues(dataSourceName);
			foreach (long queueId in queueIds)
			{
				IQueue queue = queues.Find(queueId);
				// An ID with no match in the data source cache is logged as an error and skipped,
				// so the call still returns the queues it could resolve.
				if (queue == null)
				{
					ErrorViewerWriter.Write(0, $"Unable to find queue ID {queueId} for item ID {item.ID}", Microsoft.Extensions.Logging.LogLevel.Error);
				}
				else
				{
					result.Add(queue);
				}
			}
			return result;
		}

		public IQueue GetQueueForItem(ISession session, long lifeCycleID, IWorkItem item)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleID, "lifeCycleID");
			Guard.VerifyArgumentNotNull(item, "item");
			// Negative IDs fail the guard, so only zero reaches this early null return.
			if (lifeCycleID <= 0)
			{
				return null;
			}
			ILifeCycle lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, lifeCycleID);
			if (lifeCycle != null)
			{
				return lifeCycle.GetQueueContainingWorkItem(session.DataSourceName, item);
			}
			return null;
		}

		public IQueue GetAutoOpenQueue(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			IQueue result = null;
			long autoOpenQueueOfCurrentUser = ServiceProvider.GetRequiredService<ISessionCache>().GetAutoOpenQueueOfCurrentUser(session);
			// A value of zero or less means the user has no auto-open queue; otherwise the
			// session-scoped lookup is used, so service accounts search the whole data source.
			if (autoOpenQueueOfCurrentUser > 0)
			{
				result = GetQueue(session, autoOpenQueueOfCurrentUser);
			}
			return result;
		}
	}
}
