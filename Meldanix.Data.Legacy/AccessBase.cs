using System.Data.Common;
using Meldanix.Data.Database;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// Provides for all of the post-legacy data abstractions.
    /// </summary>
    /// <remarks>
    /// This class is to help facilitate transitions away from the legacy data access.
    /// </remarks>
    [System.Obsolete("This class has been deprecated. Use corresponding functionality in DatabaseContext in Meldanix.Data")]
    public abstract class AccessBase
    {
        /// <summary>
        /// Created lazily on first read of Database and then reused for the life of this instance.
        /// </summary>
        private OnBaseDatabase _database;
        /// <summary>
        /// Kept separately from DataSourceName because that property is abstract; this copy is what
        /// Database uses to look up properties.
        /// </summary>
        private string _dataSourceName;


        /// <summary>
        /// This getter must only be called by the Thread-safe Singleton Creation
        /// technique (non-legacy DAO's) or from DataOperation (legacy DAO's).
        /// </summary>
        [System.Obsolete("This class has been deprecated. Use DatabaseContext.DataSourceName in Meldanix.Data")]
        protected internal abstract string DataSourceName { get; }


        /// <summary>
        /// This getter must only be called by the Thread-safe Singleton Creation
        /// technique (non-legacy DAO's) or from DataOperation (legacy DAO's).
        /// </summary>
        /// <see cref="Transaction"/>
        [System.Obsolete("This class has been deprecated. Use DatabaseContext.BeginTransaction(), or UseTransaction() in Meldanix.Data")]
        protected internal abstract Meldanix.Data.TransactionScope ObtainTransactionScope();


        /// <summary>
        /// This getter must only be called by the Thread-safe Singleton Creation
        /// technique (non-legacy DAO's) or from SustainedConnection.
        /// </summary>
        [System.Obsolete("This class has been deprecated. Use DatabaseContext.ObtainSustainedConnection() in Meldanix.Data")]
        protected abstract System.IDisposable ObtainSustainedConnection();


        /// <summary>
        /// This getter must only be called by the Thread-safe Singleton Creation
        /// technique (non-legacy DAO's).
        /// </summary>
        [System.Obsolete("This class has been deprecated. Use corresponding functionality in DatabaseContext in Meldanix.Data")]
        protected internal abstract DataOperation NewDataOperation();

                
        /// <summary>
        /// This constructor must only be called by the Thread-safe Singleton Creation
        /// technique (non-legacy DAO's).
        /// </summary>
        [System.Obsolete("This class has been deprecated Use corresponding functionality in DatabaseContext in Meldanix.Data")]
        protected AccessBase(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }


        /// <summary>
        /// This constructor must only be called by DataOperation (legacy DAO's).
        /// </summary>
        [System.Obsolete("This class has been deprecated. Use corresponding functionality in DatabaseContext in Meldanix.Data")]
        protected AccessBase(Meldanix.Data.TransactionScope scope)
        {
            // Checked before any member is read, so a null scope fails here rather than as a null
            // dereference on the next line.
            Guard.VerifyArgumentNotNull(scope, "scope");

            // Adopts the scope's open transaction so every operation built from this object joins
            // it instead of running on its own.
            Transaction = scope.Transaction;
            // Taken from the scope so that Database resolves the same data source the transaction
            // was opened against.
            _dataSourceName = scope.DataSourceName;
        }


        /// <summary>
        /// Throws exception indicating this object does not support attaching sessions to.
        /// </summary>
        [System.Obsolete("This class has been deprecated. Use corresponding functionality in DatabaseContext in Meldanix.Data")]
        protected internal virtual void OnSessionAttach(ISessionState obj)
        {
            // Derived types that support sessions must override this; the default makes a missing
            // override fail loudly instead of silently ignoring the session.
            throw new System.InvalidOperationException(
                "Meldanix.Data attempted to attach a Session to an object when " + GetType().Name +
                " did not override OnSessionAttach");
        }

        
        /// <summary>
        /// Currently executing transaction; null if no transaction is in progress. If this
        /// value is not null all Data operations occur inside the transaction.
        /// </summary>
        [System.Obsolete("This class has been deprecated. Use DatabaseContext.BeginTransaction(), or UseTransaction() in Meldanix.Data")]
        protected internal DbTransaction Transaction
        {
            get;
            set;
        }


        /// <summary>
        /// The OnBaseDatabase to be used for all database operations.
        /// </summary>
        [System.Obsolete("This class has been deprecated. Use corresponding functionality in DatabaseContext in Meldanix.Data")]
        protected internal virtual OnBaseDatabase Database
        {
            get
            {
                // Not synchronised; two threads reaching this at once may each build an
                // OnBaseDatabase and one will be discarded.
                if (_database == null)
                {
                    // If the data source name is null or unknown, the failure surfaces here on
                    // first use rather than in the constructor.
                    DatabaseProperties dbProperties =
                        DatabasePropertiesCache.GetDatabaseProperties(
                            _dataSourceName);
                    _database = new OnBaseDatabase(dbProperties);
                }
                return _database;
            }
        }
    }
}
