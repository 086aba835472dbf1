namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a connector in having clause (as opposed to a condition).
    /// Implementers must match Equals and GetHashCode (overriding those 
    /// implemented by HavingItemCondition)
    /// </summary>
    public interface IHavingConnector : IHavingItem {
        /// <summary>
        /// Accepts a visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        void Accept(IHavingConnectorVisitor visitor);
    } // end interface: IHavingConnector
}
