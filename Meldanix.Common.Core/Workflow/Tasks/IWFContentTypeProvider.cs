namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Describes a workflow content type (the kind of item a life cycle holds).
    /// </summary>
    public interface IWFContentTypeProvider
    {
    }
}
