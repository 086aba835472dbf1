namespace Meldanix.Data.DataProvider.QueryBuilder {

    /// <summary>
    /// Represents a column in a join clause. Implementers must match Equals and GetHashCode.
    /// </summary>
    public interface IJoinColumn : System.IEquatable<IJoinColumn> {
        /// <summary>
        /// Accepts a join column visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Join column visitor to accept</param>
        void Accept(IJoinColumnVisitor visitor);
    }
}
