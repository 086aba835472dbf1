namespace Meldanix.Workflow.Tasks.Actions.RemoveUserAssignment
{
    /// <summary>
    /// Whose assignment the "Remove user assignment" task removes, stored as "Assignment Type".
    /// 0 is an unset type; All is only shown to the designer for the remove-all task types.
    /// </summary>
    public enum AssignmentType : long
    {
        None = 0,
        /// <summary>The user running the task.</summary>
        CurrentUser = 1,
        Current = CurrentUser,
        /// <summary>The user is picked through a suspended task.</summary>
        PromptForUser = 2,
        AssignmentControlAssessment = PromptForUser,
        /// <summary>The user, user group or role stored with the task.</summary>
        SelectedUser = 3,
        /// <summary>Every assignment.</summary>
        All = 4,
    }
}
