/*
 * Input for creating a task list; unlike the other create models it carries an Id. InSystemTaskId
 * stays null and BreakOn stays Never unless set.
 */
namespace Meldanix.Workflow.Cca.Api.Models
{
    public class CreateTaskListModel
    {
        public long Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public string HelpText { get; set; } = string.Empty;

        public long? InSystemTaskId { get; set; }

        public BreakOn BreakOn { get; set; }
        public bool IsEnabled { get; set; } = true;
        public bool IsDebugBreakpointEnabled { get; set; }
        public bool IsLogExecutionEnabled { get; set; }
    }
}
