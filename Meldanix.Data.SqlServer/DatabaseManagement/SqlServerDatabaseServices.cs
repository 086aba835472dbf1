/*
 * Runs small server-side queries through the shared execution context: the login name, the server
 * clock, a collation check, and server-side quoting of dotted object names. The name-quoting query
 * is built once from the query node builder factory and cached statically. It is handed out as
 * deep copies so each use can bind its own parameter.
 */
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.SqlServer.DatabaseOperation;
using Meldanix.Data.SqlServer.QueryBuilder;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class SqlServerDatabaseServices : DatabaseServices
    {
        private ExecutionContext _executionContext;

        private readonly QueryNodeBuilderFactory _queryNodeBuilderFactory;

        private const int _supportedCollationVersion = 2;
        private const string _supplementaryCharactersKey = "_SC";

        /// <summary>
        /// This static cache is shared by every instance and is filled on first use by
        /// GetDatabaseQualifiedNameQuery.
        /// </summary>
        private static SqlServerQueryNodeCompiledQuery _databaseQualifiedNameQuery;

        internal SqlServerDatabaseServices(ExecutionContext executionContext, QueryNodeBuilderFactory queryNodeBuilderFactory)
        {
            Guard.VerifyArgumentNotNull(executionContext, "executionContext");

            _executionContext = executionContext;
            _queryNodeBuilderFactory = queryNodeBuilderFactory;
        }

        internal static SqlServerQueryNodeCompiledQuery GetDatabaseQualifiedNameQuery(QueryNodeBuilderFactory queryNodeBuilderFactory)
        {
            if (_databaseQualifiedNameQuery == null)
            {
                QueryNodeBuilder queryNodeBuilder = queryNodeBuilderFactory.Create();
                // The single varchar(128) parameter matches the 128-character input that QUOTENAME
                // accepts.
                queryNodeBuilder.Append("SELECT QUOTENAME(").AddParameter(SqlDbType.VarChar, 128).Append(')');

                _databaseQualifiedNameQuery = new SqlServerQueryNodeCompiledQuery(queryNodeBuilder);
            }

            // A deep copy is returned so callers set parameter values on their own copy and never
            // change the cached template.
            return (SqlServerQueryNodeCompiledQuery)_databaseQualifiedNameQuery.DeepCopy();
        }

        public override string GetCurrentLoggedUser()
        {
            string sqlQuery = "select SYSTEM_USER";
            // SYSTEM_USER yields the login name of the current connection.
            return ExecuteScalar<string>(new SqlServerStringCompiledQuery(sqlQuery));
        }

        private static SqlServerStringCompiledQuery _getDateTimeOffset;
        internal static SqlServerStringCompiledQuery GetDateTimeOffset
        {
            get
            {
                // The query object is created once and the same instance is returned on every
                // later call, with no copy.
                if (_getDateTimeOffset == null)
                {
                    _getDateTimeOffset = new SqlServerStringCompiledQuery("select SYSDATETIMEOFFSET()");
                }

                return _getDateTimeOffset;
            }
        }

        public override DateTimeOffset GetDatabaseTime()
        {
            return ExecuteScalar<DateTimeOffset>(GetDateTimeOffset);
        }

        public override bool IsValidDatabaseCollation()
        {
            string databaseCollationName = ExecuteScalar<string>(new SqlServerStringCompiledQuery("select DATABASEPROPERTYEX(DB_NAME(),'collation')"));
            // Single quotes are doubled so the name can sit inside the string literal below. A
            // null name stays null, and String.Concat treats it as empty.
            string escapedCollationName = databaseCollationName?.Replace("'", "''");
            int collationVersion = ExecuteScalar<int>(new SqlServerStringCompiledQuery(String.Concat("select COLLATIONPROPERTY('", escapedCollationName, "', 'version')")));

            return ValidateCollationNameAndVersion(databaseCollationName, collationVersion);
        }

        /// <summary>
        /// Looks at the collation name and version and determines if
        /// the collation is supported by OnBase.
        /// </summary>
        internal bool ValidateCollationNameAndVersion(string databaseCollation, int collationVersion)
        {
            // Both conditions must hold: version 2, and no "_SC" in the name, compared
            // case-sensitively. For example, a version-2 collation ending in _SC gives false.
            // databaseCollation must not be null, or Contains throws.
            return collationVersion == _supportedCollationVersion && !databaseCollation.Contains(_supplementaryCharactersKey);
        }

        internal string GetDatabaseQualifiedObjectName(string objectName)
        {
            Guard.StringIsNotNullOrEmpty(objectName, "objectName");

            // For example, dbo.Orders splits into dbo and Orders; each part is quoted by the
            // server, giving [dbo].[Orders].
            string[] dbParts = objectName.Split(new char[] { '.' });
            StringBuilder resultBuilder = new StringBuilder();
            SqlServerQueryNodeCompiledQuery quotedPartQuery = GetDatabaseQualifiedNameQuery(_queryNodeBuilderFactory);
            bool needToAppendDivider = false;

            foreach (string part in dbParts)
            {
                if (needToAppendDivider)
                {
                    resultBuilder.Append('.');
                }

                // Each part costs one server round trip, and the same query copy is reused with
                // its parameter replaced.
                quotedPartQuery.SetParameterValues(new List<object>() { part });

                resultBuilder.Append(_executionContext.ExecuteScalar<String>(quotedPartQuery));
                needToAppendDivider = true;
            }

            return resultBuilder.ToString();
        }

        internal T ExecuteScalar<T>(SqlServerStringCompiledQuery query)
        {
            return _executionContext.ExecuteScalar<T>(query);
        }
    }
}
