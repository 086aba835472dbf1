using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The related item configuration of a task that works on the items of a portfolio.
    /// </summary>
    public interface IPortfolioTaskConfiguration : IRelatedTaskConfiguration
    {
        /// <summary>Gets or sets how the related items are found.</summary>
        RelatedPortfolioConfigurationType RelatedType { get; set; }

        /// <summary>Gets or sets the portfolio type, or null.</summary>
        ItemID PortfolioTypeID { get; set; }

        /// <summary>Gets or sets the portfolio relation, or null.</summary>
        ItemID PortfolioRelationID { get; set; }

        /// <summary>Gets or sets the relation made for this task alone, or null.</summary>
        IPortfolioRelation AdHocPortfolioRelation { get; set; }

        /// <summary>Gets or sets a value indicating whether the related items are locked with the work item.</summary>
        bool LockRelated { get; set; }
    }
}
