namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a condition in having clause (as opposed to a connector).
    /// Implementers must match Equals and GetHashCode (overriding those 
    /// implemented by HavingItemConnector)
    /// </summary>
    public interface IHavingCondition : IHavingItem {
        /// <summary>
        /// Accepts a visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        void Accept(IHavingConditionVisitor visitor);
    } // end interface: IHavingCondition
}
