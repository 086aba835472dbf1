/*
 * Input for creating a system task. Every string except Shortcut defaults to empty; Shortcut stays
 * null unless set. IsUnity starts true, Routes starts as WorkItemKind.Document, and BreakOn starts
 * as Never.
 */
namespace Meldanix.Workflow.Cca.Api.Models
{
    public class CreateSystemTaskModel
    {
        public string Name { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public string HelpText { get; set; } = string.Empty;
        public bool IsUnity { get; set; } = true;
        public long EntityItemTypeId { get; set; }
        public WorkItemKind Routes { get; set; } = WorkItemKind.Document;
        public BreakOn BreakOn { get; set; }
        public string Shortcut { get; set; }
        public bool IsEnabled { get; set; } = true;
        public bool IsDebugBreakpointEnabled { get; set; }
        public bool IsLogExecutionEnabled { get; set; }
    }
}
