using System.Data.Common;

namespace Meldanix.Data.DataProvider.DatabaseOperation
{
    /// <summary>
    /// Represents a factory object that produces technology and database specific
    /// DataOperation instaces,
    /// </summary>
    /// <remarks>
    /// This class exists strictly for use internally in the data provider infrastructure,
    /// not by normal application code.
    /// </remarks>
    public abstract class DatabaseOperationProvider
    {
        /// <summary>
        /// Creates a connection for the configured data source. See CreateWithLogging for the
        /// variant that logs failures.
        /// </summary>
        public abstract DatabaseConnection CreateConnection ();
        /// <summary>
        /// Wraps an existing provider transaction so commands can enlist in it.
        /// </summary>
        public abstract DatabaseTransaction UseTransaction (DbTransaction txn);
        /// <summary>
        /// Creates a command bound to the given connection and, where supplied, a transaction.
        /// </summary>
        public abstract DatabaseCommand CreateCommand (DatabaseConnection conn, DatabaseTransaction tran);
    }
}
