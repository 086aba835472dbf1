namespace Meldanix.Core.Workflow.Tasks.Configuration.AccountsPayable.Actions.NotifyDataModification
{
    /// <summary>
    /// Implicit values are Create = 0, Update = 1 and Delete = 2, so keep the order when adding
    /// members.
    /// </summary>
    public enum DataModificationOperationType : long
    {
        Create,

        Update,

        Delete,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        PostNew = 3,
        PutUpdate = 4,
    }
}
