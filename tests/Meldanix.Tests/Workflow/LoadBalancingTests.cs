using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Xunit;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// Load balancing as a queue's work item assignment asks for it (UnityWorkItem, LegacyWorkflow:
    /// the service provider's IQueueLoadBalanceService, by the queue's load balance type).
    /// </summary>
    public class LoadBalancingTests
    {
        private static IUserInfo User(long id, string name) =>
            Fakes.Of<IUserInfo>((member, args) => member == "get_ID" ? id : member == "get_Name" ? (object)name : null);

        private static ILoadBalanceSetting Share(long id, long percentage) =>
            Fakes.Of<ILoadBalanceSetting>((member, args) => member == "get_ID" ? id : member == "get_Percentage" ? (object)percentage : null);

        private static IQueue Queue(LoadBalanceMemberType memberType, params ILoadBalanceSetting[] shares)
        {
            var users = new CoreObjectList<IUserInfo> { User(1, "Ann"), User(2, "Bob"), User(3, "Cy") };
            var configuration = Fakes.Of<IQueueLoadBalanceConfiguration>((member, args) =>
                member == "GetLoadBalancedMemberUsers" ? users : member == "get_Settings" ? (object)shares : null);
            return Fakes.Of<IQueue>((member, args) =>
                member == "get_LoadBalanceType" ? LoadBalanceType.AllocatedPercentage :
                member == "get_LoadBalanceMemberType" ? memberType :
                member == "get_LoadBalanceConfiguration" ? (object)configuration : null);
        }

        [Fact]
        public void AnAllocatedPercentageQueuePicksOnlyAmongTheMembersWithAShare()
        {
            var loadBalancing = ServiceProvider.GetRequiredService<IQueueLoadBalanceService>();
            var session = Fakes.Of<ISession>();

            // Ann has 0 %, Cy no setting: every pick is Bob.
            IQueue queue = Queue(LoadBalanceMemberType.Users, Share(1, 0), Share(2, 40));
            var picked = new HashSet<string>();
            for (int i = 0; i < 20; i++)
            {
                IDNamePair next = loadBalancing.GetNextLoadBalanceMemberAssignment(session, queue, null);
                picked.Add(next.ID + " " + next.Name);
            }
            Assert.Equal(new[] { "2 Bob" }, picked);

            // No member with a share, or a member type the percentage split does not serve: no one.
            Assert.Null(loadBalancing.GetNextLoadBalanceMemberAssignment(session, Queue(LoadBalanceMemberType.Users, Share(1, 0)), null));
            Assert.Null(loadBalancing.GetNextLoadBalanceMemberAssignment(session, Queue(LoadBalanceMemberType.Roles, Share(2, 40)), null));
        }
    }
}
