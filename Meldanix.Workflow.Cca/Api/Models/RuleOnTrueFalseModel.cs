/*
 * API view of one branch of a rule, copied field by field from a RuleOnTrueFalse by Create.
 */
namespace Meldanix.Workflow.Cca.Api.Models
{
    public class RuleOnTrueFalseModel
    {
        public long Id { get; set; }
        public string HelpText { get; set; }
        public long? InSystemTaskId { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsDebugBreakpointEnabled { get; set; }
        public bool IsLogExecutionEnabled { get; set; }

        /// <summary>
        /// RuleModel.Create calls this once for the true branch and once for the false branch.
        /// Unlike CreateRuleOnTrueFalseModel, the result has an Id and InSystemTaskId but no
        /// BreakOn.
        /// </summary>
        internal static RuleOnTrueFalseModel Create(RuleOnTrueFalse ruleOnTrueFalse)
        {
            return new RuleOnTrueFalseModel()
            {
                Id = ruleOnTrueFalse.Id,
                HelpText = ruleOnTrueFalse.HelpText,
                InSystemTaskId = ruleOnTrueFalse.InSystemTaskId,
                IsEnabled = ruleOnTrueFalse.IsEnabled,
                IsDebugBreakpointEnabled = ruleOnTrueFalse.IsDebugBreakpointEnabled,
                IsLogExecutionEnabled = ruleOnTrueFalse.IsLogExecutionEnabled,
            };
        }
    }
}
