namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Join item visitor
    /// </summary>
    public interface IJoinItemVisitor {
        /// <summary>
        /// Visit an IJoinItemCondition
        /// </summary>
        /// <param name="joinItem">Condition being visited</param>
        void Visit(IJoinItemCondition joinItem);
        /// <summary>
        /// Visit an IJoinItemConnector
        /// </summary>
        /// <param name="joinItem">Connector being visited</param>
        void Visit(IJoinItemConnector joinItem);
        /// <summary>
        /// Visit an IJoinItemScope
        /// </summary>
        /// <param name="joinItem">Scope being visited</param>
        void Visit(IJoinItemScope joinItem);
    } // end interface
}
