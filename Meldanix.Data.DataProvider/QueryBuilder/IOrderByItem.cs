namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a column and the ordering in an order by clause.
    /// Implementers must match Equals and GetHashCode
    /// </summary>
    public interface IOrderByItem : System.IEquatable<IOrderByItem> {
        /// <summary>
        /// Accepts a visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        void Accept(IOrderByItemVisitor visitor);
    } // end interface: IOrderByItem
}
