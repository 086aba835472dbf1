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
    }
}
