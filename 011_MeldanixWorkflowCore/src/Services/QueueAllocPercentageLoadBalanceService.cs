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
        /// Each thread's Random gets its own seed from an incremented counter, so threads started
        /// in the same tick do not produce the same sequence.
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

        /// <summary>
        /// Handles Users and UserGroups only. Any other member type, including Roles, returns null.
        /// </summary>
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
                    // Members come from the queue's load-balance configuration for this session.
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
    }
}
