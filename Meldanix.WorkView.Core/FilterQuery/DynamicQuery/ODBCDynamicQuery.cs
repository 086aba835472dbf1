/*
 * Runs WorkView filter queries against an ODBC external class by building SQL text strings rather
 * than a query tree. The constructor reads the external database's provider from the class's ODBC
 * settings. Each public execute path calls compile once, guarded by buildQueryTree, which fixes
 * the table and builds WHERE and ORDER BY strings from the inherited constraint and sort lists.
 * DataAccess then uses those strings to return rows, a cursor or a count, or they become the SQL
 * text.
 */
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.FilterQuery.DynamicQuery;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal class ODBCDynamicQuery : DynamicQueryBase
    {
        #region Private Vars
        private string _whereClause;
        private string _orderClause;   
        private TableDefinition _table;
        /// <summary>
        /// Provider reported by the external database; it is passed to DataAccess and to SQL
        /// generation.
        /// </summary>
        DatabaseProvider _externalDatabaseType;
        /// <summary>
        /// WorkView provider kind for the class; it selects Oracle, ODBC or SQL syntax for values
        /// and columns below.
        /// </summary>
        WorkViewDatabaseProvider _externalWorkViewDatabaseType;

        /// <summary>
        /// to_date mask used for parsed Date and Time values when the provider is Oracle or ODBC.
        /// </summary>
        private const string OracleDateFormat = "mm/dd/yyyy:hh24:mi:ss";
        /// <summary>
        /// .NET format for SQL and other providers' date literals, applied with the invariant
        /// culture.
        /// </summary>
        private const string SQLDateFormat = "MM/dd/yyyy HH:mm:ss";

        /// <summary>
        /// Indicates if the Query string on the object should be rebuilt through Compile
        /// </summary>
        bool buildQueryTree = true;
        #endregion
        #region Constructor
        public ODBCDynamicQuery(IDataObjectHelperPrivate dataObjectHelper, Meldanix.ISession session, IClass odbcBaseClass) : base(dataObjectHelper, session, odbcBaseClass)
        {
            // Source and user name are trimmed before the external database is created; only its
            // provider is kept afterward.
            Meldanix.Data.Database.OnBaseDatabase externalDB = Meldanix.Data.Database.DatabaseFactory.CreateExternalDatabase(this.Class.ODBCSourceName.Trim(), this.Class.ODBCUserName.Trim(), this.Class.NormalizedODBCPassword);
            _externalDatabaseType = externalDB.Properties.DatabaseProvider;
            _externalWorkViewDatabaseType = Meldanix.Common.Core.WorkView.WorkViewUtilities.GetWorkViewDatabaseProvider(this.Class);
        }
        #endregion
        #region Compiling and Executing
        /// <summary>
        /// Sets _table from the base table and the sorted dynamic class list without joins, then
        /// builds both clause strings from the current lists. Once buildQueryTree is false, later
        /// list changes reach only ExecuteForCount, which rebuilds its own WHERE string.
        /// </summary>
        private void compile(bool countQuery = false, long maxResults = -1, bool suppressABSFix = false)
        {            
            _table = DynamicQueryUtility.GetNonJoinedQueryTableDefinition(this.Table, GetSortedDynamicClassList());
            _whereClause = buildExternalQueryWhereClauseString();
            _orderClause = buildExternalQueryOrderClauseString();
        }

        /// <summary>
        /// Executes the compiled query and returns the result in a GenericDataObjectList
        /// </summary>
        public override Meldanix.Data.Legacy.GenericDataObjectList Execute(long maxResults, bool suppressParameterization = false)
        {
            if (buildQueryTree)  //if the Execute function is called the second time, the query tree will be populated already.  
            {
                compile(false, -1);

                // Execute, ExecuteCursor, ExecuteForCount and GetSQL share this flag, so whichever
                // runs first builds the strings for all of them.
                buildQueryTree = false;
            }

            // maxResults and ObjectIDIsDisplayColumn go to DataAccess together with the compiled
            // table, both clauses and the external provider type.
            return DataAccess.ExecuteOdbcExternalQuery(Class, _table, _whereClause, _orderClause, maxResults, _externalDatabaseType, ObjectIDIsDisplayColumn, _session);
        }
        public Meldanix.Data.Legacy.GenericDataObjectList ExecuteCursor()
        {
            if (buildQueryTree)  //if the Execute function is called the second time, the query tree will be populated already.  
            {
                compile(false);
                buildQueryTree = false;
            }

            return DataAccess.ExecuteCursorOdbcExternalQuery(Class, _table, _whereClause, _orderClause, _externalDatabaseType, _session);
        }
        public override long ExecuteForCount(bool suppressParameterization = false)
        {
            if (buildQueryTree)  //if the Execute function is called the second time, the query tree will be populated already.  
            {
                compile(false);
                buildQueryTree = false;
            }
            // The WHERE string is rebuilt here rather than reused from compile; a count needs no
            // ORDER BY.
            string countWhereClause = buildExternalQueryWhereClauseString();
            return DataAccess.ExecuteOdbcExternalQueryForCount(Class, _table, countWhereClause);
        }

        /// <summary>
        /// GetSQL returns the SQL that would be executed on the Execute method called. Mostly used for debugging.
        /// </summary>
        public override string GetSQL(long maxResults, bool applyABSFix = true)
        {
            if (buildQueryTree)
            {
                compile(false);
                buildQueryTree = false;
            }


            // Uses the same compiled table and clause strings that Execute passes to DataAccess.
            string SQLText = DynamicQueryUtility.GenerateSqlForQuery(DataObjectHelper, Class, _table, _whereClause, _orderClause, DataAccess, _externalDatabaseType);

            return SQLText;
        }        
        #endregion

        #region Private functions for generating the SQL query 
        /// <summary>
        /// Concatenates the constraints in list order inside one outer pair of parentheses; the
        /// counter lets every constraint but the last append its own connector, which joins it to
        /// the next. For A AND B this gives (A AND B); an empty list gives an empty string.
        /// </summary>
        private string buildExternalQueryWhereClauseString()
        {
            string whereClauseString = string.Empty;
            if (_dynamicWhereClauseList.Count > 0)
            {
                whereClauseString += "(";
                int i = 1;
                foreach (DynamicWhereClause item in _dynamicWhereClauseList)
                {
                    whereClauseString += buildWhereClauseForConstraint(item, i++ != _dynamicWhereClauseList.Count);
                }
                whereClauseString += ")";
            }
            return whereClauseString;
        }
        /// <summary>
        /// Emits opening parentheses, the column (upper-cased for Oracle or ODBC text), the
        /// operator, the value unless the operator is a null test, closing parentheses and an
        /// optional connector. Each list entry must be a FilterWhereClause, because the cast result
        /// is used without a null check.
        /// </summary>
        private string buildWhereClauseForConstraint(DynamicWhereClause whereClause, bool includeConnector)
        {
            FilterWhereClause constraint = whereClause as FilterWhereClause;
            string Unicode = "";
            // Unicode classes put N before quoted string literals, giving N'abc' instead of 'abc'.
            if (this.Class.IsAnyFlagSet(ClassFlags.IsUnicode))
            {
                Unicode = "N";
            }

            string constraintString = string.Empty;
            // The data address must parse as a whole number, or Convert.ToInt64 throws.
            long dataAddress = Convert.ToInt64(constraint.DataAddress);

            // We need to figure out if the attribute represents an string cleared with single quotes
            IAttribute attribute = DataObjectHelper.ProviderAccess.AttributeProvider.GetAttributes(DataSourceName).Find(dataAddress);
            // When the class attributes lack the address, the helper searches the stock attributes
            // and returns the match through ref, or throws, so attribute is not null at the
            // switch.
            string attrColumnName = this.columnNameFromAttribute(dataAddress, ref attribute);
            string operatorString = DynamicQueryUtility.OperatorToString(constraint);
            string value = Convert.ToString(constraint.ColumnValue);
            switch (attribute.Type)
            {
                case AttributeType.Text:
                case AttributeType.Alpha:
                    {
                        // For ODBC external classes, Oracle wraps the literal in NLS_UPPER and
                        // ODBC in UPPER to match the column wrapping below; SQL leaves it plain.
                        // For example, abc on Oracle for a Unicode class becomes
                        // NLS_UPPER(N'abc').
                        if (Class.IsAnyFlagSet(ClassFlags.ODBCExternal))
                        {
                            switch (_externalWorkViewDatabaseType)
                            {
                                case WorkViewDatabaseProvider.Oracle:
                                    value = string.Format("NLS_UPPER({1}'{0}')", WorkViewUtility.CheckAndEscapeDBStringValueForQuotes(value), Unicode);
                                    break;
                                case WorkViewDatabaseProvider.ODBC:
                                    value = string.Format("UPPER({1}'{0}')", WorkViewUtility.CheckAndEscapeDBStringValueForQuotes(value), Unicode);
                                    break;
                                case WorkViewDatabaseProvider.SQL:
                                default:
                                    value = string.Format("{1}'{0}'", WorkViewUtility.CheckAndEscapeDBStringValueForQuotes(value), Unicode);
                                    break;

                            }
                        }
                        else
                        {
                            value = string.Format("{1}'{0}'", WorkViewUtility.CheckAndEscapeDBStringValueForQuotes(value), Unicode);
                        }
                        break;
                    }


                case AttributeType.TextLongAlphanumeric:
                    {
                        // Long alphanumeric text is quoted but not upper-cased, and its column is
                        // not wrapped either.
                        value = string.Format("{1}'{0}'", WorkViewUtility.CheckAndEscapeDBStringValueForQuotes(value), Unicode);
                        break;
                    }
                case AttributeType.Date:
                case AttributeType.Time:
                    value = WorkViewUtility.CheckAndEscapeDBStringValueForQuotes(value);
                    // Parsing uses the current culture, while output uses the invariant culture.
                    // Unparseable values pass through quoted, with the N prefix only for the SQL
                    // provider.
                    DateTime dateTime = new DateTime();
                    if (DateTime.TryParse(value, out dateTime))
                    {                        
                        switch (_externalWorkViewDatabaseType)
                        {
                            case WorkViewDatabaseProvider.Oracle:
                            case WorkViewDatabaseProvider.ODBC:
                                // Oracle and ODBC both get to_date with the invariant "G" text and
                                // OracleDateFormat; SQL and any other provider get a quoted
                                // literal in SQLDateFormat.
                                value = string.Format("to_date('{0}','{1}')", dateTime.ToString("G", CultureInfo.InvariantCulture), OracleDateFormat);
                                break;
                            case WorkViewDatabaseProvider.SQL:
                            default:
                                value = string.Format("{1}'{0}'", dateTime.ToString(SQLDateFormat, CultureInfo.InvariantCulture), Unicode);
                                break;
                        }
                    }
                    else
                    {
                        if (_externalWorkViewDatabaseType == WorkViewDatabaseProvider.SQL)
                        {
                            value = string.Format("{1}'{0}'", value, Unicode);
                        }
                        else
                        {
                            value = string.Format("'{0}'", value);
                        }
                    }
                    break;
                default:
                    {   //if the value contains % sign, add surrounding single quotes
                        // Values containing % are quoted. So are values that do not parse as an
                        // invariant-culture number with exponents allowed. For example, 12.5 or
                        // 1E3 stays bare, while abc becomes 'abc' and an empty value becomes ''.
                        if (value.Contains('%'))
                        {
                            value = string.Format("'{0}'", WorkViewUtility.CheckAndEscapeDBStringValueForQuotes(value));
                        }
                        else if (!decimal.TryParse(value, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out _))
                        {
                            value = string.Format("'{0}'", WorkViewUtility.CheckAndEscapeDBStringValueForQuotes(value));
                        }
                        break;
                    }
            }

            // LeftParenCount opening parentheses come first, so a group can open here and close in
            // a later constraint.
            for (int i = 0; i < constraint.LeftParenCount; i++)
            {
                constraintString += "(";
            }

            // Only Alpha or Text attributes of ODBC external classes get a wrapped column; Oracle
            // uses NLS_UPPER and ODBC UPPER, so column and value are compared in the same case.
            if (Class.IsAnyFlagSet(ClassFlags.ODBCExternal)
                && (attribute.Type == AttributeType.Alpha || attribute.Type == AttributeType.Text))
            {
                switch (_externalWorkViewDatabaseType)
                {
                    case WorkViewDatabaseProvider.Oracle:
                        constraintString += string.Format("NLS_UPPER({0})", attrColumnName) + " " + operatorString;
                        break;
                    case WorkViewDatabaseProvider.ODBC:
                        //Convert the left side to upper-case since we will quote the right side during query to allow for case insensitivity
                        constraintString += string.Format("UPPER({0})", attrColumnName) + " " + operatorString;
                        break;
                    case WorkViewDatabaseProvider.SQL:
                    default:
                        constraintString += attrColumnName + " " + operatorString;
                        break;
                }
            }
            else
            {
                constraintString += attrColumnName + " " + operatorString;
            }

            // For null tests the condition ends at the operator text, and the value formatted
            // above is dropped.
            if (!constraint.IsNotnullOperator && !constraint.IsNullOperator)
            {
                constraintString = string.Format("{0} {1}", constraintString, value);
            }

            for (int i = 0; i < constraint.RightParenCount; i++)
            {
                constraintString += ")";
            }

            if (includeConnector)
            {
                // Any connector other than And becomes OR; the spaces around it separate it from
                // the next condition.
                string connectorString = constraint.Connector == Meldanix.Data.Connector.And ? "AND" : "OR";
                constraintString += string.Format(" {0} ", connectorString);
            }
            return constraintString;
        }
        /// <summary>
        /// Joins one column-and-direction term per sort in list order, with commas and no spaces,
        /// such as COL1 ASC,COL2 DESC; an empty list gives an empty string. Each entry must be a
        /// FilterOrderClause, and any OrderType other than Ascending sorts DESC.
        /// </summary>
        private string buildExternalQueryOrderClauseString()
        {
            string orderString = string.Empty;
            int i = 1;

            foreach (IDynamicOrderClause item in _dynamicOrderClauseList)
            {
                FilterOrderClause orderClause = item as FilterOrderClause;

                // Get the Attribute object for the data address.
                long dataAddress = Convert.ToInt64(orderClause.DataAddress);
                // A null result is allowed here; forSort true below lets the object ID with no
                // unique index fall back to a quoted "_1".
                IAttribute attribute = DataObjectHelper.ProviderAccess.AttributeProvider.GetAttributes(DataSourceName).Find(dataAddress);

                // Now get the column name for the sort criteria.
                string sortString = columnNameFromAttribute(dataAddress, ref attribute, true);

                // Now build the ORDER BY clause.
                string direction = (orderClause.OrderType == Meldanix.Data.OrderType.Ascending) ? "ASC" : "DESC";
                orderString += string.Format("{0} {1}", sortString, direction);

                if (i++ != _dynamicOrderClauseList.Count)
                {

                    orderString += ",";
                }
            }

            return orderString;
        }

        /// <summary>
        /// Returns the ODBC table column name from an attribute, assuming the attribute is for the table
        /// that would be in our global table data member already.  If not, the object returned will be
        /// wrong and the SQL won't work properly.
        /// </summary>
        private string columnNameFromAttribute(long attributeId, ref IAttribute attribute, bool forSort = false)
        {
            // This method is only useful if the attribute is filled in well.
            if (attribute == null)
            {
                // The stock attribute found here is written back through ref, so the caller's
                // attribute is replaced as well.
                attribute = DataObjectHelper.ProviderAccess.AttributeProvider.GetStockAttributes().Find(attributeId);
                if (attribute == null)
                {
                    throw new Exception("Could not find the specified Attribute.");
                }
            }

            string retVal = string.Empty;
            IAttribute asAttribute = attribute;
            // Non-stock attributes map to their escaped external column name. Stock attributes go
            // on to the object ID case, and a stock alias other than _1 yields an empty string.
            if (null != asAttribute && !(attribute is IStockAttribute))
            {
                retVal = WorkViewUtilities.EscapeDBNamePartsIfNecessary(asAttribute.ExtColumnName);
            }
            else if (attribute.Alias == "_1")
            {
                IAttribute primaryKeyAtt = Class.UniqueIndexAttribute;
                if (primaryKeyAtt != null)
                {
                    // The object ID becomes the text 0- followed by the unique index column's
                    // external name, unescaped; for example, KEYCOL gives 0-KEYCOL.
                    retVal = string.Format("{0}-{1}", "0", primaryKeyAtt.ExtColumnName);
                }
                else if (forSort)
                {
                    // This string is kept for legacy support of ObjectID sorting on ODBC classes.
                    retVal = "\"_1\"";
                }
                else
                {
                    // Without a unique index and outside sorting, the object ID has no column, so
                    // the constraint fails; composite-key classes get their own message.
                    if (Class.HasCompositeKey)
                    {
                        throw new Exception("Filters for ODBC External classes with Composite Keys cannot use objectID in constraints - objectid is not a column in the physical database table");
                    }
                    else
                    {
                        throw new Exception("External table PRIMARY KEY not configured");
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// This function is not implemented for ODBC type of queries.
        /// </summary>
        public override void SetDistinctClause(bool useDistinctClause)
        {
        }


        /// <summary>
        /// This function is not implemented for ODBC type of queries.
        /// </summary>
        public override IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> Execute(bool forCursor = true)
        {
            // Calling this overload always throws; ODBC rows come from Execute(long, bool)
            // instead.
            throw new NotImplementedException();
        }


        #endregion
    }
}
