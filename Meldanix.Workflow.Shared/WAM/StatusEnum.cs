namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Selects the type of items to return:
    /// 
    /// All = All items
    /// None = All items that are not shadow items (not pending, rejected, or approvied)
    /// Pending = All items that are pending.
    /// Rejected = All items that are rejected
    /// Approved = All items that are approved.
    /// </summary>
    public enum StatusEnum : long
    {
        /// <summary>
        /// All is -1 so it sits outside the non-negative status values; None means no pending,
        /// rejected or approved status.
        /// </summary>
        All = -1,
        None = 0,
        Pending = 1,
        Rejected = 2,
        Approved = 3
    }
}
