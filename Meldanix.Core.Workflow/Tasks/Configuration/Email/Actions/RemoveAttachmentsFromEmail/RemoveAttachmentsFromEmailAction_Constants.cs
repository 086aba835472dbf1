namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.RemoveAttachmentsFromEmail
{
    public static class Constants
    {
        public const string SaveType = "SaveType";
    }

    /// <summary>
    /// Implicit values are Active = 0, Revision = 1 and New = 2, and they are stored as long
    /// values.
    /// </summary>
    public enum SaveType : long
    {
        Active,
        Revision,
        New,
        ActiveDocument,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        NewDocument = 4,
        Overwrite = 5,
    }
}
