using System;
using System.Data;

using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.ReportingDashboards.Data;

namespace Meldanix.ReportingDashboards.Core.Data
{
    /// <summary>
    /// This class provides data access methods for interacting with imported data sources.    
    /// </summary>
    internal class ReportingDataSourceAccess : ReportingDataAccessBase
    {
        /// <summary>
        /// Initializes a new instance of the ReportingDataSourceAccess class.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>        
        /// <param name="sqlCommandTimeout">The amount of time, in seconds, that the database connection will wait for the SQL command to execute before it throws a data access exception.</param>        
        public ReportingDataSourceAccess(string dataSourceName, int sqlCommandTimeout) : base(dataSourceName, sqlCommandTimeout)
        { }

        /// <summary>
        /// Initializes a new instance of the ReportingDataSourceAccess class.
        /// </summary>
        /// <param name="transactionScope">The transaction scope whose data source is used.</param>        
        /// <param name="sqlCommandTimeout">The amount of time, in seconds, that the database connection will wait for the SQL command to execute before it throws a data access exception.</param>
        public ReportingDataSourceAccess(ITransactionScope transactionScope, int sqlCommandTimeout)
            : base(transactionScope.DataSourceName, sqlCommandTimeout)
        { }

        /// <summary>
        /// Gets a new DataOperation.
        /// </summary>
        public new DataOperation NewDataOperation()
        {
            // The new modifier exposes the base class operation publicly; it adds no behaviour of
            // its own.
            return base.NewDataOperation();
        }

        /// <summary>
        /// Creates a new ITransactionScope wrapper around the transaction scope that is created for this DataAccess instance.
        /// </summary>
        public ITransactionScope NewTransactionScope()
        {
            // The wrapper carries this instance's data source name so a second access object can
            // be built on the same scope through the ITransactionScope constructor.
            return new TransactionScopeWrapper(ObtainTransactionScope(), this.DataSourceName);
        }

        /// <summary>
        /// Execute a stored procedure and return an IDataReader instance.
        /// </summary>
        public IDataReader ExecuteStoredProcedureReader(string procedureName, params object[] parameters)
        {
            // Parameters are passed positionally as given; the caller owns the returned reader and
            // must dispose it to release the connection.
            return Database.ExecuteStoredProcedureReader(procedureName, parameters);
        }

        /// <summary>
        /// Determine if the underlying database in Oracle or not.
        /// </summary>
        public bool IsOracleDatabase()
        {
            // Only the Oracle provider returns true; every other provider, including any added
            // later, counts as non-Oracle.
            return Database.Properties.DatabaseProvider == DatabaseProvider.Oracle;
        }

        /// <summary>
        /// The underlying database properties.
        /// </summary>
        public DatabaseProperties DatabaseProperties
        {
            get { return Database.Properties; }
        }
    }

    /// <summary>
    /// This class wraps the core Data.TransactionScope.
    /// </summary>
    public class TransactionScopeWrapper : ITransactionScope, IDisposable
    {
        /// <summary>
        /// The wrapped scope is never null-checked; a null scope fails only when Commit or Dispose
        /// is called.
        /// </summary>
        TransactionScope _transactionScope;
        string _dataSourceName;

        /// <summary/>
        /// <param name="transactionScope">A core Data.TransactionScope object.</param>
        /// <param name="dataSourceName">Data source name</param>
        public TransactionScopeWrapper(TransactionScope transactionScope, string dataSourceName)
        {
            _transactionScope = transactionScope;
            _dataSourceName = dataSourceName;
        }

        /// <summary/>
        public string DataSourceName
        {
            get { return _dataSourceName; }
        }

        /// <summary/>
        public void Commit()
        {
            // Commit is forwarded directly; disposing without a prior Commit leaves the outcome to
            // the core scope.
            _transactionScope.Commit();
        }

        /// <summary/>
        public void Dispose()
        {
            // Disposal is forwarded directly, so disposing the wrapper ends the underlying
            // transaction scope as well.
            _transactionScope.Dispose();
        }
    }
}
