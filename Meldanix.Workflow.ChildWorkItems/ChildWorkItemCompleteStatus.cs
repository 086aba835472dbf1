namespace Meldanix.Workflow.ChildWorkItems
{
    /// <summary>
    /// Used for getting child work items that are in a certain complete state
    /// </summary>
    public enum ChildWorkItemCompleteStatus
    {
        /// <summary>
        /// All complete statuses
        /// </summary>
        All = 0,

        /// <summary>
        /// Is still in progress
        /// </summary>
        InProgress = 1,

        /// <summary>
        /// Child item is complete
        /// </summary>
        Complete = 2,

        /// <summary>
        /// Child item is in auto complete state because the
        /// parent item has been deleted
        /// </summary>
        ParentAutoComplete = 3,

        /// <summary>
        /// Child item is in auto complete state
        /// </summary>
        AutoComplete = 4,

        /// <summary>
        /// Item in deleted status
        /// </summary>
        Deleted = 5,

        /// <summary>
        /// Item in purged status
        /// </summary>
        Purged = 6,
        Any = 7,
        ChildComplete = 8,
        Completed = 9,
        Discarded = 10,
        Incomplete = 11,
        IsIncomplete = 12,
        ParentComplete = 13,
        Removed = 14,
        RolledBack = 15,
    }
}
