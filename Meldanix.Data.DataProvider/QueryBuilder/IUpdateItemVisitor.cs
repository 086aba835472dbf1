namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Update item visitor
    /// </summary>
    public interface IUpdateItemVisitor {
        /// <summary>
        /// Visit an IUpdateCondition
        /// </summary>
        /// <param name="condition">Condition being visited</param>
        void Visit(IUpdateCondition condition);
    } // end interface
}
