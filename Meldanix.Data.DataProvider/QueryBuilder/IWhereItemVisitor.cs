namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Where item visitor
    /// </summary>
    public interface IWhereItemVisitor {
        /// <summary>
        /// Visit an IWhereConnector
        /// </summary>
        /// <param name="connector">Connector being visited</param>
        void Visit(IWhereConnector connector);
        /// <summary>
        /// Visit an IWhereCondition
        /// </summary>
        /// <param name="condition">Condition being visited</param>
        void Visit(IWhereCondition condition);
        /// <summary>
        /// Visit an IWhereScope
        /// </summary>
        /// <param name="scope">Scope being visited</param>
        void Visit(IWhereScope scope);
    } // end interface
}
