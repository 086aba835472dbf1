namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SendNotification
{
    /// <summary>
    /// Attachment source options; None is 0 and the default.
    /// </summary>
    public enum AttachmentSourceOption
    {
        None,
        DocumentAttribute,
        DocumentFolder,
        Portfolio,
        PortfolioType,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Folder = 5,
        PortfolioRelation = 6,
    }
}
