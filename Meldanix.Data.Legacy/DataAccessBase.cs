using System;
using System.Text;
using System.Data.Common;
using System.Globalization;
using Meldanix.Data.Database;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// Base class for DataAccess classes. Not thread-safe.
    /// </summary>
    [System.Obsolete("This class has been deprecated. Use corresponding functionality in DatabaseContext in Meldanix.Data")]
    public abstract class DataAccessBase : AccessBase
    {
        /// <summary>
        /// Duplicates the name the base class stores because the base field is private; both
        /// constructors must keep the two in step.
        /// </summary>
        private string _dataSourceName;


        /// <summary>
        /// Creates an instance of the DataAccess class using the specified data source.
        /// </summary>
        /// <param name="dataSource">A string containing the name of the data source to
        /// use for database connections.</param>
        [System.Obsolete("This class has been deprecated. Use corresponding functionality in DatabaseContext in Meldanix.Data")]
        protected DataAccessBase(string dataSource)
            : base(dataSource)
        {
            _dataSourceName = dataSource;
        }


        /// <summary>
        /// Creates an instance of the DataAccess class. Restores the transaction
        /// context of the indicated TransactionScope.
        /// </summary>
        /// <param name="scope">A TransactionScope to use to set the context
        /// for connections and transactions performed by this object.</param>
        [System.Obsolete("This class has been deprecated. Use corresponding functionality in DatabaseContext in Meldanix.Data")]
        protected DataAccessBase(TransactionScope scope)
            : base(scope)
        {
            // Scope is not checked here, but the base constructor has already rejected a null
            // scope before this runs.
            _dataSourceName = scope.DataSourceName;
        }


        /// <summary>
        /// Gets the Data Source referenced for this instance of the class.
        /// </summary>
        [System.Obsolete("This class has been deprecated. Use corresponding functionality in DatabaseContext in Meldanix.Data")]
        protected internal override string DataSourceName
        {
            get
            {
                return _dataSourceName;
            }
        }


        /// <summary>
        /// Method to create a new DataOperation object
        /// Intended to be used by idividual DataObject-class access objects to perform
        /// simple data access operations.
        /// </summary>
        /// <returns>A new DataOperation instance for the underlying controller and transaction.</returns>
        [System.Obsolete("This class has been deprecated. Use corresponding functionality in DatabaseContext in Meldanix.Data")]
        protected internal override DataOperation NewDataOperation()
        {
            // Uses a 5-second command timeout by default; callers with long-running statements
            // need the overload that takes a timeout.
            return NewDataOperation(5);
        }

        /// <summary>
        /// Creates a new DataOperation with the specified SQL Command Timeout.
        /// </summary>
        [System.Obsolete("This class has been deprecated. Use DatabaseContext(string, DatabaseContextOptions)")]
        protected internal DataOperation NewDataOperation(int sqlCommandTimeout)
        {
            return new DataOperation(this, sqlCommandTimeout);
        }

        /// <summary>
        /// Attempts to create a new Sustained Database Connection.
        /// </summary>
        /// <returns>To be of use, return a disposable SustainedConnection so that users of this API
        /// can clean up their connection as soon as they are done with it.</returns>
        [System.Obsolete("Deprecated. Consider using DatabaseContext.ObtainSustainedConnection()")]
        protected override System.IDisposable ObtainSustainedConnection()
        {
            return new SustainedConnection(this);
        }

        /// <summary>
        /// Start a new transaction. Executes transactional DAO operations in a series as a
        /// single transaction. If the transaction scope is aborted all operations are rolled
        /// back (undone). Otherwise all operations are committed.
        /// </summary>
        /// <remarks>
        /// Data access operations conducted within the transaction scope must be conducted
        /// using objects derived from the current class (DataAccessBase) with the same
        /// name (data source name) of the transaction scope.
        /// </remarks>
        /// <returns>TransactionScope object.</returns>
        [Obsolete("This class has been deprecated. Use DatabaseContext.BeginTransaction(), or UseTransaction() in Meldanix.Data")]
        protected internal override TransactionScope ObtainTransactionScope()
        {
            // Each call opens a new scope bound to this object; callers are responsible for ending
            // it so the transaction is committed or rolled back.
            return new TransactionScope(this, true);
        }


        /// <summary>
        /// Insert a data object retrieved from a query.
        /// </summary>
        /// <typeparam name="T">The type of data object to be inserted.</typeparam>
        /// <param name="dataObject">A typed data object containing the data to be inserted.</param>
        /// <returns>
        /// <b>True</b> if the data object was successfully inserted.
        /// </returns>
        /// <remarks>
        /// This method uses the primary key values defined by the autogenerated internal classes.
        /// </remarks>
        /// <see cref="DataObject"/>
        [System.Obsolete("Deprecated. Consider using DatabaseContext.Insert()")]
        public bool Insert<T>(T dataObject) 
            where T : class, IDataState, IDataLoadable, new()
        {
            return NewDataOperation().Insert(dataObject);
        }


        /// <summary>
        /// Updates a data object retrieved from a query.
        /// </summary>
        /// <typeparam name="T">The type of data object to be update.</typeparam>
        /// <param name="dataObject">A typed data object containing the data to be updated.</param>
        /// <returns>
        /// The number of rows updated as a result of successfully updating the data object.
        /// </returns>
        /// <remarks>
        /// This method uses the primary key values defined by the autogenerated internal classes.
        /// </remarks>
        /// <see cref="DataObject"/>
        [System.Obsolete("Deprecated. Consider using DatabaseContext.Update()")]
        public long Update<T>(T dataObject) 
            where T : class, IDataState, IDataLoadable, new()
        {
            return NewDataOperation().Update(dataObject);
        }


        /// <summary>
        /// Deletes a data object retrieved from a query.
        /// </summary>
        /// <typeparam name="T">The type of data object to be deleted.</typeparam>
        /// <param name="dataObject">A typed data object containing the data to be inserted.</param>
        /// <returns>
        /// <b>True</b> if the data object was successfully deleted.
        /// </returns>
        /// <remarks>
        /// This method uses the primary key values defined by the autogenerated internal classes.
        ///</remarks>
        /// <see cref="DataObject"/>
        [System.Obsolete("Deprecated. Consider using DatabaseContext.Delete()")]
        public bool Delete<T>(T dataObject) 
            where T : class, IDataState, IDataLoadable, new()
        {
            return NewDataOperation().Delete(dataObject);
        }


        /// <summary>
        /// Saves a data object retrieved from a query.
        /// </summary>
        /// <typeparam name="T">The type of data object to be saved.</typeparam>
        /// <param name="dataObject">A typed data object containing the data to be saved.</param>
        /// <returns>
        /// <b>True</b> if the data object was successfully saved.
        /// </returns>
        [System.Obsolete("Deprecated. Consider using DatabaseContext.Insert() or Update()")]
        public bool Save<T>(T dataObject) 
            where T : class, IDataState, IDataLoadable, new()
        {
            // One operation serves both branches so an insert or update runs under the same
            // transaction context.
            DataOperation op = NewDataOperation();
            // New objects are always inserted, whatever their dirty flag says.
            if (dataObject.IsNew)
            {
                return op.Insert(dataObject);
            }
            // An existing object that is not dirty is never written and reports false; one that is
            // dirty reports true only if at least one row changed, so an update matching zero rows
            // also yields false.
            return (dataObject.IsDirty && (0 != op.Update(dataObject)));
        }


        /// <summary>
        /// Gets the count of the data prescribed by the compiled operation.
        /// </summary>
        /// <param name="cop">The compiled operation used to describe the resulting count.</param>
        /// <returns>
        /// The count (number of rows) of the data from the compiled operation.
        /// </returns>
        [System.Obsolete("CompiledOperation is exclusively used for hand-rolled SQL. Consider using Meldanix.Data's query API")]
        public long GetCount(CompiledOperation cop)
        {
            // A null operation is rejected up front; an empty one is handled below without
            // touching the database.
            Guard.VerifyArgumentNotNull(cop);

            long count = 0L;
            // An empty compiled operation yields a count of 0 with no query sent.
            if (cop.IsEmpty == false)
            {
                count =
                    NewDataOperation().SelectCount(cop);
            }
            return count;
        }


        /// <summary>
        /// Obtains the native Database server date and time. Useful for obtaining
        /// the canonical current date and time instead of using Now().
        /// </summary>
        [System.Obsolete("Deprecated. Consider using DatabaseContext.GetDatabaseDateTimeOffset")]
        public DateTime GetDatabaseTime()
        {
            StringBuilder sql = null;
            // Native providers and ODBC need different SQL for the same value, so the provider
            // check is made separately for each path.
            if (!Database.Properties.IsODBC)
            {
                switch (Database.Properties.DatabaseProvider)
                {
                    case DatabaseProvider.MsSql:
                        sql = new StringBuilder();
                        sql.Append("SELECT GETDATE()");
                        break;
                    case DatabaseProvider.Oracle:
                        sql = new StringBuilder();
                        sql.Append("SELECT systimestamp FROM DUAL");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // The ODBC escape for the current time; only Oracle needs the FROM DUAL suffix, so
                // the text is left open for it.
                sql = new StringBuilder("SELECT {fn now()} ");
                switch (Database.Properties.DatabaseProvider)
                {
                    case DatabaseProvider.MsSql:
                        break;
                    case DatabaseProvider.Oracle:
                        sql.Append("FROM DUAL");
                        break;
                    default:
                        // Unknown providers under ODBC fall through to local time, matching the
                        // native path where sql stays null.
                        sql = null;
                        break;
                }
            }

            if (sql != null)
            {
                // Parsed with the invariant culture so the server's result is converted the same
                // way whatever the client's regional settings are.
                return
                    Convert.ToDateTime(
                        NewDataOperation().ExecuteScalar(new CompiledOperation(sql.ToString())),
                        CultureInfo.InvariantCulture);
            }

            // Falls back to the application server's local clock when the provider has no known
            // query, so the result is then not the database's time.
            return DateTime.Now;
        }


        /// <summary>
        /// Obtains the current UTC date and time.
        /// </summary>
        [System.Obsolete("Deprecated. Consider using DatabaseContext.GetDatabaseDateTimeOffset()")]
        public DateTime GetUTCDatabaseTime()
        {
            // Despite the name, this reads the local machine's UTC clock and never queries the
            // database.
            return
                DateTime.UtcNow;
        }
        
    }
}
