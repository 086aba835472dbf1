/*
 * Answers queue questions for a session: whether the user holds a privilege, whether a
 * load-balanced queue may be reassigned or rebalanced (with a reason message when not), the name
 * of a deleted queue, which document types a queue holds, and whether a queue user option applies.
 * Queue lookups and data queries go through a queue provider and queue data access that are
 * resolved from the service provider on first use rather than at construction. The rebalance check
 * builds on the reassign check, so its failure message comes from whichever check fails first.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.DependencyInjection;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Logging.Audit;
using Meldanix.Logging.Legacy;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core.Services
{
    /// <summary>
    /// Service to manage queue operations.
    /// </summary>
    [DependencyInjectedAttribute(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IQueueService))]
    internal class QueueService : IQueueService
    {
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Per data source cache; only its deleted queue lists are read here.
        /// </summary>
        private readonly IDataSourceCache _dataSourceCache;
        private readonly Lazy<IQueueProvider> _queueProvider;
        private readonly Lazy<IQueueDataAccess> _queueDataAccess;

        public QueueService(IServiceProvider serviceProvider, IDataSourceCache dataSourceCache)
        {
            Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
            Guard.VerifyArgumentNotNull(dataSourceCache, nameof(dataSourceCache));

            _serviceProvider = serviceProvider;
            _dataSourceCache = dataSourceCache;

            // Resolution is deferred until first use; with PublicationOnly, concurrent first calls
            // may each resolve a service, but only the first finished value is kept and returned
            // afterwards.
            _queueProvider = new Lazy<IQueueProvider>(() => _serviceProvider.GetRequiredService<IQueueProvider>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
            _queueDataAccess = new Lazy<IQueueDataAccess>(() => _serviceProvider.GetRequiredService<IQueueDataAccess>(), System.Threading.LazyThreadSafetyMode.PublicationOnly);
        }

        public bool CanUser(ISession session, long queueID, QueuePrivileges privilege)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            // Zero is accepted here, while the deleted-name and user option methods require a
            // queue ID above zero.
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));

            IQueue queue = _queueProvider.Value.GetQueue(session, queueID);
            // The lookup comes before the None check, so a queue that cannot be found gives false
            // even when no privilege is asked for.
            if (queue == null)
            {
                return false;
            }

            if (privilege == QueuePrivileges.None)
            {
                // Nothing to check.
                return true;
            }

            return FlagUtility.IsFlagSet(queue.GetPrivileges(session), privilege);
        }

        /// <summary>
        /// Method to check if the user can perform a reassignment/rebalance operations
        /// </summary>
        /// <param name="session"></param>
        /// <param name="queue">Queue to query</param>
        /// <param name="errormsg">error reason</param>
        public bool CanUserRebalance(ISession session, IQueue queue, out string errormsg)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            bool canRebalance = false;
            errormsg = string.Empty;

            // Rebalancing requires everything reassigning does; when reassigning fails, its
            // message is passed through unchanged.
            if (CanUserReassign(session, queue, out errormsg))
            {
                // Such queues pass the reassign check but are still refused rebalancing, with a
                // message naming the queue.
                if (queue.LoadBalanceType == LoadBalanceType.MatchKeywordToUserName)
                {
                    errormsg = String.Format("Queue {0} is Match Keyword to User Name Load Balanced and cannot rebalance items", queue.ToString());
                }
                else
                {
                    canRebalance = true;
                }
            }
            
            return canRebalance;
        }

        /// <summary>
        /// Method to check if the user can reassign a Load Balanced Queue
        /// </summary>
        /// <param name="session"></param>
        /// <param name="queue">Queue to query</param>
        /// <param name="errormsg">error reason</param>
        public bool CanUserReassign(ISession session, IQueue queue, out string errormsg)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            bool canReassign = false;
            errormsg = string.Empty;
            
            // Checks run in order, so a queue that is not load balanced reports that reason
            // whatever the user's privileges.
            if(queue.LoadBalanceType == LoadBalanceType.None)
            {
                errormsg = String.Format("Queue {0} is not a load balancing queue", queue.ToString());
            } 
            else if(!queue.GetPrivileges(session).HasFlag(QueuePrivileges.LoadBalanceAdmin))
            {
                errormsg = "User does not have the Load Balance Administration Privilege for Queue " + queue.ToString();
            }
            else 
            {
                canReassign = true;
            }
            
            return canReassign;
        }

        public string GetNameForDeletedQueue(string dataSourceName, long queueID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(queueID, nameof(queueID));

            // Searches the cached deleted queue list of the named data source by ID; an ID that is
            // not found gives an empty string, never null.
            IWFDeletedItem queue = _dataSourceCache.GetDeletedQueues(dataSourceName).Find(queueID);
            if (queue != null)
            {
                return queue.Name;
            }
            return String.Empty;
        }

        public IEnumerable<long> GetContainedDocumentTypeIDs(ISession session, IQueue queue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            IEnumerable<long> documentTypes;
            // The queue's life cycle kind decides which of the two contained document type queries
            // is run.
            if (queue.LifeCycle.IsUnityLifeCycle)
            {
                documentTypes = _queueDataAccess.Value.GetUnityContainedDocumentTypes(session.DataSourceName, queue.ID);
            }
            else
            {
                documentTypes = _queueDataAccess.Value.GetLegacyContainedDocumentTypes(session.DataSourceName, queue.ID);
            }

            return documentTypes;
        }

        /// <summary>
        /// Method to determine whether a queue user option is set (not set by blocking) for a specified queue.
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="option">Queue user option to test for turned on (set)</param>
        /// <param name="queueId">Queue to test against</param>
        /// <returns>On or Off status of specified user option for specified queue</returns>
        public bool IsQueueUserOptionSet(ISession session, QueueUserOption option, long queueId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(queueId, nameof(queueId));

            // Both services here are resolved through the static ServiceProvider on each call, not
            // through the lazy fields above.
            bool setOption = ServiceProvider.GetRequiredService<IQueueDataAccess>().IsQueueUserOptionSet(session.DataSourceName, option, queueId, session.User.ID);
            IQueue queue = ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(session, queueId);

            // Only honor the user setting option
            // (which might detect a blocked usage of that option) if the user can change the setting.
            if (setOption && queue != null)
            {
                // A stored setting counts only if the user can still set this option for the
                // queue, hidden queues included; if the queue is not found, the stored value is
                // returned as is, and an unset option is always false.
                return queue.CanUserSetQueueUserOption(session, option, includeHiddenQueues: true);
            }
            return setOption;
        }
    }
}
