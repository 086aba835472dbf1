/*
 * Chooses the next member to receive work in a queue by rotating through the configured members in
 * order. The public method reads the queue's users, user groups or roles. For users, when the
 * queue assigns only to logged-in users, the cached list of logged-in users is passed along as a
 * filter. The generic picker reads the last assigned member ID for the data source, life cycle and
 * queue from the data access layer and writes back the new pick, so the rotation position persists
 * between calls.
 */
using System.Linq;
using Meldanix.Unity;
using Meldanix.Workflow;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Providers;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Services
{
    [Shared.DependencyInjected(ServiceLifetime.Singleton, typeof(IQueueInOrderLoadBalanceService))]
    partial class QueueInOrderLoadBalanceService :
        IQueueInOrderLoadBalanceService
    {
        private readonly IQueueLoadBalanceDataAccess _dataAccess;
        private readonly ICachedUserInfoProvider _cachedUserInfoProvider;
        public QueueInOrderLoadBalanceService(IQueueLoadBalanceDataAccess dataAccess,
             ICachedUserInfoProvider cachedUserInfoProvider)
        {
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            Guard.VerifyArgumentNotNull(cachedUserInfoProvider, nameof(cachedUserInfoProvider));

            _dataAccess = dataAccess;
            _cachedUserInfoProvider = cachedUserInfoProvider;
        }

        public IDNamePair GetNextLoadBalanceMemberAssignment(
            ISession session,
            IQueue queue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            IDNamePair nextAssignee = null;

            switch (queue.LoadBalanceMemberType)
            {
                case LoadBalanceMemberType.Users:
                    var users = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session);
                    ICoreObjectList<IUserInfo> loggedInUsers = null;

                    if (queue.AssignToLoggedInUsersOnly)
                    {
                        // Left null otherwise, which turns the filter off; groups and roles are
                        // never filtered by login.
                        loggedInUsers = _cachedUserInfoProvider.GetLoggedInUsers(session);
                    }

                    nextAssignee = GetNextLoadBalanceMemberAssignment<IUserInfo>(session, queue, users, loggedInUsers);
                    break;
                case LoadBalanceMemberType.UserGroups:
                    var groups = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session);
                    nextAssignee = GetNextLoadBalanceMemberAssignment<IUserGroupInfo>(session, queue, groups);
                    break;
                case LoadBalanceMemberType.Roles:
                    var roles = queue.LoadBalanceConfiguration.GetLoadBalancedMemberRoles(session);
                    nextAssignee = GetNextLoadBalanceMemberAssignment<IRole>(session, queue, roles);
                    break;
            }

            return nextAssignee;
        }

        /// <summary>
        /// Round robin over the members in their configured order: the member after the one last
        /// assigned in this queue, or the first when none was or it is no longer a member. With a
        /// logged-in list only the members on it take part. The pick is stored as the queue's last
        /// assigned member. No member gives null.
        /// </summary>
        private IDNamePair GetNextLoadBalanceMemberAssignment<T>(ISession session, IQueue queue, ICoreObjectList<T> members,
            ICoreObjectList<IUserInfo> loggedInUsers = null)
            where T : ICoreObjectIndexedById
        {
            // Filtering happens before the rotation, so a logged-out user is skipped and the order
            // closes up around them.
            var candidates = (members ?? Enumerable.Empty<T>())
                .Where(o => o != null && (loggedInUsers == null || loggedInUsers.Find(o.ID) != null))
                .ToList();
            if (candidates.Count == 0)
            {
                return null;
            }

            long lastAssignedID = _dataAccess.GetLastAssignedForQueue(session.DataSourceName, queue.LifeCycleID, queue.ID);
            // FindIndex gives -1 when the last assignee is not among the candidates, so (-1 + 1) %
            // n picks the first. E.g. with A, B, C and B last assigned, the pick is C; with C last
            // assigned, it wraps to A.
            int lastIndex = candidates.FindIndex(o => o.ID == lastAssignedID);
            T next = candidates[(lastIndex + 1) % candidates.Count];

            // The pick is stored before the name is resolved, so the next call continues the
            // rotation from it.
            _dataAccess.UpdateLastAssignedForQueue(session.DataSourceName, queue.LifeCycleID, queue.ID, next.ID);

            // Members that implement neither name interface get a null name.
            string name = (next as ICoreObjectIndexedByName)?.Name ?? (next as ICoreObjectIndexedByNonUniqueName)?.Name;
            return new IDNamePair(next.ID, name);
        }
    }
}
