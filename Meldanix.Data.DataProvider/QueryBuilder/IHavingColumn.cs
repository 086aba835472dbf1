namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a column in a having clause. Implementers must match Equals and GetHashCode
    /// </summary>
    public interface IHavingColumn : System.IEquatable<IHavingColumn> {
        /// <summary>
        /// Accepts a having column visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="havingColumnVisitor">Having column visitor to accept</param>
        void Accept(IHavingColumnVisitor havingColumnVisitor);
    } // end interface: IHavingColumn
}
