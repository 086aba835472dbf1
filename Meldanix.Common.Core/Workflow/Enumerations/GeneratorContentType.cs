namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// How an item generator makes a document's content.
    /// </summary>
    public enum GeneratorContentType : long
    {
        Create = 0,
        Copy = 1,
        Document = 2,
        Template = 3,
    }
}
