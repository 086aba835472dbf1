namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Order by item visitor
    /// </summary>
    public interface IOrderByItemVisitor {
        /// <summary>
        /// Visit ascending order by's
        /// </summary>
        /// <param name="orderBY">AscendingOrderBy</param>
        void Visit(AscendingColumnOrderBy orderBY);
        /// <summary>
        /// Visit descending order by's
        /// </summary>
        /// <param name="orderBY">DescendingOrderBy</param>
        void Visit(DescendingColumnOrderBy orderBY);
    } // end interface
}
