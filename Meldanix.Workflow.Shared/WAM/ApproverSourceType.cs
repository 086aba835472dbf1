namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Where a task takes the approver it adds from (task configuration "ApproverType").
    /// </summary>
    public enum ApproverSourceType : long
    {
        User = 0,
        Role = 1,
        Prompt = 2,
        WorkflowRules = 3
    }
}
