/*
 * Input for creating a rule, with the rule's own flags plus settings for its true and false
 * branches.
 */
namespace Meldanix.Workflow.Cca.Api.Models
{
    public class CreateRuleModel
    {
        public string Name { get; set; } = string.Empty;
        public bool IsEnabled { get; set; } = true;
        public bool IsDebugBreakpointEnabled { get; set; }
        public bool IsLogExecutionEnabled { get; set; }

        /// <summary>
        /// Both branch models start non-null with their own defaults, so callers can set branch
        /// fields directly.
        /// </summary>
        public CreateRuleOnTrueFalseModel OnTrueTaskList { get; set; } = new CreateRuleOnTrueFalseModel();
        public CreateRuleOnTrueFalseModel OnFalseTaskList { get; set; } = new CreateRuleOnTrueFalseModel();
    }
}
