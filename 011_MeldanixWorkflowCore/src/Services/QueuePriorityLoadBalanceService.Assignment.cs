using System.Globalization;
using System.Linq;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Services
{
    internal partial class QueuePriorityLoadBalanceService
    {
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
