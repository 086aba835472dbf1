namespace Meldanix.Workflow.Tasks.Actions.AssignToUser
{
    /// <summary>
    /// Whose assignment a prompted assignment replaces, stored as "ReplacedAssignment" and shown
    /// to the designer as "AssignmentReplacingType".
    /// </summary>
    public enum AssignmentReplacingType : long
    {
        /// <summary>No assignment is replaced.</summary>
        None = 0,
        /// <summary>The current user's assignment is replaced.</summary>
        Current = 1,
        Self = Current,
        /// <summary>All assignments are replaced.</summary>
        All = 2,
    }
}
