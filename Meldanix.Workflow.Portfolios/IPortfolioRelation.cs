namespace Meldanix.Workflow.Portfolios {
    /// <summary>
    /// Describes how items of one work item type relate to items of another. Source and target are
    /// each given by a work item type together with a classification ID and an item type ID.
    /// </summary>
    public interface IPortfolioRelation : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName {
        /// <summary>
        /// The work item type for source of this relation.
        /// </summary>
        WorkItemType SourceWorkItemType { get; }
        /// <summary>
        /// The Classification ID for source of this relation.
        /// </summary>
        long SourceWorkItemClassID { get; }
        /// <summary>
        /// The ItemType ID for source of this relation.
        /// </summary>
        long SourceWorkItemItemTypeID { get; }

        /// <summary>
        /// The work item type for target of this relation.
        /// </summary>
        WorkItemType TargetWorkItemType { get; }
        /// <summary>
        /// The Classification ID for target of this relation.
        /// </summary>
        long TargetWorkItemClassID { get; }
        /// <summary>
        /// The ItemType ID for target of this relation.
        /// </summary>
        long TargetWorkItemItemTypeID { get; }

        /// <summary>
        /// Require that all common metadata are copied.
        /// </summary>
        bool RequireAllCommonMetadata { get; }
        /// <summary>
        /// Exclude the source item.
        /// </summary>
        bool ExcludePrimaryItem { get; }
    }
}
