using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Data.Database;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Data.Legacy
{
    #pragma warning disable 1591

    /// <summary>
    /// A compiled SQL operation for database manipulation.
    /// </summary>
    [Obsolete("CompiledOperation is exclusively used for hand-rolled SQL. Consider using Meldanix.Data's query API")]
    public sealed class CompiledOperation
    {
        /// <summary>
        /// More than 500 parameters logs a warning; more than 2000 logs an error and throws.
        /// </summary>
        private const int WARNING_PARAMETER_COUNT = 500;
        private const int ERROR_PARAMETER_COUNT = 2000;
        private static readonly object _lock = new object();
        
        /// <summary>
        /// RegEx to search for question marks in commands (for translation from "?" format to "@p0" format).
        /// </summary>
        private static Regex _regex = new Regex("(\\?)", RegexOptions.Compiled);

        /// <summary>
        /// RegEx to search for InClauses in commands that cannot be parameterized
        /// </summary>
        private static Regex _regexInClause = new Regex("(@multiVal)", RegexOptions.Compiled);

        private QueryItem _rootItem;

        private bool _suppressParameterization;

        private AliasMap _aliasMap = new AliasMap();

        /// <summary>
        /// Initializes a new instance of the <see cref="CompiledOperation"/> class.
        /// </summary>
        /// <param name="sql">The SQL statement recognized by the database server. Parameters should be
        /// represented in the SQL statement with a "?" in the appropriate place.</param>
        /// <param name="values">A collection of values that are embedded within the statement. They should be
        /// specified in the appropriate order of the "?"s. If the database does not use parameters for the statement, these values will be 
        /// inserted directly into the SQL statement.</param>
        [Obsolete("CompiledOperation is exclusively used for hand-rolled SQL. Consider using Meldanix.Data's query API")]
        public CompiledOperation(string sql, IEnumerable<ParameterInfo> values = null)
        {
            _rootItem = new QueryStringItem(new StringBuilder(sql), values ?? new ParameterInfo[0]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompiledOperation"/> class with the values
        /// listed one by one, in the order of the "?"s.
        /// </summary>
        [Obsolete("CompiledOperation is exclusively used for hand-rolled SQL. Consider using Meldanix.Data's query API")]
        public CompiledOperation(string sql, params ParameterInfo[] values)
            : this(sql, (IEnumerable<ParameterInfo>)values)
        {
        }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CompiledOperation"/> class.
        /// </summary>
        /// <param name="sb">The SQL statement recognized by the database server. Parameters should be
        /// represented in the SQL statement with a "?" in the appropriate place.</param>
        /// <param name="values">A collection of values that are embedded within the statement. They should be
        /// specified in the appropriate order of the "?"s. If the database does not use parameters for the statement, these values will be 
        /// inserted directly into the SQL statement.</param>
        [Obsolete("CompiledOperation is exclusively used for hand-rolled SQL. Consider using Meldanix.Data's query API")]
        public CompiledOperation(StringBuilder sb, IEnumerable<ParameterInfo> values)
        {
            if (values == null)
            {
                // A null value list is treated as empty so later enumeration never sees null.
                values = new ParameterInfo[0];
            }
            _rootItem = new QueryStringItem(sb, values);
        }

        internal CompiledOperation(QueryItem rootItem, AliasMap aliasMap)
        {
            _rootItem = rootItem;
            _aliasMap = aliasMap;
        }
        #endregion

        /// <summary>
        /// Determines whether this instance is empty.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </returns>
        [Obsolete("CompiledOperation is exclusively used for hand-rolled SQL. Consider using Meldanix.Data's query API")]
        public bool IsEmpty
        {
            get { return _rootItem == null || _rootItem.IsEmpty; }
        }

        internal string[] SelectColumns { get; set; }

        internal IList<DatabaseColumn> SpecifiedColumns { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to suppress parameterization and inline all parameters, and
        /// by extension in-clause lists.
        /// </summary>
        /// <value>
        /// <c>true</c> if parameterization should be suppressed; otherwise, <c>false</c>.
        /// </value>
        [Obsolete("CompiledOperation is exclusively used for hand-rolled SQL. Consider using Meldanix.Data's query API")]
        public bool SuppressParameterization
        {
            get { return _suppressParameterization; }
            set { _suppressParameterization = value; }
        }

        #region GetDebugString
        /// <summary>
        /// Gets a string containing the fully resolved statement. Designed for debugging purposes.
        /// </summary>
        /// <param name="props">The properties.</param>
        /// <param name="parameters">Additional parameters (to specify "?"s).</param>
        /// <returns>A string containing the fully resolved statement.</returns>
        [Obsolete("CompiledOperation is exclusively used for hand-rolled SQL. Consider using Meldanix.Data's query API")]
        public string GetDebugString(DatabaseProperties props, params object[] parameters)
        {
            Guard.VerifyArgumentNotNull(props);

            StringBuilder sb = new StringBuilder(256);

            List<string> convertedInlcauseParameters = null;
            List<ParameterInfo> convertedInclauseValues = null;
            List<object> convertedParameters = null;
            List<ParameterInfo> convertedParameterInfos = null;
            // The last argument tells GetValues whether dynamic parameters were supplied at all.
            IEnumerable<ParameterInfo> infos = _rootItem.GetValues(props, _aliasMap, sb, ((IEnumerable<object>)parameters).GetEnumerator(), parameters.Length != 0);
            // In-clause lists cannot be bound as one parameter, so they are expanded into literal
            // lists and the other values are inlined.
            if (parameters.Any(o => o is InClauseList))
            {
                var infoEnumerator = infos.GetEnumerator();
                // Parameters and infos are paired by position; the loop stops at whichever list
                // ends first.
                for (int i = 0; i < parameters.Length && infoEnumerator.MoveNext(); i++)
                {
                    var inClause = parameters[i] as InClauseList;
                    if (inClause != null)
                    {
                        if (convertedInlcauseParameters == null)
                        {
                            convertedInlcauseParameters = new List<string>();
                            convertedInclauseValues = new List<ParameterInfo>();
                        }
                        var inClauseString = buildInClauseString(props, inClause, infoEnumerator.Current);
                        convertedInlcauseParameters.Add(inClauseString);
                        convertedInclauseValues.Add(infoEnumerator.Current);
                    }
                    else
                    {
                        if (convertedParameters == null)
                        {
                            convertedParameters = new List<object>();
                            convertedParameterInfos = new List<ParameterInfo>();
                        }
                        convertedParameters.Add(parameters[i]);
                        convertedParameterInfos.Add(infoEnumerator.Current);
                    }
                }

                if (convertedParameters != null)
                {
                    var partialSQL = buildSQLString(props, convertedParameterInfos, sb.ToString(), convertedParameters.ToArray(), true);
                    // Ordinary values are inlined first, then each @multiVal is replaced with its
                    // expanded list.
                    return buildNonParameterizedInClauseString(convertedInclauseValues, partialSQL, convertedInlcauseParameters);
                }
                else
                {
                    return buildNonParameterizedInClauseString(convertedInclauseValues, sb.ToString(), convertedInlcauseParameters);
                }
            }
            else if (SuppressParameterization)
            {
                return buildSQLString(props, infos, sb.ToString(), parameters, true);
            }

            return sb.ToString();
        }

        private string buildNonParameterizedInClauseString(IEnumerable<ParameterInfo> values, string sql, List<string> parameters)
        {
            // Get the resolved ParameterInfo's.
            IEnumerator<ParameterInfo> enumerator = null;
            if (values != null)
            {
                enumerator = values.GetEnumerator();
            }

            int parameterCount = 0;
            // Each @multiVal match takes the next info; an info with a value uses that value's
            // text, otherwise the next prebuilt list string is used.
            return _regexInClause.Replace(sql, match =>
            {
                object val = null;
                if (enumerator != null && enumerator.MoveNext())
                {
                    val = enumerator.Current.Value;
                }
                if (val == null)
                {
                    // Assume it's a parameter.
                    if (parameters.Count > parameterCount)
                    {
                        return parameters[parameterCount++];
                    }

                    // With no value and no list string left, the marker is left unchanged.
                    return "@multiVal";
                }

                return val.ToString();
            });
        }

        /// <summary>
        /// Builds the SQL string with proper values.
        /// </summary>
        /// <param name="properties">The database properties.</param>
        /// <param name="values">The parameter infos, unresolved parameter values.</param>
        /// <param name="sql">The SQL builder containing the query.</param>
        /// <param name="parameters">The parameters passed in that need to be resolved.</param>
        /// <param name="replaceValues">Based on how this string will be used, sometimes we're forced to convert parameters to actual values, with single quotes, or
        /// inserting the text of values into the command (such as dbnull) for a value of '?'</param>
        /// <returns></returns>
        private string buildSQLString(DatabaseProperties properties, IEnumerable<ParameterInfo> values, string sql, object[] parameters, bool replaceValues)
        {
            IEnumerator<ParameterInfo> enumberator = null;
            if (values != null)
            {
                enumberator = values.GetEnumerator();
            }
            int parameterCount = 0;
            // Each "?" match takes the next info value in order; parameterCount advances on every
            // match so generated names line up with the parameters added in
            // loadParameterizedCommand.
            return _regex.Replace(sql, match =>
            {
                object val = null;
                string valStr = null;

                if (enumberator != null && enumberator.MoveNext())
                {
                    val = enumberator.Current.Value;
                }

                // The positional parameter is used only when the info has no value; otherwise the
                // info's own value is inlined.
                if (val == null && replaceValues && parameters.Length > parameterCount)
                {
                    // Get Parameter value from parameter array.
                    valStr = DBUtils.GetSQLValue(properties, parameters[parameterCount]);
                }
                else if (val != null && replaceValues)
                {
                    // Convert parameter to value SQL.
                    valStr = DBUtils.GetSQLValue(properties, val);
                }
                else
                {
                    // Construct a parameter name.
                    valStr = getParameterPrefix(properties);
                    // ODBC uses bare "?" markers, so no index is appended; SQL Server gives "@p0",
                    // "@p1" and Oracle ":0", ":1".
                    if (!properties.IsODBC)
                    {
                        valStr += parameterCount.ToString();
                    }
                }
                parameterCount++;

                return valStr;
            });
        }

        /// <summary>
        /// Get the Parameter Prefix.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <returns>The correct parameter prefix for the context provided.</returns>
        private string getParameterPrefix(DatabaseProperties properties)
        {
            string prefix = null;
            if (properties.IsODBC)
            {
                prefix = "?";
            }
            else
            {
                switch (properties.DatabaseProvider)
                {
                    case DatabaseProvider.SQL:
                        prefix = "@p";
                        break;

                    case DatabaseProvider.Oracle:
                        prefix = ":";
                        break;
                }
            }

            // Null for a non-ODBC provider other than SQL or Oracle.
            return prefix;
        }
        #endregion

        internal LoggableCommandBuilder LoadCommand(OnBaseDatabase database, params object[] parameters)
        {
            StringBuilder sb = new StringBuilder(256);
            IEnumerable<ParameterInfo> infos = _rootItem.GetValues(database.Properties, _aliasMap, sb, ((IEnumerable<object>)parameters).GetEnumerator(), parameters.Length != 0);
            string sql = sb.ToString();

            if (SuppressParameterization)
            {
                return loadInlinedCommand(infos, sql, database, parameters);
            }

            return loadParameterizedCommand(infos, sql, database, parameters);
        }

        /// <summary>
        /// Retrieves the items collected by workers when using UseDynamicParams.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="parameters">The parameters provided by user.</param>
        /// <returns></returns>
        internal IEnumerable<ParameterInfo> GetParameterInfoItems(OnBaseDatabase database, params object[] parameters)
        {
            StringBuilder sb = new StringBuilder(256);
            return _rootItem.GetValues(database.Properties, _aliasMap, sb, ((IEnumerable<object>)parameters).GetEnumerator(), parameters.Length != 0);
        }

        /// <summary>
        /// Creates a command that inlines all the parameters, and by extension in-clause lists.
        /// </summary>
        /// <param name="parameterInfos">The parameter values.</param>
        /// <param name="sql">The raw SQL string.</param>
        /// <param name="database">The database.</param>
        /// <param name="parameters">The parameters passed in.</param>
        /// <returns>The inlined command, with column values injected into the command.</returns>
        private LoggableCommandBuilder loadInlinedCommand(IEnumerable<ParameterInfo> parameterInfos, string sql, OnBaseDatabase database, object[] parameters)
        {
            List<object> unparameterizedObjects = null;
            List<string> unparameterizedInClauses = null;
            List<ParameterInfo> unparameterizedInInfos = null;
            List<ParameterInfo> unparameterizedObjectInfos = null;

            // If there is an inclause parameter present, we need to track things.
            if (parameters.Any(o => o is InClauseList))
            {
                unparameterizedObjects = new List<object>();
                unparameterizedInClauses = new List<string>();
                unparameterizedInInfos = new List<ParameterInfo>();
                unparameterizedObjectInfos = new List<ParameterInfo>();
            }

            LoggableCommandBuilder odObject;

            if (parameterInfos != null)
            {
                // Resolve each parameter with current parameter value.
                int i = 0;
                foreach (ParameterInfo info in parameterInfos)
                {
                    DbType dbType;
                    long length = info.ColumnLength;
                    object val = info.Value;

                    DBUtils.ConvertDataTypeToDbType(info.DataType, database.Properties.DatabaseProvider, val, out dbType, ref length);

                    if (info.IsDynamic)
                    {
                        // If this is a dynamic parameter, pull its info from the
                        // parameters list (which is dynamic) instead of at compile-time.
                        if (i >= parameters.Length)
                        {
                            throw new ArgumentException("Invalid number of Dynamic Parameters used in Compiled Operation.");
                        }

                        var inClause = parameters[i] as InClauseList;
                        if (inClause != null)
                        {
                            // The list is expanded into literal text and kept out of the scalar
                            // list so the "?" pass does not consume it.
                            var inClauseString = buildInClauseString(database.Properties, inClause, info);
                            unparameterizedInClauses.Add(inClauseString);
                            unparameterizedInInfos.Add(info);

                            i++;

                            continue;
                        }

                        val = parameters[i];
                    }

                    // The cast to int assumes the column length fits in an int; a length of zero
                    // or less skips truncation.
                    truncateParameterValue(database, info.DataType, (int)info.ColumnLength, ref val);

                    // Scalars are collected separately only when in-clauses exist, so that both
                    // lists keep their own order.
                    if (unparameterizedObjects != null)
                    {
                        unparameterizedObjects.Add(val);
                        unparameterizedObjectInfos.Add(info);
                    }

                    i++;
                }
            }
            else if (parameters.Length != 0)
            {
                throw new ArgumentException("Parameters passed in that have no matching ParameterInfo.");
            }

            // When no in-clause is present, the original infos and parameters are inlined
            // unchanged.
            sql = buildSQLString(
                database.Properties,
                unparameterizedObjectInfos ?? parameterInfos,
                sql,
                unparameterizedObjects?.ToArray() ?? parameters,
                true);

            // Not null and greater than zero
            if (unparameterizedInClauses?.Count > 0)
            {
                sql = buildNonParameterizedInClauseString(unparameterizedInInfos, sql, unparameterizedInClauses);
            }

            odObject = database.CreateTextCommandBuilder(sql);

            setLogQueryForInLinedCommand(odObject, sql);

            return odObject;
        }

        private void setLogQueryForInLinedCommand(LoggableCommandBuilder commandBuilder, string logSql)
        {
            if (LogContextFactory.Instance.ShouldLog(LogLevel.Debug))
            {
                commandBuilder.SetLogSql(logSql);
            }
            else
            {
                commandBuilder.DoNotLog();
            }
        }

        private string buildInClauseString(DatabaseProperties properties, InClauseList parameters, ParameterInfo parameterInfo)
        {
            StringBuilder inString = new StringBuilder(128);
            foreach (var param in parameters)
            {
                inString
                    .Append(DBUtils.ConvertToColumnValue(properties, parameterInfo.DataType, param))
                    .Append(", ");
            }
            // Removes the trailing ", ". An empty list would make the length negative and throw.
            inString.Remove(inString.Length - 2, 2);

            return inString.ToString();
        }

        private LoggableCommandBuilder loadParameterizedCommand(IEnumerable<ParameterInfo> parameterInfos, string sql, OnBaseDatabase database, params object[] parameters)
        {
            LoggableCommandBuilder retval = database.CreateTextCommandBuilder(sql);

            if (parameterInfos != null && parameterInfos.Any())
            {
                // Resolve each parameter with current parameter value.
                int i = 0;
                foreach (ParameterInfo info in parameterInfos)
                {
                    DbType dbType;
                    long length = info.ColumnLength;
                    object val = info.Value;

                    DBUtils.ConvertDataTypeToDbType(info.DataType, database.Properties.DatabaseProvider, val, out dbType, ref length);

                    if (info.IsDynamic)
                    {
                        // If this is a dynamic parameter, pull its info from the
                        // parameters list (which is dynamic) instead of at compile-time.
                        if (i >= parameters.Length)
                        {
                            throw new ArgumentException("Invalid number of Dynamic Parameters used in Compiled Operation.");
                        }

                        val = parameters[i];
                    }

                    truncateParameterValue(database, info.DataType, (int)info.ColumnLength, ref val);

                    // Build parameter.
                    database.AddParameter(retval, getParameterPrefix(database.Properties) + i.ToString(), dbType, length, val);
                    i++;
                }

                // With replaceValues false, every "?" becomes a parameter name matching the names
                // added above.
                sql = buildSQLString(database.Properties, parameterInfos, sql, parameters, false);
            }
            else if (parameters.Length != 0)
            {
                throw new ArgumentException("Parameters passed in that have no matching ParameterInfo.");
            }
            retval.SetCommandText(sql);

            if (retval.ParameterCount > ERROR_PARAMETER_COUNT)
            {
                StackTrace stackTrace = new StackTrace();
                ErrorViewerWriter.Write(
                    0,
                    $"Parameters in database command exceeds maximum parameters allowed:{ERROR_PARAMETER_COUNT}, parameters used:{retval.ParameterCount}{Environment.NewLine}{stackTrace.ToString()}",
                    LogLevel.Error
                );
                throw new AggregateException("Parameters in database command exceeds maximum parameters allowed");
            }

            if (retval.ParameterCount > WARNING_PARAMETER_COUNT)
            {
                StackTrace stackTrace = new StackTrace();
                WarningLogWriter.Write(
                    "Parameters in command exceed recommended parameters allowed:{0}, parameters used:{1} {2}{3}",
                    WARNING_PARAMETER_COUNT,
                    retval.ParameterCount,
                    Environment.NewLine,
                    stackTrace.ToString()
                );
            }
            // Builds a fully inlined copy of the SQL only when debug logging is enabled, to avoid
            // the cost otherwise.
            setLogQueryForParameterizedCommand(retval, parameters, database.Properties);
            return retval;
        }

        private void setLogQueryForParameterizedCommand(LoggableCommandBuilder commandBuilder, object[] parameters, DatabaseProperties databaseProperties)
        {
            if (LogContextFactory.Instance.ShouldLog(LogLevel.Debug))
            {
                string logSql = null;
                bool shuold = SuppressParameterization;
                // The flag is changed temporarily so GetDebugString inlines values; it is restored
                // afterwards, but the shared instance is not locked while this runs.
                SuppressParameterization = true;
                logSql = GetDebugString(databaseProperties, parameters);
                SuppressParameterization = shuold;
                commandBuilder.SetLogSql(logSql);
            }
            else
            {
                commandBuilder.DoNotLog();
            }
        }

        private static void truncateParameterValue(OnBaseDatabase database, DataType dataType, int length, ref object value)
        {
            if (length <= 0)
            {
                return;
            }

            if (dataType == DataType.String || dataType == DataType.OnBaseString)
            {
                if (!Convert.IsDBNull(value) && value != null)
                {
                    string strVal = value as string;
                    if (strVal == null)
                    {
                        // A non-string value on a string column is rejected rather than converted.
                        throw new InvalidOperationException("DataType does not match the value's data type");
                    }
                    else
                    {
                        // Unicode columns are measured in characters; other columns are measured
                        // in bytes of the current ANSI code page.
                        if (database.Properties.SupportsUnicode)
                        {
                            if (strVal.Length > length)
                            {
                                value = strVal.Substring(0, length);
                            }
                        }
                        else
                        {
                            value = SubstringOfByteSize(strVal, length);
                        }
                    }
                }
            }
        }

        private static string SubstringOfByteSize(string value, int maxByteCount)
        {
            if (!string.IsNullOrEmpty(value) && maxByteCount > 0)
            {
                Encoding enc = Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.ANSICodePage);
                int byteCount = enc.GetByteCount(value);
                if (byteCount > maxByteCount)
                {
                    if (enc.IsSingleByte)
                    {
                        value = value.Substring(0, maxByteCount);
                    }
                    else
                    {
                        char[] chars = value.ToCharArray();
                        int upperBound = chars.Length;
                        int positionByteCount = 0;
                        // Characters are dropped from the end until the encoded size fits.
                        // Example: ten characters taking 2 bytes each (20 bytes) with a limit of
                        // 15 drop three characters, leaving 14 bytes.
                        while (byteCount - positionByteCount > maxByteCount)
                        {
                            positionByteCount += enc.GetByteCount(chars, upperBound - 1, 1);
                            upperBound--;
                        }
                        value = new string(chars, 0, upperBound);
                    }
                }
            }

            return value;
        }

        #region static methods to generate CompiledOperations

        /// <summary>
        /// Returns a CompliedOperation to generate a generic list of results. This will Select from the 
        /// specified table in the TableDefinition, and include the select columns for each ColumnSelectType indicated.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="tableDef">The table to select from.</param>
        /// <param name="whereClause">The WhereClause.</param>
        /// <param name="orderClause">The OrderClause.</param>
        /// <param name="useDistinct">if set to <c>true</c> [use distinct].</param>
        /// <returns>A CompiledOperation instance.</returns>
        [Obsolete("Deprecated. Consider using Meldanix.Data's query API")]
        public static CompiledOperation SelectGenericList(OnBaseDatabase database, TableDefinition tableDef, WhereClause whereClause, OrderClause orderClause, bool useDistinct)
        {
            return QueryBuilder.GenerateSelectSql(database, tableDef, whereClause, orderClause, SelectType.SelectColumns, useDistinct);
        }

        /// <summary>
        /// Returns a CompliedOperation to generate a generic list of results. This will Select from the tables in the
        /// specified join, and include the select columns for each ColumnSelectType indicated.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="join">The join.</param>
        /// <param name="whereClause">The Where Clause.</param>
        /// <param name="orderClause">The Order Clause.</param>
        /// <param name="useDistinct">if set to <c>true</c> [use distinct].</param>
        /// <returns>A CompiledOperation instance.</returns>
        [Obsolete("Deprecated. Consider using Meldanix.Data's query API")]
        public static CompiledOperation SelectGenericList(OnBaseDatabase database, Join join, JoinWhereClause whereClause, JoinOrderClause orderClause, bool useDistinct)
        {
            return QueryBuilder.GenerateSelectSql(database, join, whereClause, orderClause, SelectType.SelectColumns, useDistinct);
        }

        /// <summary>
        /// Unions the specified operations.
        /// </summary>
        /// <param name="operations">The operations.</param>
        /// <returns>A CompiledOperation with UNIONS included.</returns>
        [Obsolete("Deprecated. Consider using Meldanix.Data's query API")]
        public static CompiledOperation Union(IEnumerable<CompiledOperation> operations)
        {
            // An empty sequence gives a CompiledOperation with a null root, which IsEmpty reports
            // as empty.
            Guard.VerifyArgumentNotNull(operations);

            QueryItem rootItem = null;
            QueryItem curItem = null;

            AliasMap aliasMap = new AliasMap();
            foreach (CompiledOperation op in operations)
            {
                if (rootItem == null)
                {
                    rootItem = op._rootItem;
                    curItem = rootItem;
                }
                else
                {
                    // Each later operation is chained after a " UNION " item; the item chains of
                    // the inputs are linked directly, not copied.
                    QueryStringItem union = new QueryStringItem();
                    union.Builder.Append(" UNION ");
                    curItem.NextItem = union;
                    union.NextItem = op._rootItem;
                    curItem = op._rootItem;
                }

                // Moves to the tail of the chain so the next UNION is appended at the end.
                while (curItem.NextItem != null)
                {
                    curItem = curItem.NextItem;
                }

                // Aliases from every operation are merged into one map for the combined operation.
                aliasMap.Merge(op._aliasMap);
            }

            return new CompiledOperation(rootItem, aliasMap);
        }
        #endregion

        #pragma warning restore 1591
    }
}
