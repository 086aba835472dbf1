namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a scope in join clause (as opposed to a condition or connector).
    /// Implementers must match Equals and GetHashCode (overriding those 
    /// implemented by JoinItemCondition and JoinItemConnector)
    /// </summary>
    public interface IJoinItemScope : IJoinItem {
        /// <summary>
        /// Accepts a visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        void Accept(IJoinItemScopeVisitor visitor);
    } // end interface: IJoinItemScope
}
