namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Document import dialog option.
    /// </summary>
    public enum ImportDialogOption
    {
        /// <summary>
        /// Uses the document composition template value.
        /// </summary>
        TemplateDefault,
        /// <summary>
        /// Show the document import dialog.
        /// </summary>
        Show,
        /// <summary>
        /// Hide the document import dialog.
        /// </summary>
        Hide,
    }
}
