namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a base logical operator that may belong in a join clause.
    /// Implementers must match Equals and GetHashCode if they contain values
    /// </summary>
    public interface IJoinItem : System.IEquatable<IJoinItem> {
        /// <summary>
        /// Accepts a visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        void Accept(IJoinItemVisitor visitor);
    } // end interface: IJoinItem
}
