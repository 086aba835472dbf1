using Meldanix.Data.Database;
using System;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// An abstract access class for connection Management for
    /// reporting operations. One transaction associated
    /// with the instance of this class at all times.
    /// </summary>
    [Obsolete( "This class has been deprecated. See DatabaseContext in Meldanix.Data." )]
    public abstract class ReportingDataAccessBase : AccessBase
    {
        private readonly string _dataSourceName;
        /// <summary>
        /// Minimum command timeout; lower requested values are raised to this.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 5;
        private readonly int _sqlCommandTimeout;

        /// <summary>
        /// Implementors of the abstract ReportingDataAccessBase
        /// are required to wrap all database connectivity in an
        /// object to accomodate reporting tools, which
        /// maintain a sustained database connection throughout
        /// their life.
        /// </summary>

        [Obsolete( "This class has been deprecated. See DatabaseContext in Meldanix.Data." )]
        protected sealed override System.IDisposable ObtainSustainedConnection()
        {

            // Sealed so every subclass hands out the reporting wrapper.
            return new SustainedConnection( this );
        }

        [Obsolete( "This class has been deprecated. See DatabaseContext in Meldanix.Data." )]
        protected ReportingDataAccessBase( string dataSource, int sqlCommandTimeout ) : base( dataSource )
        {

            _dataSourceName = dataSource;
            // Example: a request of 2 becomes 5, while 30 stays 30.
            if ( sqlCommandTimeout >= DEFAULT_TIMEOUT )
            {
                _sqlCommandTimeout = sqlCommandTimeout;
            }
            else
            {
                _sqlCommandTimeout = DEFAULT_TIMEOUT;
            }
        }

        /// <summary>
        /// provides access to the data source name, in this case the odbc data source.
        /// </summary>

        [Obsolete( "This class has been deprecated. See DatabaseContext in Meldanix.Data." )]
        protected internal sealed override string DataSourceName
        {
            get
            {
                return _dataSourceName;
            }
        }

        /// <summary>
        /// allows the programmer to retrieve an appropriate TransactionScope for the given
        /// provider.
        /// </summary>

        [Obsolete( "This class has been deprecated. See DatabaseContext in Meldanix.Data." )]
        protected internal sealed override TransactionScope ObtainTransactionScope()
        {

            // Every transaction scope from this class is marked as reporting.
            return new TransactionScope( this, true );
        }

        /// <summary>
        /// This method provides the Abstract DataAccessBase.NewDataOperation method with
        /// a Reporting variant of the DataOperation generation
        /// method.
        /// </summary>
        /// <returns>An ODBC Reporting DataOperation for executing reads.</returns>

        [Obsolete( "This class has been deprecated. See DatabaseContext in Meldanix.Data." )]
        protected internal sealed override DataOperation NewDataOperation()
        {

            // Each operation gets the clamped timeout.
            return new DataOperation( this, _sqlCommandTimeout );
        }
    }
}
