namespace Meldanix.ReportingDashboards.Data
{
    using System;

    /// <summary>
    /// Container for a transaction
    /// </summary>
    public interface ITransactionScope : IDisposable
    {
        /// <summary>
        /// Rollback the transaction if it has not been committed
        /// </summary>
        void Dispose();

        /// <summary>
        /// Commits the transaction
        /// </summary>
        void Commit();

        /// <summary>
        /// The data source that the transaction runs against. Work inside the scope should use the
        /// same name.
        /// </summary>
        string DataSourceName { get; }
    }
}
