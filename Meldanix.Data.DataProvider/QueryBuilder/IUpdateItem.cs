namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents an item in an update query.
    /// </summary>
    public interface IUpdateItem {
        /// <summary>
        /// Accepts a visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        void Accept(IUpdateItemVisitor visitor);
    } // end interface: IUpdateItem
}
