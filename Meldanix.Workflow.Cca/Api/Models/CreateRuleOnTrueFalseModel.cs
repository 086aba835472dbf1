/*
 * Settings for one branch of a new rule; it starts enabled, and BreakOn starts at Never, the
 * enum's zero value.
 */
namespace Meldanix.Workflow.Cca.Api.Models
{
    public class CreateRuleOnTrueFalseModel
    {
        public BreakOn BreakOn { get; set; }
        public string HelpText { get; set; } = string.Empty;
        public bool IsEnabled { get; set; } = true;
        public bool IsDebugBreakpointEnabled { get; set; }
        public bool IsLogExecutionEnabled { get; set; }
    }
}
