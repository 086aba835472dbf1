using System.Linq;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Services
{
    partial class QueueInOrderLoadBalanceService
    {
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
            var candidates = (members ?? Enumerable.Empty<T>())
                .Where(o => o != null && (loggedInUsers == null || loggedInUsers.Find(o.ID) != null))
                .ToList();
            if (candidates.Count == 0)
            {
                return null;
            }

            long lastAssignedID = _dataAccess.GetLastAssignedForQueue(session.DataSourceName, queue.LifeCycleID, queue.ID);
            int lastIndex = candidates.FindIndex(o => o.ID == lastAssignedID);
            T next = candidates[(lastIndex + 1) % candidates.Count];

            _dataAccess.UpdateLastAssignedForQueue(session.DataSourceName, queue.LifeCycleID, queue.ID, next.ID);

            string name = (next as ICoreObjectIndexedByName)?.Name ?? (next as ICoreObjectIndexedByNonUniqueName)?.Name;
            return new IDNamePair(next.ID, name);
        }
    }
}
