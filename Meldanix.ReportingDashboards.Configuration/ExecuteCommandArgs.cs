using Meldanix.Data;
using Meldanix.ReportingDashboards.Data;

namespace Meldanix.ReportingDashboards.Configuration
{
    /// <summary>
    /// <para>Arguments for executing a command.</para>
    /// <para>This class is effectively deprecated -- it is NOT an indicator of the future of our platform and should not be considered some kind of standard importing models.</para>
    /// </summary>
    public class ExecuteCommandArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">valid session</param>
        /// <param name="result">the command result</param>
        /// <param name="dataAccess">a data access layer</param>
        /// <param name="transactionScope">The transaction scope under which all database access must occur.</param>
        public ExecuteCommandArgs(ISession session, IExecuteCommandResult result, IConfigDataAccess dataAccess, ITransactionScope transactionScope)
        {
            // No argument is validated; DataSourceName dereferences Session, so it throws if the
            // session was null.
            Session = session;
            DataAccess = dataAccess;
            Result = result;
            TransactionScope = transactionScope;
        }

        /// <summary>
        /// Gets the current session
        /// </summary>
        public ISession Session { get; private set; }

        /// <summary>
        /// Gets the command result
        /// </summary>
        public IExecuteCommandResult Result { get; private set; }

        /// <summary>
        /// Gets the DataAcess layer
        /// </summary>
        public IConfigDataAccess DataAccess { get; private set; }

        /// <summary>
        /// Gets the DataSourceName of the session.
        /// </summary>
        public string DataSourceName { get => Session.DataSourceName; }

        /// <summary>
        /// Gets the transaction in which all database operations associated with this command must execute under.
        /// </summary>
        public ITransactionScope TransactionScope { get; private set; }
    }
}
