namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// Where the content composer system and bundle come from.
    /// </summary>
    public enum ContentComposerSource : long
    {
        UseConfigured = 0,
        SpecifiedSystem = 1,
        UseProperty = 2,
        SystemAndBundleIdFromProperty = 3,
        Literal = 4,
        PropertyBag = 5,
    }
}
