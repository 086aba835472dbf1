using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The related item configuration of a task that works on related documents.
    /// </summary>
    public interface IRelatedDocumentTaskConfiguration : IRelatedTaskConfiguration
    {
    }
}
