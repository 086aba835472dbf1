namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a where condition in where clause (as opposed to a connector).
    /// Implementers must match Equals and GetHashCode if they contain values.
    /// </summary>
    public interface IWhereCondition : IWhereItem {
        /// <summary>
        /// Accepts a visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        void Accept(IWhereConditionVisitor visitor);
    } // end interface: IWhereCondition
}
