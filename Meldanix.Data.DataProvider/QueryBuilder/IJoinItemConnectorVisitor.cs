namespace Meldanix.Data.DataProvider.QueryBuilder {
    /// <summary>
    /// Interface for join item connector visitors
    /// </summary>
    public interface IJoinItemConnectorVisitor {
        /// <summary>
        /// Visit an And Connector
        /// </summary>
        void Visit(JoinAndConnector andConnector);

        /// <summary>
        /// Visit an Or Connector
        /// </summary>
        void Visit(JoinOrConnector orConnector);
    } // end interface
}
