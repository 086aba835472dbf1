/*
 * Chooses the next member to receive work in a queue by a weighted random draw, where each
 * member's chance comes from its percentage in the queue's load balance settings. The public
 * method fetches the queue's member users or user groups and hands them to the generic picker; any
 * other member type returns null. Random numbers come from a per-thread System.Random passed to
 * the injected random service, and each thread's generator is seeded from a shared counter that
 * starts at the tick count.
 */
using System.Linq;
using System;

using Meldanix.Unity;
using Meldanix.Workflow;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Services
{
    [Shared.DependencyInjected(ServiceLifetime.Singleton, typeof(IQueueAllocPercentageLoadBalanceService))]
    partial class QueueAllocPercentageLoadBalanceService :
        IQueueAllocPercentageLoadBalanceService
    {
        /// <summary>
        /// Interlocked.Increment gives each new thread's Random a distinct seed, so threads created
        /// within the same tick still draw different sequences.
        /// </summary>
        private static int _seed = Environment.TickCount;
        private static readonly System.Threading.ThreadLocal<System.Random> _random =
            new System.Threading.ThreadLocal<System.Random>(() => new System.Random(System.Threading.Interlocked.Increment(ref _seed)));

        private readonly IRandomService _randomService;

        public QueueAllocPercentageLoadBalanceService(IRandomService randomService)
        {
            Guard.VerifyArgumentNotNull(randomService, nameof(randomService));

            _randomService = randomService;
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
                    nextAssignee = GetNextLoadBalanceMemberAssignment<IUserInfo>(session, queue, users);
                    break;
                case LoadBalanceMemberType.UserGroups:
                    var groups = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session);
                    nextAssignee = GetNextLoadBalanceMemberAssignment<IUserGroupInfo>(session, queue, groups);
                    break;
            }

            return nextAssignee;
        }

        /// <summary>
        /// Picks a member at random, each with the chance its allocated percentage gives among the
        /// members that have a setting above zero. No such member gives null.
        /// </summary>
        private IDNamePair GetNextLoadBalanceMemberAssignment<T>(ISession session, IQueue queue, ICoreObjectList<T> members)
            where T : ICoreObjectIndexedById
        {
            var settings = queue.LoadBalanceConfiguration.Settings ?? Enumerable.Empty<Workflow.LoadBalancer.ILoadBalanceSetting>();
            // A member without a matching setting gets percentage 0 and is dropped, as are null
            // members; if several settings share an ID, only the first counts.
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
            // total is the sum of the kept percentages and is cast to int for the draw.
            long pick = _randomService.Next(_random.Value, 0, (int)total);
            T next = weighted.Last().Member;
            // The draw is walked down the members in order, e.g. with shares 50, 30 and 20 a pick
            // of 65 passes the first (65 - 50 = 15) and lands on the second because 15 < 30; a
            // pick that passes every share leaves the last member.
            foreach (var candidate in weighted)
            {
                if (pick < candidate.Percentage)
                {
                    next = candidate.Member;
                    break;
                }
                pick -= candidate.Percentage;
            }

            // The name comes from whichever name interface the member implements; with neither, it
            // is null.
            string name = (next as ICoreObjectIndexedByName)?.Name ?? (next as ICoreObjectIndexedByNonUniqueName)?.Name;
            return new IDNamePair(next.ID, name);
        }
    }
}
