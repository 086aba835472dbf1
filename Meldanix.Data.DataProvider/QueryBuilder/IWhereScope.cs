namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a scope in where clause (as opposed to a condition or connector).
    /// Implementers must match Equals and GetHashCode (overriding those 
    /// implemented by WhereItemCondition and WhereItemConnector)
    /// </summary>
    public interface IWhereScope : IWhereItem {
        /// <summary>
        /// Accepts a visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        void Accept(IWhereScopeVisitor visitor);

    } // end interface: IWhereScope
}
