namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Represents a condition in an update statement.
    /// </summary>
    public interface IUpdateCondition : IUpdateItem {
        /// <summary>
        /// Accepts a visitor to implement the visitor design pattern
        /// </summary>
        /// <param name="visitor">Visitor to accept</param>
        void Accept(IUpdateConditionVisitor visitor);

    } // end interface: IUpdateCondition
}
