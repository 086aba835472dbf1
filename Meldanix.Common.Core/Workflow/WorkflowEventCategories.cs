namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The categories of the workflow events the core raises (the WorkflowEventCategory of an event originator).
    /// </summary>
    public enum WorkflowEventCategories : long
    {
        OnCreateObject = 1,
        ItemLeftQueue = 2,
        OwnershipChanged = 3,
        OnAssignmentChanged = 4,
        WatermarkLimitReached = 5,
    }
}
