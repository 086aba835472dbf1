namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Having item visitor
    /// </summary>
    public interface IHavingItemVisitor {
        /// <summary>
        /// Visit an IHavingConnector
        /// </summary>
        /// <param name="connector">Connector being visited</param>
        void Visit(IHavingConnector connector);

        /// <summary>
        /// Visit an IHavingCondition
        /// </summary>
        /// <param name="condition">Condition being visited</param>
        void Visit(IHavingCondition condition);
    } // end interface
}
