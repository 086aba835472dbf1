namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// View the document after save option.
    /// </summary>
    public enum ViewDocument
    {
        /// <summary>
        /// Uses the document composition template value.
        /// </summary>
        TemplateDefault,
        /// <summary>
        /// Show the document after save.
        /// </summary>
        Show,
    }
}
