namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a connector in where clause (as opposed to a condition).
    /// Implementers must match Equals and GetHashCode (overriding those 
    /// implemented by WhereItemCondition)
    /// </summary>
    public interface IWhereConnector : IWhereItem {
        /// <summary>
        /// Accepts a visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        void Accept(IWhereConnectorVisitor visitor);
    } // end interface: IWhereConnector
}
