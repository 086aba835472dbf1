namespace Meldanix.Data.StaticQuery {
    /// <summary>
    /// Interface for having a group by clause
    /// </summary>
    public interface IGroupByClause {
        /// <summary>
        /// Group by accepts columns only.
        /// </summary>
        IJoinColumn<IPostGroupBy> GroupBy { get; }
    }
}
