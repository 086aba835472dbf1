namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// What an approval rule belongs to and decides: the process, the path, the level, the user,
    /// or the order (sequence) within a level.
    /// </summary>
    public enum ApprovalRuleType : long
    {
        ApprovalRule = 0,
        Path = 1,
        Level = 2,
        User = 3,
        Sequence = 4
    }
}
