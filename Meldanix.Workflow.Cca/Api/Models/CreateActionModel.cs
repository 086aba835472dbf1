/*
 * Input for creating an action: empty name, enabled, with breakpoint and logging flags off unless
 * set.
 */
namespace Meldanix.Workflow.Cca.Api.Models
{
    public class CreateActionModel
    {
        public string Name { get; set; } = string.Empty;
        public bool IsEnabled { get; set; } = true;
        public bool IsDebugBreakpointEnabled { get; set; }
        public bool IsLogExecutionEnabled { get; set; }
    }
}
