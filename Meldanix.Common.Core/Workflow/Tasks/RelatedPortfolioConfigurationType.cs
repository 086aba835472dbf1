namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// How a task finds the portfolio items related to its work item.
    /// </summary>
    public enum RelatedPortfolioConfigurationType
    {
        /// <summary>Nothing is configured.</summary>
        NotConfigured = 0,
        /// <summary>Every relation of a portfolio type.</summary>
        PortfolioType = 1,
        Type = PortfolioType,
        ByPortfolioType = PortfolioType,
        /// <summary>One portfolio relation.</summary>
        PortfolioRelation = 2,
        Relation = PortfolioRelation,
        ByPortfolioRelation = PortfolioRelation,
        /// <summary>A relation made for the task alone.</summary>
        AdHocPortfolioRelation = 3,
        AdHocRelation = AdHocPortfolioRelation,
        AdHoc = AdHocPortfolioRelation,
        ByAdHocRelation = AdHocPortfolioRelation,
    }
}
