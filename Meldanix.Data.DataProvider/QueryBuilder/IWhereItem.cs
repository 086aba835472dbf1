namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a base logical operator that may belong in a where clause.
    /// Implementers must match Equals and GetHashCode if they contain values
    /// </summary>
    public interface IWhereItem : System.IEquatable<IWhereItem> {
        /// <summary>
        /// Accepts a visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        void Accept(IWhereItemVisitor visitor);
    } // end interface: IWhereItem
}
