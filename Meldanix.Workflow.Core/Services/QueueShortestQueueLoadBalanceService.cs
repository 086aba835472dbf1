/*
 * Picks the load-balance member with the fewest items currently assigned in a queue. The public
 * method first chooses how to count: legacy queues count documents, other queues count work items.
 * It then fetches the users, user groups or roles configured as members and scans them with that
 * counter, one count query per member. Users can be limited to those currently logged in when the
 * queue assigns to logged-in users only; groups and roles are never filtered that way. Any other
 * member type, or a scan with no eligible member, gives null.
 */
using System.Linq;
using System;

using Meldanix.Common;
using Meldanix.Providers;
using Meldanix.Unity;
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core.Services
{
    /// <summary>
    /// Service which performs shortest queue load balance operations.
    /// </summary>
    [DependencyInjectedAttribute(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IQueueShortestQueueLoadBalanceService))]
    internal partial class QueueShortestQueueLoadBalanceService : IQueueShortestQueueLoadBalanceService
    {
        #region Private Fields
        /// <summary>
        /// Source of the logged-in user list used to filter user members.
        /// </summary>
        private readonly ICachedUserInfoProvider _cachedUserInfoProvider;
        #endregion

        /// <summary>
        /// Constructs and initializes a new instance of the QueueShortestQueueLoadBalanceService class.
        /// Used by dependency injection.
        /// </summary>
        public QueueShortestQueueLoadBalanceService(ICachedUserInfoProvider cachedUserInfoProvider)
        {
            Guard.VerifyArgumentNotNull(cachedUserInfoProvider, nameof(cachedUserInfoProvider));
            _cachedUserInfoProvider = cachedUserInfoProvider;
        }

        public IDNamePair GetNextLoadBalanceMemberAssignment(ISession session, IQueue queue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queue, nameof(queue));

            IDNamePair idNamePair = null;
            Func<ISession, QueueQuerySettings, long> getQueueWIsCountMethod;
            // The counter is fixed once here so the generic scan can count items without knowing
            // the queue kind.
            if (queue is ILegacyQueue)
            {
                getQueueWIsCountMethod = (sessionIn, querySettingsIn) => ((ILegacyQueue)queue).GetDocumentCount(sessionIn, querySettingsIn);
            }
            else
            {
                getQueueWIsCountMethod = (sessionIn, querySettingsIn) => queue.GetWorkItemCount(sessionIn, querySettingsIn);
            }

            switch (queue.LoadBalanceMemberType)
            {
                case LoadBalanceMemberType.Users:
            {
                var users = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session);
                // Null means no filter; a list is fetched only when the queue assigns to logged-in
                // users only.
                var loggedInUsers = queue.AssignToLoggedInUsersOnly ? _cachedUserInfoProvider.GetLoggedInUsers(session) : null;
                    idNamePair = GetNextLoadBalanceMemberAssignment(session, queue, QueueQueryListType.UsersOnly, users, loggedInUsers, getQueueWIsCountMethod);
                    break;
            }
                case LoadBalanceMemberType.UserGroups:
                {
                    var userGroups = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session);
                    idNamePair = GetNextLoadBalanceMemberAssignment(session, queue, QueueQueryListType.GroupsOnly, userGroups, loggedInUsers: null, getWIsCountMethod: getQueueWIsCountMethod);
                    break;
                }
                case LoadBalanceMemberType.Roles:
                {
                    var roles = queue.LoadBalanceConfiguration.GetLoadBalancedMemberRoles(session);
                    idNamePair = GetNextLoadBalanceMemberAssignment(session, queue, QueueQueryListType.RolesOnly, roles, loggedInUsers: null, getWIsCountMethod: getQueueWIsCountMethod);
                    break;
                }
            }

            return idNamePair;
        }

        /// <summary>
        /// Picks the member with the fewest items assigned in this queue, counted with the given
        /// counter over the list type's assignments; ties go to the member listed first. With a
        /// logged-in list only the members on it take part. No member gives null.
        /// </summary>
        private IDNamePair GetNextLoadBalanceMemberAssignment<T>(ISession session, IQueue queue, QueueQueryListType listType,
            ICoreObjectList<T> members, ICoreObjectList<IUserInfo> loggedInUsers, Func<ISession, QueueQuerySettings, long> getWIsCountMethod)
            where T : ICoreObjectIndexedById
        {
            T next = default(T);
            // Starting at long.MaxValue lets the first eligible member win on any lower count, and
            // the strict comparison below keeps the earlier member on ties: counts 3, 1, 1 pick
            // the second member.
            long fewest = long.MaxValue;
            // A null member list is treated as empty and null entries are skipped.
            foreach (T member in (members ?? Enumerable.Empty<T>()).Where(o => o != null))
            {
                // With a logged-in list, a member not found in it takes no part.
                if (loggedInUsers != null && loggedInUsers.Find(member.ID) == null)
                {
                    continue;
                }

                // The count covers only this member's assignments of the given list type, and it
                // is not narrowed by security keywords.
                long count = getWIsCountMethod(session, new QueueQuerySettings
                {
                    ListType = listType,
                    AssigneeID = member.ID,
                    RespectSecurityKeywords = false
                });
                if (count < fewest)
                {
                    fewest = count;
                    next = member;
                }
            }

            // Reached when no member was eligible, for example an empty list or no member logged
            // in.
            if (next == null)
            {
                return null;
            }

            // The name comes from whichever name interface the member implements, and stays null
            // if it implements neither.
            string name = (next as ICoreObjectIndexedByName)?.Name ?? (next as ICoreObjectIndexedByNonUniqueName)?.Name;
            return new IDNamePair(next.ID, name);
        }
    }
}
