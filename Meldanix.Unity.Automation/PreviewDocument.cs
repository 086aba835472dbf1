namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Preview document before save option.
    /// </summary>
    public enum PreviewDocument
    {
        /// <summary>
        /// Uses the document composition template value.
        /// </summary>
        TemplateDefault,
        /// <summary>
        /// Show the document before save.
        /// </summary>
        Show,
    }
}
