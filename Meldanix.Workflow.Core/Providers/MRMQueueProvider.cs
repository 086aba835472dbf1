/*
 * Finds medical records management queues by layering on the general queue provider and the
 * session cache. Type-filtered queries start from the session's queue list. When security is off
 * and an MRM product is licensed, they start instead from every queue in the data source. They
 * then keep only MRMQueue or MRMLegacyQueue items of the requested type that also appear in their
 * own life cycle's queue list. The single-queue lookups return a queue only when the general
 * provider's result is an IMRMQueue.
 */
using Meldanix.Core.License;
using Meldanix.Core;
using Meldanix.Workflow.Core.MedicalRecords;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.MedicalRecords;

namespace Meldanix.Workflow.Core.Providers
{
    [DependencyInjected(ServiceLifetime.Scoped, typeof(IMRMQueueProvider))]
    internal class MRMQueueProvider : IMRMQueueProvider
    {
        private readonly IQueueProvider _queueProvider;
        private readonly ISessionCache _sessionCache;

        public MRMQueueProvider(IQueueProvider queueProvider, ISessionCache sessionCache)
        {
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));

            _queueProvider = queueProvider;
            _sessionCache = sessionCache;
        }
        public IMRMQueue GetMRMQueue(string dataSourceName, long id)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(id, nameof(id));

            if (id == 0)
                return null;

            // The as cast yields null when the queue found is not an IMRMQueue, so a non-MRM queue
            // with this ID is reported as missing.
            return _queueProvider.GetQueue(dataSourceName, id) as IMRMQueue;
        }

        public Meldanix.ICoreObjectList<IQueue> GetMRMQueues(Meldanix.ISession session, MRMQueueType queueType)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // Apply security by default
            return GetMRMQueues(session, queueType, true);
        }

        public Meldanix.ICoreObjectList<IQueue> GetMRMQueues(Meldanix.ISession session, MRMQueueType queueType, bool applySecurity)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            Meldanix.ICoreObjectList<IQueue> queues = null;
            // With security applied, only the session cache's MRM queue list is used.
            if (applySecurity)
            {
                queues = _sessionCache.GetMRMQueues(session);
            }
            else
            {
                LicenseManager workflowLicenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);
                // Any one of the four MRM products being licensed for the session's data source is
                // enough to read all data-source queues without the session cache; with none
                // licensed, the session list is used even though security was turned off.
                if (workflowLicenseManager.IsProductLicensed(Meldanix.ProductType.MedicalRecordsManagement)
                    || workflowLicenseManager.IsProductLicensed(Meldanix.ProductType.MedicalRecordsChartCompletion)
                    || workflowLicenseManager.IsProductLicensed(Meldanix.ProductType.MedicalRecordsCoding)
                    || workflowLicenseManager.IsProductLicensed(Meldanix.ProductType.MedicalRecordsDeficiencyManagement))
                {
                    queues = _queueProvider.GetQueues(session.DataSourceName);
                }
                else
                {
                    queues = _sessionCache.GetMRMQueues(session);
                }
            }

            return FindAllMRMQueuesOfType(queues, queueType);
        }

        public Meldanix.ICoreObjectList<IQueue> GetMRMQueues(Meldanix.ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // Unlike the typed overloads, this returns the session cache's list with no filtering
            // by queue type.
            return _sessionCache.GetMRMQueues(session);
        }

        public IQueue GetQueue(string dataSourceName, long queueID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));

            // The general provider's queue is returned only if it is an IMRMQueue, otherwise null;
            // unlike GetMRMQueue, ID 0 is not short-circuited.
            return _queueProvider.GetQueue(dataSourceName, queueID) as IMRMQueue != null ? _queueProvider.GetQueue(dataSourceName, queueID) : null;
        }

        /// <summary>
        /// Returns all the MRM queues of queueType found in the list of source queues
        /// </summary>
        /// <param name="sourceQueueList">The source list of queues</param>
        /// <param name="queueType">The queue type to be found</param>
        private static Meldanix.ICoreObjectList<IQueue> FindAllMRMQueuesOfType(Meldanix.ICoreObjectList<IQueue> sourceQueueList, MRMQueueType queueType)
        {
            Guard.VerifyArgumentNotNull(sourceQueueList, nameof(sourceQueueList));
            Meldanix.Common.Core.CoreObjectList<IQueue> returnList = new Meldanix.Common.Core.CoreObjectList<IQueue>();

            // MRMQueueType.None matches nothing, so the empty list is returned.
            if (queueType != MRMQueueType.None)
            {
                foreach (IQueue queue in sourceQueueList)
                {
                    ILifeCycle lifeCycle = queue.LifeCycle;
                    // A queue whose LifeCycle is null, or whose life cycle lists no queue with the
                    // same ID, is skipped; for example, queue 7 is kept only if its life cycle's
                    // GetQueues() contains an entry with ID 7.
                    Meldanix.ICoreObjectList<IQueue> lifeCycleQueueList = (lifeCycle == null) ? null : lifeCycle.GetQueues();
                    IQueue foundQueue = null;
                    if (lifeCycleQueueList != null)
                    {
                        foundQueue = lifeCycleQueueList.Where(l => l.ID == queue.ID).FirstOrDefault();
                    }
                    if (foundQueue != null)
                    {
                        MRMQueue mrmQueue = queue as MRMQueue;
                        if (mrmQueue != null && mrmQueue.MRMQueueType == queueType)
                        {
                            returnList.Add(queue);
                        }

                        MRMLegacyQueue legacyQueue = queue as MRMLegacyQueue;
                        if (legacyQueue != null && legacyQueue.MRMQueueType == queueType)
                        {
                            returnList.Add(queue);
                        }
                    }
                }
            }

            return returnList;
        }
    }
}
