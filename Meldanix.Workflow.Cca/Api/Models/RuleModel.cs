/*
 * API view of a rule, built by Create from a Rule whose two branch objects are each turned into a
 * RuleOnTrueFalseModel.
 */
namespace Meldanix.Workflow.Cca.Api.Models
{
    public class RuleModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public long? InSystemTaskId { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsDebugBreakpointEnabled { get; set; }
        public bool IsLogExecutionEnabled { get; set; }

        public RuleOnTrueFalseModel OnTrueTaskList { get; set; }
        public RuleOnTrueFalseModel OnFalseTaskList { get; set; }

        /// <summary>
        /// Copies the rule's own fields directly and hands each branch to
        /// RuleOnTrueFalseModel.Create, so the branch models take their Id, HelpText and flags from
        /// the rule's OnTrueTaskList and OnFalseTaskList.
        /// </summary>
        internal static RuleModel Create(Rule rule)
        {
            return new RuleModel()
            {
                Id = rule.Id,
                Name = rule.Name,
                InSystemTaskId = rule.InSystemTaskId,
                IsEnabled = rule.IsEnabled,
                IsDebugBreakpointEnabled = rule.IsDebugBreakpointEnabled,
                IsLogExecutionEnabled = rule.IsLogExecutionEnabled,
                OnTrueTaskList = RuleOnTrueFalseModel.Create(rule.OnTrueTaskList),
                OnFalseTaskList = RuleOnTrueFalseModel.Create(rule.OnFalseTaskList),
            };
        }
    }
}
