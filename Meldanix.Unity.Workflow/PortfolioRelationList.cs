namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// A collection of PortfolioRelation objects subclassed from <see cref="SearchableIndexedList">SearchableIndexedList</see>.
    /// </summary>
    public sealed class PortfolioRelationList: SearchableIndexedList<PortfolioRelation>
    {
        /// <summary>
        /// The only constructor is internal, so lists are created within this assembly.
        /// </summary>
        internal PortfolioRelationList() { }
    }
}
