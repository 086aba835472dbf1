using Meldanix.Data.Oracle.DatabaseOperation;
using Meldanix.Data.Oracle.QueryBuilder;
using System;
using System.Collections.Generic;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.DatabaseManagement;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    /// <summary>
    /// This is an internal class that implements the Data Provider DatabaseServices class for Oracle.
    /// </summary>
    internal class OracleDatabaseServices : DatabaseServices
    {
        /// <summary>
        /// The name is fully qualified to avoid confusion with System.Threading.ExecutionContext,
        /// which is also visible through the using System directive.
        /// </summary>
        private Meldanix.Data.DataProvider.DatabaseManagement.ExecutionContext _executionContext;
        private QueryNodeBuilderFactory _queryNodeBuilderFactory;
        /// <summary>
        /// This static query is shared by every instance. Its lazy set-up has no locking, so two
        /// threads may each build it the first time, and either result can be kept.
        /// </summary>
        static private OracleQueryNodeCompiledQuery _databaseQualifiedNameQuery;

        /// <summary>
        /// This is a cached version of the query used to retrieve the time from the database.  This value will typically
        /// not be accessed directly, but by DBTimeQuery.
        /// </summary>
        private OracleStringCompiledQuery _dbTimeQuery;

        /// <summary>
        /// This constructor is for internal use only.  To create a new Database instance, go to the provider factory class for your database
        /// and call its Create method.
        /// </summary>
        /// <param name="executionContext">Supplies the execution context for this database services</param>
        /// <param name="queryNodeBuilderFactory">A query builder factory that is used.</param>
        internal OracleDatabaseServices(ExecutionContext executionContext, QueryNodeBuilderFactory queryNodeBuilderFactory)
        {
            Guard.VerifyArgumentNotNull(executionContext, nameof(executionContext));
            Guard.VerifyArgumentNotNull(queryNodeBuilderFactory, nameof(queryNodeBuilderFactory));
            _executionContext = executionContext;
            _queryNodeBuilderFactory = queryNodeBuilderFactory;
        }

        internal static OracleQueryNodeCompiledQuery GetDatabaseQualifiedNameQuery(QueryNodeBuilderFactory queryNodeBuilderFactory)
        {
            if (_databaseQualifiedNameQuery == null)
            {
                var builder = queryNodeBuilderFactory.Create();
                // DBMS_ASSERT.QUALIFIED_SQL_NAME raises a database error when the name is not a
                // valid qualified SQL name; otherwise it returns the name. The parameter allows up
                // to 128 characters.
                builder.Append("SELECT DBMS_ASSERT.QUALIFIED_SQL_NAME(")
                    .AddParameter(OracleDataType.Varchar2, 128, null)
                    .Append(") FROM DUAL");
                _databaseQualifiedNameQuery = new OracleQueryNodeCompiledQuery(builder);
            }
            // A deep copy is returned so that each caller can set its own parameter value without
            // changing the shared cached query.
            return (OracleQueryNodeCompiledQuery)_databaseQualifiedNameQuery.DeepCopy();
        }

        /// <summary>
        /// This method returns current logged on user.
        /// </summary>
        /// <returns>This returns the current logged in user.</returns>
        /// <exception cref="OracleDatabaseException">An error occurred occurred while retrieving the current database user.</exception>
        public override string GetCurrentLoggedUser()
        {
            var loggedOnUserQuery = "SELECT user FROM dual";

            return _executionContext.ExecuteScalar<string>(new OracleStringCompiledQuery(loggedOnUserQuery));
        }

        /// <summary>
        /// This is the query to retrieve the current time from the database.  Most users will not use this directly,
        /// but use the GetDatabaseTime() method.
        /// </summary>
        internal OracleStringCompiledQuery DBTimeQuery
        {
            get
            {
                // The query is created lazily with no locking, and building it twice would only
                // give an equivalent object.
                if( _dbTimeQuery == null )
                {
                    _dbTimeQuery = new OracleStringCompiledQuery("SELECT systimestamp FROM DUAL");
                }
                return _dbTimeQuery;
            }
        }

        /// <summary>
        /// This method returns the database time.  This is the time according to the database, instead of the machine
        /// running the application.
        /// </summary>
        /// <returns>This returns the database time.</returns>
        /// <exception cref="OracleDatabaseException">An error occurred occurred while performing the database operation.</exception>
        public override DateTimeOffset GetDatabaseTime()
        {
            // If no row comes back, the default DateTimeOffset is returned (0001-01-01 with a zero
            // offset) rather than an exception being thrown.
            DateTimeOffset ret = new DateTimeOffset();
            using( DatabaseReader reader = _executionContext.ExecuteReader(DBTimeQuery) )
            {
                if( reader.Read() )
                {
                    ret = reader.GetDateTimeOffset(0);
                }
            }
            return ret;
        }

        /// <summary>
        /// Determines whether or not the Oracle database is using a valid character set configuration
        /// </summary>
        /// <returns>Returns true if it is a valid configuration, and false otherwise</returns>
        /// <exception cref="OracleDatabaseException">An error occurred occurred while performing the database operation.</exception>
        public override bool IsValidDatabaseCollation()
        {
            string nCharParameter = _executionContext.ExecuteScalar<string>(GetNlsParameterQuery("NLS_NCHAR_CHARACTERSET"));
            string charParameter = _executionContext.ExecuteScalar<string>(GetNlsParameterQuery("NLS_CHARACTERSET"));

            // Both character sets must match exactly, using an ordinal, case-sensitive comparison.
            // A null result from either query makes the method return false.
            return string.Equals(nCharParameter, "AL16UTF16") && string.Equals(charParameter, "AL32UTF8");
        }

        /// <summary>
        /// This method returns the objectName qualified with the current database user.
        /// </summary>
        /// <param name="objectName">This parameter supplies the object name to be qualified</param>
        /// <returns>This returns the objectName fully qualified with the current database user</returns>
        internal string GetDatabaseQualifiedObjectName(string objectName)
        {
            Guard.StringIsNotNullOrEmpty(objectName, nameof(objectName));
            OracleQueryNodeCompiledQuery compiledQuery = GetDatabaseQualifiedNameQuery(_queryNodeBuilderFactory);
            compiledQuery.SetParameterValues(new List<object> { objectName });
            return _executionContext.ExecuteScalar<string>(compiledQuery);
        }

        internal CompiledQuery GetNlsParameterQuery(string parameterToRetrieve)
        {
            const string query = "SELECT value FROM nls_database_parameters WHERE parameter = ";
            QueryNodeBuilder builder = _queryNodeBuilderFactory.Create();
            builder.Append(query);
            // The Char parameter is sized to the exact length of the name, for example 22 for
            // "NLS_NCHAR_CHARACTERSET", so no padding is added before the comparison.
            builder.AddParameter(OracleDataType.Char, parameterToRetrieve.Length, parameterToRetrieve);
            return new OracleQueryNodeCompiledQuery(builder);
        }
    }
}
