namespace Meldanix.Workflow.Portfolios {
    /// <summary>
    /// Each mapping belongs to exactly one relation, found through its RelationID.
    /// </summary>
    public interface IPortfolioRelationMapping {
        /// <summary>
        /// The foreign key of the IPortfolioRelation to which this mapping belongs.
        /// </summary>
        long RelationID { get; }
    }
}
