/*
 * Resolves IQueueLoadBalanceService from the service provider and asks it for the next assignee of
 * queues built from proxies. The helpers give every queue the same members, Ann (1), Bob (2) and
 * Cy (3), matched to percentage shares and keyword rules by ID. They also build work items that
 * carry a single keyword. One test covers allocated-percentage queues, and the other two cover
 * keyword queues, including how currency amounts are read under the current culture.
 */
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Common.Core;
using Meldanix.Keywords;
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

        /// <summary>
        /// A share ties a member ID to its percentage, both answered as longs.
        /// </summary>
        private static ILoadBalanceSetting Share(long id, long percentage) =>
            Fakes.Of<ILoadBalanceSetting>((member, args) => member == "get_ID" ? id : member == "get_Percentage" ? (object)percentage : null);

        /// <summary>
        /// A keyword rule for member id: the item's keyword of type keywordTypeId is compared with
        /// value using op.
        /// </summary>
        private static ILoadBalanceSetting Rule(long id, long keywordTypeId, OperatorType op, string value) =>
            Fakes.Of<ILoadBalanceSetting>((member, args) => member == "get_ID" ? id : member == "get_KeywordTypeID" ? keywordTypeId
                : member == "get_KeyOperator" ? op : member == "get_KeywordValue" ? (object)value : null);

        /// <summary>
        /// The item reaches its keyword through IWorkItemInQueue.WorkItem and then
        /// IWorkItemWithKeywords.Keywords; the data type defaults to LargeNumeric, so values
        /// compare as numbers.
        /// </summary>
        private static IWorkItemInQueue ItemWithKeyword(long keywordTypeId, string value, KeywordDataType dataType = KeywordDataType.LargeNumeric)
        {
            var type = Fakes.Of<IKeywordType>((member, args) => member == "get_ID" ? (object)keywordTypeId : null);
            var keyword = Fakes.Of<IKeyword>((member, args) => member == "get_KeywordType" ? type
                : member == "get_DataType" ? dataType : member == "get_LocalizedStringWithoutSecurityMasking" ? (object)value : null);
            var item = Fakes.Of<IWorkItemWithKeywords>((member, args) => member == "get_Keywords" ? new CoreObjectList<IKeyword> { keyword } : null);
            return Fakes.Of<IWorkItemInQueue>((member, args) => member == "get_WorkItem" ? item : null);
        }

        /// <summary>
        /// Unless a type is given, a queue is an allocated-percentage queue.
        /// </summary>
        private static IQueue Queue(LoadBalanceMemberType memberType, params ILoadBalanceSetting[] shares)
            => Queue(LoadBalanceType.AllocatedPercentage, memberType, shares);

        private static IQueue Queue(LoadBalanceType type, LoadBalanceMemberType memberType, params ILoadBalanceSetting[] shares)
        {
            var users = new CoreObjectList<IUserInfo> { User(1, "Ann"), User(2, "Bob"), User(3, "Cy") };
            // Settings returns the array exactly as passed, so a queue with no shares passes an
            // empty array.
            var configuration = Fakes.Of<IQueueLoadBalanceConfiguration>((member, args) =>
                member == "GetLoadBalancedMemberUsers" ? users : member == "get_Settings" ? (object)shares : null);
            return Fakes.Of<IQueue>((member, args) =>
                member == "get_LoadBalanceType" ? type :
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
            // Collects distinct picks; over twenty calls, any other eligible member would have
            // repeated chances to appear.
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

        [Fact]
        public void AKeywordQueueAssignsTheFirstMemberWhoseRuleTheItemsKeywordMeets()
        {
            var loadBalancing = ServiceProvider.GetRequiredService<IQueueLoadBalanceService>();
            var session = Fakes.Of<ISession>();
            // Amounts (keyword type 7) over 100 go to Ann, the others to Bob; numbers compare as
            // numbers ("50" is less than "100").
            IQueue queue = Queue(LoadBalanceType.Keyword, LoadBalanceMemberType.Users,
                Rule(1, 7, OperatorType.GreaterThan, "100"), Rule(2, 7, OperatorType.LessThanOrEqual, "100"));

            // 150 > 100 meets Ann's rule, which comes first.
            Assert.Equal("Ann", loadBalancing.GetNextLoadBalanceMemberAssignment(session, queue, ItemWithKeyword(7, "150")).Name);
            // 50 fails Ann's greater-than rule and meets Bob's, since 50 ≤ 100.
            Assert.Equal("Bob", loadBalancing.GetNextLoadBalanceMemberAssignment(session, queue, ItemWithKeyword(7, "50")).Name);
            // No rule names keyword type 8, so no member is returned.
            Assert.Null(loadBalancing.GetNextLoadBalanceMemberAssignment(session, queue, ItemWithKeyword(8, "50")));
        }

        [Fact]
        public void AKeywordQueueReadsCurrencyAmountsInTheUsersCulture()
        {
            var loadBalancing = ServiceProvider.GetRequiredService<IQueueLoadBalanceService>();
            var session = Fakes.Of<ISession>();
            IQueue queue = Queue(LoadBalanceType.Keyword, LoadBalanceMemberType.Users,
                Rule(1, 7, OperatorType.GreaterThan, "100"), Rule(2, 7, OperatorType.LessThanOrEqual, "100"));

            // In German "5,50" is five and a half, so the amount goes to Bob.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The culture saved just above is restored in finally, so later code on this thread
            // does not run under de-DE.
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal("Bob", loadBalancing.GetNextLoadBalanceMemberAssignment(session, queue, ItemWithKeyword(7, "5,50", KeywordDataType.Currency)).Name);
                // In de-DE the period groups thousands, so "1.234,50" is 1234.5, which is over 100
                // and goes to Ann.
                Assert.Equal("Ann", loadBalancing.GetNextLoadBalanceMemberAssignment(session, queue, ItemWithKeyword(7, "1.234,50", KeywordDataType.Currency)).Name);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
