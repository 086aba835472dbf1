namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a column type appropriate for use in a where clause.
    /// Implementers must match Equals and GetHashCode.
    /// </summary>
    public interface IWhereColumn : System.IEquatable<IWhereColumn> {
        /// <summary>
        /// Accepts a where column visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Where column visitor to accept</param>
        void Accept(IWhereColumnVisitor visitor);
    }
}
