using System.Globalization;
using System.Linq;
using Meldanix.Common;
using Meldanix.Providers;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Services
{
    /// <summary>
    /// Service which performs priority based load balance operations.
    /// </summary>
    [DependencyInjectedAttribute(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IQueuePriorityLoadBalanceService))]
    internal partial class QueuePriorityLoadBalanceService : IQueuePriorityLoadBalanceService
    {
        /// <summary>
        /// Constructs and initializes a new instance of the QueuePriorityLoadBalanceService class.
        /// Used by dependency injection.
        /// </summary>
        public QueuePriorityLoadBalanceService()
        {
        }

        /// <summary>
        /// Priority is passed on unchecked, so any value, zero or negative included, reaches the
        /// member overload. An unsupported member type returns null.
        /// </summary>
        public IDNamePair GetNextLoadBalanceMemberAssignment(ISession session, IQueue queue, long priority)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));
            Guard.DoNotVerify(priority);

            IDNamePair idNamePair = null;

            switch (queue.LoadBalanceMemberType)
            {
                case Workflow.LoadBalancer.LoadBalanceMemberType.Users:
                {
                    var users = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session);
                    idNamePair = GetNextLoadBalanceMemberAssignment(session, queue, users, priority);
                    break;
                }
                case Workflow.LoadBalancer.LoadBalanceMemberType.UserGroups:
                {
                    var userGroups = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session);
                    idNamePair = GetNextLoadBalanceMemberAssignment(session, queue, userGroups, priority);
                    break;
                }
            }

            return idNamePair;
        }

        /// <summary>
        /// The member of the first setting, in the queue's setting order, whose priority rule (the
        /// operator against the priority stored as the setting's keyword value) the item's
        /// priority meets. Settings whose member is not in the list are skipped; no match gives
        /// null.
        /// </summary>
        private IDNamePair GetNextLoadBalanceMemberAssignment<T>(ISession session, IQueue queue, ICoreObjectList<T> members, long priority)
            where T : ICoreObjectIndexedById
        {
            if (members == null)
            {
                return null;
            }

            foreach (var setting in queue.LoadBalanceConfiguration.Settings ?? Enumerable.Empty<Workflow.LoadBalancer.ILoadBalanceSetting>())
            {
                if (!long.TryParse(setting.KeywordValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out long settingPriority)
                    || !LoadBalanceOperatorComparison.Matches(setting.KeyOperator, priority.CompareTo(settingPriority)))
                {
                    continue;
                }

                T member = members.Find(setting.ID);
                if (member != null)
                {
                    string name = (member as ICoreObjectIndexedByName)?.Name ?? (member as ICoreObjectIndexedByNonUniqueName)?.Name;
                    return new IDNamePair(member.ID, name);
                }
            }

            return null;
        }
    }
}
