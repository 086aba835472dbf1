using System;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Workflow helpers shared by the task type services.
    /// </summary>
    public static class WorkflowUtils
    {
        /// <summary>
        /// The content type a task names when it runs on every kind of work item.
        /// </summary>
        public const WorkItemType ANY_WORK_ITEM_TYPE = WorkItemType.All;

        // Marks the last byte of a built-in task type ID, so an action and a rule of the same number
        // get different IDs. Add-in IDs are told apart by their bytes 4 to 14, which built-in IDs
        // leave zero (see Meldanix.Workflow.Core.WorkflowUtils.IsAddInActionOrRuleTypeID).
        private const byte ACTION_TYPE_MARK = 1;
        private const byte RULE_TYPE_MARK = 2;

        /// <summary>
        /// The task type ID of a built-in action type: its number in the first four bytes.
        /// </summary>
        public static Guid GetActionTypeID(this ActionType actionType)
        {
            return new Guid((int)actionType, 0, 0, 0, 0, 0, 0, 0, 0, 0, ACTION_TYPE_MARK);
        }

        /// <summary>
        /// The task type ID of a built-in rule type: its number in the first four bytes.
        /// </summary>
        public static Guid GetRuleTypeID(this RuleType ruleType)
        {
            return new Guid((int)ruleType, 0, 0, 0, 0, 0, 0, 0, 0, 0, RULE_TYPE_MARK);
        }

        /// <summary>
        /// Whether an approval role's external SQL may run: a SELECT statement, or an EXEC of a
        /// stored procedure whose name begins with WAM (ExternalConfigSQL's rule).
        /// </summary>
        public static bool ValidateApprovalRoleSQL(string sql)
        {
            string[] words = (sql ?? string.Empty).Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return false;
            }
            if (words[0].Equals("SELECT", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return (words[0].Equals("EXEC", StringComparison.OrdinalIgnoreCase) || words[0].Equals("EXECUTE", StringComparison.OrdinalIgnoreCase))
                && words.Length > 1
                && words[1].TrimStart('[').StartsWith("WAM", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether a queue's stored type number (lcstate.queuetype) marks it load balanced.
        /// </summary>
        public static bool IsQueueLoadBalanced(this long queueType)
        {
            return (queueType & (long)Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalanced) != 0;
        }

        /// <summary>
        /// The balancing kind a queue's stored type number selects in its load balance type bits;
        /// a queue that is not load balanced, or whose bits name no kind the workflow core runs,
        /// gives None.
        /// </summary>
        public static Meldanix.Workflow.LoadBalancer.LoadBalanceType GetQueueLoadBalanceType(this long queueType)
        {
            if (!queueType.IsQueueLoadBalanced())
                return Meldanix.Workflow.LoadBalancer.LoadBalanceType.None;
            switch ((Meldanix.Workflow.DatabaseFlags.QueueTypeFlags)(queueType & (long)Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalanceTypeMask))
            {
                case Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalanceInOrder: return Meldanix.Workflow.LoadBalancer.LoadBalanceType.InOrder;
                case Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalancePriority: return Meldanix.Workflow.LoadBalancer.LoadBalanceType.Priority;
                case Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalanceRulesBased: return Meldanix.Workflow.LoadBalancer.LoadBalanceType.RulesBased;
                case Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalanceShortestQueue: return Meldanix.Workflow.LoadBalancer.LoadBalanceType.ShortestQueue;
                case Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalanceAllocatedPercentage: return Meldanix.Workflow.LoadBalancer.LoadBalanceType.AllocatedPercentage;
                case Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalanceKeywordBased: return Meldanix.Workflow.LoadBalancer.LoadBalanceType.KeywordBased;
                case Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalanceMatchKWToUseName: return Meldanix.Workflow.LoadBalancer.LoadBalanceType.MatchKeywordToUserName;
                default: return Meldanix.Workflow.LoadBalancer.LoadBalanceType.None;
            }
        }

        /// <summary>
        /// The kind of member a queue's stored type number balances to (its two member bits: user
        /// groups, users, or both for roles); no bit set gives None.
        /// </summary>
        public static Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType GetQueueLoadBalanceMemberType(this long queueType)
        {
            switch ((Meldanix.Workflow.DatabaseFlags.QueueTypeFlags)(queueType & (long)Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalancedByMask))
            {
                case Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalancedByUsers: return Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Users;
                case Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalancedByUserGroups: return Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.UserGroups;
                case Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalancedByRoles: return Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Roles;
                default: return Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.None;
            }
        }
    }
}
