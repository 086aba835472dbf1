namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// What happens to the load balancing assignments of work items that are added or moved to a
    /// load balanced queue.
    /// </summary>
    public enum LoadBalancingOptions : long
    {
        None = 0,
        NoAction = 1,
        Unassigned = 2,
        Attempt = 3,
        Copy = 4,
        CopyAllAssignments = 5,
        CopyCommonAssignments = 6,
        CopyNewAssignments = 7,
        CopyMatchKeywordToUserName = 8,
        UseSpecificNewWorkItem = 9,
    }
}
