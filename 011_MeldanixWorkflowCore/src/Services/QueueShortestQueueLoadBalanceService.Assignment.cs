using System;
using System.Linq;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core.Services
{
    internal partial class QueueShortestQueueLoadBalanceService
    {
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
            long fewest = long.MaxValue;
            foreach (T member in (members ?? Enumerable.Empty<T>()).Where(o => o != null))
            {
                if (loggedInUsers != null && loggedInUsers.Find(member.ID) == null)
                {
                    continue;
                }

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

            if (next == null)
            {
                return null;
            }

            string name = (next as ICoreObjectIndexedByName)?.Name ?? (next as ICoreObjectIndexedByNonUniqueName)?.Name;
            return new IDNamePair(next.ID, name);
        }
    }
}
