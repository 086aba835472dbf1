using Meldanix.Workflow;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// The content types an EIS workflow container item holds, as the work item types stored in
    /// its WFCONTENTTYPE column.
    /// </summary>
    public static class EISWorkflowContainerItemType
    {
        public const WorkItemType MessageItem = WorkItemType.EISMessageItem;
    }
}
