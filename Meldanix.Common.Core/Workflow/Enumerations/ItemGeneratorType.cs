namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// The kind of item an item generator makes.
    /// </summary>
    public enum ItemGeneratorType : long
    {
        Onbase = 0,
        WorkView = 1,
        Workflow = 2,
        // The names the configuration server's handler (017) gives these kinds: an Onbase
        // generator makes a document, a WorkView one a WorkView object.
        Document = Onbase,
        WorkViewObject = WorkView,
    }
}
