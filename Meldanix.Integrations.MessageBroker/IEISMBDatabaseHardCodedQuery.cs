namespace Meldanix.Integrations.MessageBroker
{
    /// <summary>
    /// Database queries that use hard coded parameters for the Message Broker
    /// </summary>
    public interface IEISMBDatabaseHardCodedQuery
    {
        /// <summary>
        /// Returns the update status by batch query sql.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns>Sql statement used to update status</returns>
        string GetUpdateStatusByBatchQuerySQL(int count);
    }
}
