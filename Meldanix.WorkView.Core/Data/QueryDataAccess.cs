/*
 * Loads a single WorkView object's view data, either from the class's own tables or from an
 * external source. GetViewDataForObject sends negative IDs of external-style classes to
 * GetViewDataForExternalObject. Otherwise it selects one row, through a join when the query item
 * is a join, and may rewrite the SQL for external foreign-key columns; it then fills external
 * attributes, decrypts encrypted ones and builds the view data. The ODBC path builds its own SQL
 * with generateSqlForExternalQuery and generateSqlForQuery and reads it over a direct connection.
 * AppendColumnToQueryStringBuilder quotes column names that contain spaces and casts long columns
 * on MSSQL.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.WorkView.Core.Query;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Data
{
    /// <summary>
    /// Reads one object per call; no method here writes data.
    /// </summary>
    internal class QueryDataAccess : DataAccessBase, IQueryDataAccess
    {
        static JoinTable rmObjTable = new JoinTable(typeof(Object));

        #region Variables

        private readonly ICompositeKeyService _compositeKeyService;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly object _syncLock = new object();
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the QueryDataAccess class.
		/// </summary>
		/// <param name="dataObjectHelper">data object helper</param>
		/// <param name="compositeKeyService">composite key service</param>
        public QueryDataAccess(IDataObjectHelper dataObjectHelper, ICompositeKeyService compositeKeyService)
		{   _compositeKeyService = compositeKeyService; 
            _dataObjectHelper = dataObjectHelper;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the Database of a GenericDataAccess created for the data source. It is used
        /// below to render the join query as text.
        /// </summary>
        private OnBaseDatabase GetDatabase(string dataSourceName)
        {
            var dataAccess = new GenericDataAccess(dataSourceName);
            return dataAccess.Database;
        }

        /// <summary>
        /// Builds 'Select &lt;columns&gt; from &lt;table&gt;', adding 'where' and 'order by' only
        /// for non-empty clauses. When fixedObjectID is non-zero, the '_1' column is replaced by
        /// that literal; for example 12 gives 12"_1", so the row carries the given ID instead of
        /// one read from the table.
        /// </summary>
        private string generateSqlForQuery(string dataSourceName, IClass wvClass, TableDefinition tableDef, string whereClause, string orderClause, long fixedObjectID = 0L)
        {
            StringBuilder builder = new StringBuilder(128);

            builder.Append("Select");

            for (int i = 0; i < tableDef.Columns.Length; i++)
            {
                ColumnDefinition column = tableDef.Columns[i];

                // A comma goes before every column except the first.
                if (i != 0)
                {
                    builder.Append(", ");
                }

                builder.Append(" ");

                if (fixedObjectID != 0 && column.Alias == "_1")
                {
                    builder.Append(fixedObjectID.ToString() + "\"" + column.Alias + "\"");
                }
                else
                {
                    // The provider comes from the class's ODBC source name. For ODBC, the column
                    // is written plainly with 'as' and its alias. For other providers,
                    // AppendColumnToQueryStringBuilder adds quoting and the large-column cast for
                    // the session's data source.
                    if (OnBaseDatabase.GetDatabaseProvider(wvClass.ODBCSourceName.Trim()) == DatabaseProvider.ODBC)
                    {
                        builder.AppendFormat("{0} as \"{1}\" ", column.ColumnName, column.Alias);
                    }
                    else
                    {
                        AppendColumnToQueryStringBuilder(dataSourceName, builder, column.ColumnName, column.ColumnLength, column.Alias, null);
                    }
                }
            }

            builder.Append(" from ").Append(tableDef.TableName);

            if (!string.IsNullOrEmpty(whereClause))
            {
                builder.Append(" where ").Append(whereClause);
            }

            if (!string.IsNullOrEmpty(orderClause))
            {
                builder.Append(" order by ").Append(orderClause);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Builds the single-row select for an ODBC external object. The key column is the first
        /// attribute with IndexType above zero, and the method throws if there is none.
        /// </summary>
        private string generateSqlForExternalQuery(ISession session, IClass wvClass, long objectId, TableDefinition tableDef)
        {
            string keyExtColName = string.Empty;

            foreach (Attribute iwva in wvClass.Attributes)
            {
                if (iwva.IndexType > 0L)
                {
                    keyExtColName = iwva.ExtColumnName;
                    break;
                }
            }

            if (keyExtColName.Length == 0)
            {
                throw new Exception("External table PRIMARY KEY not configured");
            }
            string objIdStr = Convert.ToString(objectId);
            string whereClause = null;

            // it was decided that composite primary keys should always be positive
            // only odbc external keys get a negated ID
            if (wvClass.CompositeKeyComponents.Count == 0)
            {
                // With a single key column the object ID is expected to be negative, and its
                // leading minus sign is cut off the string. ID -42 therefore gives 'keycol = 42'.
                whereClause = keyExtColName + " = " + objIdStr.Substring(1);
                return generateSqlForQuery(session.DataSourceName, wvClass, tableDef, whereClause, string.Empty);
            }
            else
            {
                // With a composite key, the key service supplies the where clause for the ID.
                // Passing objectId fixes the '_1' column to that ID. The where text is appended
                // after the generated SQL, which has no where of its own because an empty clause
                // is passed.
                whereClause = _dataObjectHelper.ServiceAccess.CompositeKeyService.BuildJoinWithKeysWhereClause(session, wvClass, objectId);

                return generateSqlForQuery(session.DataSourceName, wvClass, tableDef, string.Empty, string.Empty, objectId) + " WHERE " + whereClause;
            }
        }

        /// <summary>
		/// This method adds the column to take into account column length greater than CLOB(2000)
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <param name="builder"></param>
		/// <param name="columnName"></param>
        /// <param name="columnLength"></param>
		/// <param name="columnAlias"></param>
		/// <param name="tableAlias">if not null add as alias qualifier</param>
		internal static void AppendColumnToQueryStringBuilder
            (string dataSourceName, StringBuilder builder, string columnName, long columnLength, string columnAlias, string tableAlias)
        {
            // Writes one select-list entry: the column, quoted when needed and optionally
            // qualified by tableAlias, followed by its alias in double quotes.
            Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(builder, "builder");

            string columnNameToUse = columnAlias;

            string columnNameInBrackets = null;
            string columnNameInBracketsAndQualifier = null;
            // A name containing a space is quoted unless the alias starts with _fn or Fn, or the
            // name already starts with [ or ". For a '_1' column written as '0-<name>', only the
            // part after '0-' is quoted: '0-My Key' becomes 0-"My Key", while 'First Name' becomes
            // "First Name".
            if ((columnName.IndexOf(' ') != -1) &&
                                    (!columnNameToUse.StartsWith("_fn")) &&
                                    (!columnNameToUse.StartsWith("Fn")))
            {
                if (columnNameToUse.Equals("_1") && (columnName.StartsWith("0-")))
                {
                    var ids = columnName.Substring(2);
                    if (ids[0] != '[' && ids[0] != '"')
                    {
                        columnNameInBrackets = "0-\"" + ids + "\"";
                    }
                }
                else if (columnName[0] != '[' && columnName[0] != '"')
                {
                    columnNameInBrackets = "\"" + columnName + "\"";
                }
            }
            // A non-empty tableAlias is prefixed with a dot, as in inst."First Name"; a null or
            // empty alias leaves the name unqualified.
            if (columnNameInBrackets != null)
            {
                columnNameInBracketsAndQualifier = string.IsNullOrEmpty(tableAlias) ? columnNameInBrackets : tableAlias + "." + columnNameInBrackets;
            }
            else
            {
                columnNameInBracketsAndQualifier = string.IsNullOrEmpty(tableAlias) ? columnName : tableAlias + "." + columnName;
            }

            var databaseProvider = OnBaseDatabase.GetOnBaseDatabaseProperties(dataSourceName).DatabaseProvider;
            // On MSSQL, a column of length 2000 or more is wrapped in CAST(... AS NVARCHAR(MAX)).
            // If no alias was given, the original column name becomes the alias, so the cast
            // result still has a name.
            if (columnLength >= 2000L && (databaseProvider ==  DatabaseProvider.MSSQL))
            {
                builder.Append("CAST(").Append(columnNameInBracketsAndQualifier).Append(" AS NVARCHAR(MAX))");
                if (String.IsNullOrEmpty(columnNameToUse))
                {
                    columnNameToUse = columnName;
                }
            }
            else 
            {
                builder.Append(columnNameInBracketsAndQualifier);
            }

            // The alias follows the expression after a space and without 'as', for example inst.c1
            // "_5"; nothing is written when the alias is empty.
            if (!String.IsNullOrEmpty(columnNameToUse))
            {
                builder.AppendFormat(" \"{0}\"", columnNameToUse);
            }
        }

        /// <summary>
        /// Gets the view data for object.
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="wvClass">The WorkView class of the object.</param>
        /// <param name="objectID">The ID of the object.</param>
        /// <param name="queryItem">The query item.</param>
        /// <returns>The IViewData.</returns>
        public IViewData GetViewDataForObject(ISession session, IClass wvClass, long objectID, IQueryItem queryItem)
        {
            // Negative IDs stand for objects held outside the class table. Classes flagged as ODBC
            // external, external data provider, archive method or new data method load them
            // through GetViewDataForExternalObject. A negative ID for any other class falls
            // through to the normal lookup.
            if (objectID < 0L)
            {
                if (wvClass.IsAnyFlagSet(ClassFlags.ODBCExternal) ||
                    wvClass.IsAnyFlagSet(ClassFlags.UseExternalDataProvider) ||
                    wvClass.IsAnyFlagSet(ClassFlags.HasArchiveMethod) ||
                    wvClass.IsAnyFlagSet(ClassFlags.HasNewDataMethod))
                {
                    return GetViewDataForExternalObject(session, wvClass, objectID, queryItem);
                }
            }
            GenericDataObject gdo = null;
            var columnDataAddresses = queryItem.ColumnDataAddresses;

            #region get object
            // A join query is filtered on its main table. For linked external classes it filters
            // on the unique index column with the ID negated, so -42 becomes 42; otherwise it
            // filters on objectid.
            if (queryItem.IsJoin)
            {
                var qMainTbl = queryItem.QueryMainTable.JoinTable;
                var jwc = new JoinWhereClause();

                if (wvClass.IsLinkedExternal && wvClass.UniqueIndexAttribute != null)
                {
                    jwc.Add(qMainTbl[wvClass.UniqueIndexAttribute.ColumnName], (0L - objectID));
                }
                else
                {
                    jwc.Add(qMainTbl["objectid"], objectID);
                }

                var ds = NewUnscopedDataOperation(session.DataSourceName);

                var onBaseDatabase = GetDatabase(session.DataSourceName);

                // The join is rendered to SQL text and parsed, so its join clause can be scanned
                // for foreign-key columns that point to external classes.
                string query = CompiledOperation.SelectGenericList(onBaseDatabase, queryItem.MeldanixDataJoin, jwc, null,false).
                    GetDebugString(onBaseDatabase.Properties);

                var sqlString = new SQLString(_dataObjectHelper, query);

                //Placeholder to indicate if any columns need to be checked for the ABS
                var columnsToFix = checkForColumnsToWrapInABS(session.DataSourceName, sqlString.JoinClause);

                //Check for large columns need to be fixed for ABS
                //Do a custom query to fix the ABS conversion
                if (columnsToFix.Count > 0)
                {
                    // When such columns exist, the text is rewritten by
                    // SQLString.FixSQLForABSColumns and run as a raw operation with objectID as
                    // its single integer parameter, keeping at most one row. A null or empty
                    // result leaves gdo null.
                    query = SQLString.FixSQLForABSColumns(query, columnsToFix);

                    List<ParameterInfo> parameters = new List<ParameterInfo>();
                    var topClause = new ParameterInfo(DataType.INTEGER, 0L, objectID);
                    parameters.Add(topClause);

                    var compiledOp = new CompiledOperation(query, parameters);

                    var genericObjectList = ds.SelectGenericList(compiledOp, 1);

                    if (genericObjectList == null || genericObjectList.Count == 0)
                    { gdo = null; }

                    else
                    {
                        gdo = genericObjectList[0];
                    }
                }
                else
                {
                    // With no columns to rewrite, the join runs directly with the where clause
                    // built above.
                    gdo = ds.SelectGeneric(queryItem.TableDef, queryItem.MeldanixDataJoin, jwc, null);
                }


            }
            else
            {
                // Non-join queries read the class table with a plain where clause and apply the
                // same negated unique index rule for linked external classes.
                var wc = new WhereClause();

                if (wvClass.IsLinkedExternal && wvClass.UniqueIndexAttribute != null)
                {
                    wc.Add(wvClass.UniqueIndexAttribute.ColumnName, (0L - objectID));
                }
                else
                {
                    wc.Add("objectid", objectID);
                }
                gdo = NewUnscopedDataOperation(session.DataSourceName).SelectGeneric(
                    queryItem.TableDef,
                    wc);
            }

            #endregion

            #region apply filterattribute processing to object

            // When no row matches, the method returns null rather than empty view data.
            if (gdo == null)
            {
                return null;
            }

            bool shouldProcessOdbcOrExternal = false;
            // Only the second character is checked, so any column name like _$12 triggers external
            // attribute resolution. The scan stops at the first match.
            foreach (string columnName in gdo.ColumnNames)
            {
                if ((columnName.Length > 1) && (columnName[1] == '$'))
                {
                    // a column in the results starts with _$ .. it has external attributes that need to be resolved
                    shouldProcessOdbcOrExternal = true;
                    break;
                }
            }

            var easyObject = gdo;
            if (shouldProcessOdbcOrExternal)
            {
                // Each column data address of the query item becomes a FilterViewAttribute. The
                // single row placed in alignData is the same easyObject used afterwards for
                // decryption and view data.
                var emanager = _dataObjectHelper.ServiceAccess.ExternalDataManagerService.CreateExternalDataManager();

                var columnsToAlign = new CoreObjectList<IFilterViewAttribute>();
                var alignData = new GenericDataObjectList();
                alignData.Add(easyObject);

                foreach (string columnName in columnDataAddresses)
                {
                    columnsToAlign.Add(new FilterViewAttribute(session.DataSourceName, _dataObjectHelper)
                    { FilterID = 0, DataAddress = columnName, HeadingName = columnName });
                }

                emanager.FillResultsWithMissingExternalData(session, columnsToAlign, 0L, alignData, 0, Int64.MaxValue);
            }

            // VL 72224 : Retrieve backing values of any encrypted fields in genericDataObject.
            _dataObjectHelper.ServiceAccess.AttributeEncryptionService.DecryptAnyEncryptedAttributes(session, easyObject, columnDataAddresses);

            // Transient items are resolved after decryption and external filling have updated the
            // row. The query item's map of related ODBC external attribute IDs is then carried
            // onto the view data.
            var r = _dataObjectHelper.ProviderAccess.ViewDataProvider.CreateViewData(session, wvClass, easyObject, null);
            r.ResolveViewItemTransients();
            r.MapOfEditorViewRelatedOdbcExternalAttributeIds = queryItem.MapOfEditorViewRelatedOdbcExternalAttributeIds;
            return r;

            #endregion
        }
        /// <summary>
        /// Scans the join clause for '.fk' followed by an attribute ID up to the next space;
        /// '.fk875870005 ' yields 875870005. If that attribute's related class is external without
        /// a composite key, 'fk875870005' is added once. Tags with no following space are skipped,
        /// and each search resumes three characters past the previous match.
        /// </summary>
        private List<string> checkForColumnsToWrapInABS(string dataSourceName, string LOJClause)
        {
            List<string> columnsToFix = new List<string>();

            /*
            * LOJClause: A111.891850260"strAttribute Desc" LEFT OUTER JOIN dbs."rmobjectinstance607472" A11 ON(A11."rmobjectinstance607472$1" = A111.c35142889) WHERE (A111.vchTypeTag like 'V%')
            */
            if (Meldanix.StringUtils.IsNotNullOrEmpty(LOJClause))
            {
                //Scan the LOJ clause for the existence of the ABS tags
                /*
                * .fk875870005$
                * .fk545078016$
                * .fk545078016$300_0
                */
                int nIndex = LOJClause.IndexOf(".fk");
                while (nIndex != -1)
                {
                    int lastSpaceIndex = LOJClause.IndexOf(" ", nIndex);
                    if (lastSpaceIndex != -1)
                    {
                        string sTag = LOJClause.Substring(nIndex + 3, lastSpaceIndex - nIndex - 3);
                        long attributeID = Convert.ToInt64(sTag);
                        // Unknown attribute IDs and attributes without a related class add
                        // nothing.
                        IAttribute wvAttribute = _dataObjectHelper.ProviderAccess.AttributeProvider.FromID(dataSourceName, attributeID);
                        if (wvAttribute != null)
                        {
                            if (wvAttribute.RelatedClass != null)
                            {
                                if (wvAttribute.RelatedClass.IsExternal && !wvAttribute.RelatedClass.HasCompositeKey)
                                {
                                    //Add the column that needs to be checked in ABS
                                    String columnToWrapInABS = "fk" + sTag;
                                    if (!columnsToFix.Contains(columnToWrapInABS))
                                    {
                                        columnsToFix.Add(columnToWrapInABS);
                                    }
                                }
                            }
                        }
                    }
                    nIndex = LOJClause.IndexOf(".fk", nIndex + 3);
                }
            }

            return columnsToFix;
        }


        /// <summary>
        /// Gets the view data for external object.
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="wvClass">The WorkView class of the object.</param>
        /// <param name="objectId">The external ID of the object.</param>
        /// <param name="queryItem">The query item.</param>
        /// <returns>The IViewData.</returns>
        public IViewData GetViewDataForExternalObject(ISession session, IClass wvClass, long objectId, IQueryItem queryItem)
        {
            // ODBC classes are read straight from the external table, while the other external
            // kinds go through the object provider. Any other class returns null.
            if (wvClass.IsAnyFlagSet(ClassFlags.ODBCExternal))
            {
                #region if ODBC
                TableDefinition tableDef = queryItem.TableDef;
                GenericDataObject result = new GenericDataObject(tableDef);
                // The using blocks dispose the connection, command and reader even when the query
                // throws.
                using (DbConnection odbcConnection = _dataObjectHelper.ServiceAccess.ExternalDataManagerService.CreateOdbcConnectionForExternalDataSource(wvClass))
                {
                    odbcConnection.Open();
                    using (DbCommand odbcCmd = odbcConnection.CreateCommand())
                    {
                        odbcCmd.CommandType = System.Data.CommandType.Text;
                        odbcCmd.CommandText = generateSqlForExternalQuery(session, wvClass, objectId, tableDef);

                        using (DbDataReader odbcReader = odbcCmd.ExecuteReader())
                        {
                            // Only the first row is read. If there is none, the GenericDataObject
                            // built from the table definition is still turned into view data, with
                            // no values filled.
                            if (odbcReader.Read())
                            {
                                // Each column is looked up by its alias. DBNull becomes null, and
                                // string values are trimmed, so a padded 'ABC  ' is stored as
                                // 'ABC'.
                                foreach (ColumnDefinition colDef in tableDef.Columns)
                                {
                                    int ordinal = odbcReader.GetOrdinal(colDef.Alias);
                                    object val = null;
                                    if (!odbcReader.IsDBNull(ordinal))
                                    {
                                        val = odbcReader.GetValue(ordinal);

                                        string strVal = val as string;
                                        if (strVal != null)
                                        {
                                            val = strVal.Trim();
                                        }
                                    }
                                    result[colDef.Alias] = val;
                                }
                                // For classes with calculated attributes, each transient attribute
                                // gets a null entry under its alias when the row lacks that
                                // column.
                                if (wvClass.HasCalculatedAttributes)
                                {
                                    foreach (IAttribute a in wvClass.Attributes)
                                    {
                                        if (a.IsTransient)
                                        {
                                            if (!result.ContainsColumn(a.Alias))
                                            {
                                                result[a.Alias] = null;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return _dataObjectHelper.ProviderAccess.ViewDataProvider.CreateViewData(
                    session,
                        wvClass,
                        result);
                #endregion if ODBC
            }
            else if (wvClass.IsAnyFlagSet(ClassFlags.UseExternalDataProvider) ||
                      (wvClass.IsAnyFlagSet(ClassFlags.HasArchiveMethod) || 
                       wvClass.IsAnyFlagSet(ClassFlags.HasNewDataMethod)))
            {
                // The object is loaded without view data; if it is not found, the method falls
                // through and returns null.
                if (_dataObjectHelper.ProviderAccess.ObjectProvider.GetObject(
                        session, wvClass, objectId, GetObjectFlags.NoViewData) is IObject odir)
                {
                    GenericDataObject result = new GenericDataObject();
                    // '_1' holds the object ID. Each data address is stored under '_' plus the
                    // address with dots replaced by underscores, so 'a.b' becomes '_a_b'. A
                    // missing attribute value is stored as null.
                    result["_1"] = odir.ID;
                    foreach (string columnDataAddress in queryItem.ColumnDataAddresses)
                    {
                        string val = null;
                        IAttributeValue attrValue = odir.GetAttributeValue(columnDataAddress);
                        if (attrValue != null)
                        {
                            val = attrValue.Value;
                        }
                        result[string.Format("_{0}", columnDataAddress.Replace(".", "_"))] = val;
                    }
                    return _dataObjectHelper.ProviderAccess.ViewDataProvider.CreateViewData(
                        session,
                        wvClass,
                        result);
                }
            }

            return null;
        }

        #endregion
    }
}
