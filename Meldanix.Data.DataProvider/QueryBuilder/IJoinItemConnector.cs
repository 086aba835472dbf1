namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a connector in join clause (as opposed to a condition or scope).
    /// Implementers must match Equals and GetHashCode (overriding those 
    /// implemented by JoinItemScope and JoinItemCondition)
    /// </summary>
    public interface IJoinItemConnector : IJoinItem {
        /// <summary>
        /// Accepts a visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        void Accept(IJoinItemConnectorVisitor visitor);
    } // end interface: IJoinItemConnector
}
