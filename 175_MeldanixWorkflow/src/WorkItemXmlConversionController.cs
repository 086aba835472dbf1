namespace Meldanix.Workflow
{
    /// <summary>
    /// Controls how IManager converts a work item to and from XML. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public class WorkItemXmlConversionController
    {
    }
}
