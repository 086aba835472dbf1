using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The related item configuration of a task that works on the items of a portfolio.
    /// </summary>
    public interface IPortfolioTaskConfiguration : IRelatedTaskConfiguration
    {
    }
}
