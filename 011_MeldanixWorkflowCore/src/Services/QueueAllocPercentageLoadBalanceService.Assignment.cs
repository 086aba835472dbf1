using System.Linq;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Services
{
    partial class QueueAllocPercentageLoadBalanceService
    {
        /// <summary>
        /// Picks a member at random, each with the chance its allocated percentage gives among the
        /// members that have a setting above zero. No such member gives null.
        /// </summary>
        private IDNamePair GetNextLoadBalanceMemberAssignment<T>(ISession session, IQueue queue, ICoreObjectList<T> members)
            where T : ICoreObjectIndexedById
        {
            var settings = queue.LoadBalanceConfiguration.Settings ?? Enumerable.Empty<Workflow.LoadBalancer.ILoadBalanceSetting>();
            var weighted = (members ?? Enumerable.Empty<T>())
                .Where(o => o != null)
                .Select(o => new { Member = o, Percentage = settings.Where(s => s.ID == o.ID).Select(s => s.Percentage).FirstOrDefault() })
                .Where(o => o.Percentage > 0)
                .ToList();
            if (weighted.Count == 0)
            {
                return null;
            }

            long total = weighted.Sum(o => o.Percentage);
            long pick = _randomService.Next(_random.Value, 0, (int)total);
            T next = weighted.Last().Member;
            foreach (var candidate in weighted)
            {
                if (pick < candidate.Percentage)
                {
                    next = candidate.Member;
                    break;
                }
                pick -= candidate.Percentage;
            }

            string name = (next as ICoreObjectIndexedByName)?.Name ?? (next as ICoreObjectIndexedByNonUniqueName)?.Name;
            return new IDNamePair(next.ID, name);
        }
    }
}
