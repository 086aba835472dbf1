using RemoveAssignmentType = Meldanix.Workflow.Tasks.Actions.RemoveUserAssignment.AssignmentType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveUserAssignment
{
    /// <summary>
    /// The validation's view of the stored "AssignmentType": a stored assignee (User) or one
    /// picked when the task runs (Group, which suspends the task).
    /// </summary>
    public enum UserAssignmentType : long
    {
        Group = RemoveAssignmentType.PromptForUser,
        User = RemoveAssignmentType.SelectedUser,
    }
}
