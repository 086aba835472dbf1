namespace Meldanix.Workflow.Portfolios {
    /// <summary>
    /// Portfolio type built around one focus item type, with an indexed list of relation rules.
    /// </summary>
    public interface IPortfolioType : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName {
        /// <summary>
        /// The focus item type for this portfolio type.
        /// </summary>
        WorkItemType SourceContentType { get; }
        /// <summary>
        /// List of portfolio relation rules.
        /// </summary>
        ICoreObjectList<IPortfolioRelation> Relations { get; }
    }
}
