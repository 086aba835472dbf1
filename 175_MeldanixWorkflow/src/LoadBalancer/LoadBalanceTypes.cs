namespace Meldanix.Workflow.LoadBalancer
{
    /// <summary>
    /// The numbers are stored values, so do not renumber them.
    /// </summary>
    public enum LoadBalanceMemberType : long
    {
        None = 0,
        Users = 1,
        UserGroups = 2,
        Roles = 3,
        Approvers = 4
    }

    /// <summary>
    /// This numbering is separate from the LoadBalance* bits in QueueTypeFlags, so convert between
    /// them explicitly.
    /// </summary>
    public enum LoadBalanceType : long
    {
        None = 0,
        InOrder = 1,
        Priority = 2,
        RulesBased = 3,
        ShortestQueue = 4,
        AllocatedPercentage = 5,
        KeywordBased = 6,
        MatchKeywordToUserName = 7,
        ApprovalRuleBased = 8
    }

    public enum LoadBalancingOperations
    {
        Add,
        Remove,
        RemoveAll
    }
}
