namespace Meldanix.Workflow
{
    /// <summary>
    /// A work item converted to XML by IManager.ConvertElementToXml. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public class WorkItemVersionResult
    {
    }
}
