namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Inherit associated automation node keywords option.
    /// </summary>
    public enum InheritKeywordsOption
    {
        /// <summary>
        /// Uses the document composition template value.
        /// </summary>
        TemplateDefault,
        /// <summary>
        /// Inherit keywords from the associated automation node
        /// </summary>
        Inherit,
        /// <summary>
        /// Do not inherit keywords from the associated automation node.
        /// </summary>
        DoNotInherit,
    }
}
