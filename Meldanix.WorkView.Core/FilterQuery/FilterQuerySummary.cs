/*
 * Builds and runs a grouped summary query over the rows an existing filter query selects.
 * SummaryCommand splits a command string such as "groupby:4;count:4;countpct:4" into
 * verb/attribute pairs, each naming a view attribute of the filter by position. generateSQL parses
 * the filter's own SQL into an SQLString and finds each referenced column through
 * findSelectColumnByDataAddress. It then writes a new SELECT whose group-by, count and percentage
 * columns are aliased "0", "1", "2" and so on. Execute fetches the total count when needed, runs
 * that SQL, appends a Total row and attaches the per-column view attributes that generateSQL
 * leaves behind.
 */
using FenteLor;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.FilterQuery;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.WorkView.Core.FilterQuery
{
    class FilterQuerySummary : IFilterQuerySummary
    {
        private IDataObjectHelper _dataObjectHelper;

        /// <summary>
        /// Width 6 with 2 decimals for SQL Server STR, so a percentage comes back as right-aligned
        /// text such as " 20.00".
        /// </summary>
        private const string NUMERICFIELDPRECISION = "6,2";
        /// <summary>
        /// Oracle TO_CHAR format mask with two decimals; the FM prefix drops the padding that STR
        /// would add.
        /// </summary>
        private const string ORACLE_NUMERICFIELDPRECISION = "'FM990.00'";

        internal FilterQuerySummary(IDataObjectHelper dataObjectHelper, IFilterQuery query, string summaryProperties)
        {
            _dataObjectHelper = dataObjectHelper;
            FilterQuery = query;
            SummaryProperties = summaryProperties;
        }

        #region IFilterQuerySummary Members
        public IFilterQuery FilterQuery { get; private set; }

        public string SummaryProperties { get; internal set; }

        /// <summary>
        /// generateSQL fills SummaryFilterViewAttributes as a side effect, so copying that property
        /// onto the result only works after the SQL has been built.
        /// </summary>
        public IQueryResults Execute()
        {
            GenericDataAccess dataAccess = null;
            Meldanix.Data.DatabaseProvider dbProvider = Meldanix.Data.DatabaseProvider.SQL;
            // For an ODBC external class the external connection is registered and its provider
            // decides the SQL dialect used by generateSQL; otherwise the session's data source and
            // its provider are used.
            if (((IClassProperties)FilterQuery.Class).IsODBCExternal)
            {
                IClass xmlClass = FilterQuery.Filter.Class;
                Meldanix.Data.Database.OnBaseDatabase odbcOnBaseEntityDatabase = _dataObjectHelper.ServiceAccess.ExternalDataManagerService.RegisterExternalODBCConnection(xmlClass);
                Meldanix.Data.DatabaseProvider odbcDBProvider = odbcOnBaseEntityDatabase.Properties.DatabaseProvider;
                dbProvider = odbcOnBaseEntityDatabase.Properties.DatabaseProvider;
                dataAccess = new GenericDataAccess(((IClassProperties)xmlClass).ODBCSourceName);
            }
            else
            {
                dataAccess = new GenericDataAccess(FilterQuery.Session.DataSourceName);
                dbProvider = dataAccess.DatabaseProvider;
            }

            long totalCount = 0;
            string strTotalCount = "0";
            // The total row count costs an extra query, so it is only fetched when some command
            // uses a pct or count verb; otherwise the total stays "0".
            if (SummaryProperties.IndexOf("pct:", StringComparison.InvariantCultureIgnoreCase) != -1
                || SummaryCommand.ParseRawCommandSegment(SummaryProperties).FindByVerb("count").Count > 0)
            {
                totalCount = FilterQuery.ExecuteForCount();
                strTotalCount = totalCount.ToString();
            }
            string sql = generateSQL(totalCount, strTotalCount, dbProvider);
            Meldanix.Data.Legacy.GenericDataObjectList gObjList = dataAccess.NewDataOperation().SelectGenericList(null, sql);
            // Keys "0", "1", "2" are the position aliases from generateSQL; with
            // "groupby:4;count:4;countpct:4", column "2" holds STR text such as " 20.00" and
            // trimming strips the padding. Rows with two or fewer columns are left as they are.
            foreach (Meldanix.Data.Legacy.GenericDataObject gObj in gObjList)
            {
                if (gObj.Count > 2)
                {
                    gObj["2"] = gObj["2"].ToString().Trim();
                }
            }
            // The Total row uses the same keys: a label, the total count (or "0" when no count was
            // fetched) and a fixed 100.00 percentage.
            Meldanix.Data.Legacy.GenericDataObject gTotal = new Meldanix.Data.Legacy.GenericDataObject(null);
            gTotal["0"] = "Total";
            gTotal["1"] = strTotalCount;
            gTotal["2"] = "100.00";
            gObjList.Add(gTotal);
            QueryResults result = new QueryResults(_dataObjectHelper, FilterQuery.Session, FilterQuery.Filter, FilterQuery.Filter.Class, gObjList, FilterQuery);
            ((IQueryResults)result).FilterViewAttributes = this.SummaryFilterViewAttributes;
            return result;
        }
        /// <summary>
        /// Filled by generateSQL with one entry per command, in column order; it is null until
        /// Execute has built the SQL.
        /// </summary>
        public Meldanix.ICoreObjectList<IFilterViewAttribute> SummaryFilterViewAttributes { get; set; }
        #endregion

        /// <summary>
        /// Reuses the filter's own SQL as the source of the FROM, WHERE and GROUP BY parts and
        /// writes a fresh select list in front of them.
        /// </summary>
        private string generateSQL(long totalCount, string strTotalCount, Meldanix.Data.DatabaseProvider dbType)
        {
            string fromClause = FilterQuery.GenerateSQL(-1, false);
            SQLString sqlString = new SQLString(_dataObjectHelper, fromClause);
            Meldanix.ICoreObjectList<IFilterViewAttribute> sourceFilterViewAttrs = FilterQuery.ViewAttributes;
            var summaryFilterViewAttributes = new Meldanix.Common.Core.CoreObjectList<IFilterViewAttribute>();
            SummaryCommandList commands = SummaryCommand.ParseRawCommandSegment(this.SummaryProperties);

            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");

            int colNumber = 0;
            foreach (SummaryCommand cmd in commands)
            {
                string summaryColumnIndex = colNumber.ToString();
                // The command's Attribute is used as a position in the filter's view attributes;
                // text that is not numeric makes Convert.ToInt64 throw FormatException.
                long fviAttributeId = Convert.ToInt64(cmd.Attribute);
                IFilterViewAttribute orig_fvi = sourceFilterViewAttrs[(int)fviAttributeId];
                SQLString.SelectColumn column = findSelectColumnByDataAddress(sqlString, orig_fvi.DataAddress);
                if (column == null)
                {
                    // Should not happen... all columns selected in From clause are in the ParsedSQL object.
                    throw new System.Exception("Data address not found in parsed SQL - FilterQuerySummary.generateSQL for summary");
                }

                string fvColumnIdentifier = column.ColumnName;
                string origHeading = orig_fvi.HeadingName;

                // Each command gets its own new view attribute that copies only the data address;
                // the heading and aggregate type are set per verb below.
                var summary_fvi = new FilterViewAttribute(FilterQuery.Session.DataSourceName, new FenteLor.rmfilterviewattribute(), _dataObjectHelper);
                {
                    summary_fvi.DataAddress = orig_fvi.DataAddress;
                }
                switch (cmd.Verb)
                {
                    case "groupby":
                        // The grouped column is both added to GROUP BY and selected, aliased by
                        // its position.
                        sqlString.AppendToGroupBy(fvColumnIdentifier);
                        sb.AppendFormat("{0} \"{1}\"", fvColumnIdentifier, summaryColumnIndex);
                        summary_fvi.HeadingName = origHeading;
                        summary_fvi.SummaryAggregateType = summary_fvi.GetAttribute().Type;
                        break;
                    case "countpct":
                        {
                            // With a total of zero a literal 0 is selected, so the division below
                            // never divides by zero.
                            if (totalCount == 0)
                            {
                                sb.AppendFormat("0 \"{0}\"", summaryColumnIndex);
                            }
                            else
                            {
                                // The total is written into the SQL as text. Example: with a total
                                // of 250 and a group of 50 rows this gives count(*)*100.0/250 =
                                // 20.0.
                                string perc = string.Format("count({0})*100.0/{1}", "*", strTotalCount);
                                if (dbType == Meldanix.Data.DatabaseProvider.Oracle)
                                {
                                    // Oracle has no STR, so TO_CHAR with the format mask produces
                                    // the two-decimal text there.
                                    sb.AppendFormat("TO_CHAR({0},{1}) \"{2}\"", perc, ORACLE_NUMERICFIELDPRECISION, summaryColumnIndex);
                                }
                                else
                                {
                                    sb.AppendFormat("STR({0},{1}) \"{2}\"", perc, NUMERICFIELDPRECISION, summaryColumnIndex);
                                }
                            }
                        }

                        summary_fvi.HeadingName = "Count(%)";
                        summary_fvi.SummaryAggregateType = AttributeType.Number;
                        break;
                    case "sumpct":
                        // Only groupby, countpct and count are handled; sumpct and any other verb
                        // throw NotImplementedException while the SQL is built, before the summary
                        // query runs.
                        throw new NotImplementedException("Not currently implemented - StatusView portlets do not use this verb");
                    case "count":
                        sb.AppendFormat("count(*) \"{0}\"", summaryColumnIndex);
                        summary_fvi.HeadingName = "Count";
                        summary_fvi.SummaryAggregateType = AttributeType.Number;
                        break;
                    default:
                        throw new NotImplementedException("Not currently implemented - StatusView portlets do not use this verb");
                }

                sb.Append(",");
                summaryFilterViewAttributes.Add(summary_fvi);
                ++colNumber;
            }
            SummaryFilterViewAttributes = summaryFilterViewAttributes;
            // Drops the trailing comma left by the last column; the parsed clauses then follow
            // with single spaces between them.
            sb.Length--;
            sb.Append(" ");
            sb.Append(sqlString.FromClause);
            sb.Append(" ");
            sb.Append(sqlString.WhereClause);
            sb.Append(" ");
            sb.Append(sqlString.GroupByClause);
            return sb.ToString();
        }


        /// <summary>
        /// Returns the alias of the first table whose name matches case-insensitively; an empty
        /// alias counts as not found, so the result is false then as well.
        /// </summary>
        private bool tryGetTablePrefix(Dictionary<string, string> tableAlias2TableNames, string tableNameToLookFor, out string tablePrefix)
        {
            tablePrefix = string.Empty;
            foreach (var pair in tableAlias2TableNames)
            {
                string loopTableName = pair.Value;
                string loopTableAlias = pair.Key;

                if (string.Equals(loopTableName, tableNameToLookFor, StringComparison.InvariantCultureIgnoreCase))
                {
                    tablePrefix = loopTableAlias;
                    break;
                }
            }
            return !string.IsNullOrEmpty(tablePrefix);
        }

        /// <summary>
        /// Decides whether a stock attribute's value is read through the rmobject alias; attributes
        /// that also live on the instance table are not redirected there.
        /// </summary>
        private bool pullValueFromRmObjectTable(long attributeId)
        {
            return WorkViewUtility.IsStockAttributeOnRmObjectTable(attributeId) && !WorkViewUtility.IsStockAttributeOnRmObjectInstanceTable(attributeId);
        }

        /// <summary>
        /// Tries three tests on each select column, in select-list order: the alias equals
        /// colAlias, the qualified name equals the table alias plus ColumnName, or the alias equals
        /// colName. The first column that passes any test is returned, and null means none did.
        /// </summary>
        private SQLString.SelectColumn findSelectColumnByDataAddress(SQLString sqlString, string dataAddress)
        {
            string colAlias, colName;
            colAlias = colName = null;
            string colName_alternative = "attr";

            var dottedAddress = _dataObjectHelper.ProviderAccess.DottedAddressProvider.CreateDottedAddress(FilterQuery.Session, FilterQuery.Class, dataAddress);
            IAttribute finalDAAttribute = dottedAddress.GetLastAttribute(false);

            string tableAlias = sqlString.MainTableAlias;
            // Let's check if the values of the stock attributes are in another table
            // we check to see if the attribute is in other tables to see if we can
            // use the values from those tables... namely rm_object, or rm_class.
            if (finalDAAttribute.IsStockAttribute)
            {
                // Stock attributes are matched by their Name used as the alias, and they are read
                // from the rmobject or rmclass alias when the query joins one of those tables.
                colName_alternative = "";
                // Let's handle Object ID and Object Name attributes in the SQL 
                colName = colAlias = finalDAAttribute.Name;

                string aliasToCheckFirst = string.Empty;
                if (pullValueFromRmObjectTable(finalDAAttribute.ID)
                    && tryGetTablePrefix(sqlString.TableAliases, "dranerel.rmobject", out aliasToCheckFirst))
                {
                    tableAlias = aliasToCheckFirst;
                }
                else if (WorkViewUtility.IsStockAttributeOnRmClassTable(finalDAAttribute.ID)
                    && tryGetTablePrefix(sqlString.TableAliases, "dranerel.rmclass", out aliasToCheckFirst))
                {
                    tableAlias = aliasToCheckFirst;
                }
            }
            else
            {
                // Example: for the address "28", colAlias is "_28" and colName is "attr28".
                colAlias = "_" + dataAddress.Replace('.', '_');
                colName = colName_alternative + colAlias.Substring(1);
            }

            string dataAddressColWithAlias = null;
            // A dotted address is followed through the joined tables one attribute at a time,
            // moving tableAlias along; the last attribute is the column itself and is not looked
            // up.
            if (dataAddress.IndexOf('.') != -1)
            {
                // we have an aliased main table by attr.67.28 in the SQLString obj. We need to resolve it
                var allDAAttributes = dottedAddress.GetAllDottedAddressAttributes().ToArray();

                // This will NOT see past the child value attributes so it stops at a child or a fixed list
                for (int attrIndex = 0; attrIndex < allDAAttributes.Length - 1; ++attrIndex)
                {
                    // Example: with main alias t0 and a first attribute whose ID is 67, the key
                    // looked up is "t0.fk67"; if that key maps to "t3", the next step and the
                    // final column are qualified with t3.
                    string attributeIdentifier = tableAlias + ".fk" + allDAAttributes[attrIndex].ID.ToString();

                    foreach (string loopTableAlias in sqlString.TargetTableAliasFromQualifiedAttributeSources.Keys)
                    {
                        if (loopTableAlias == attributeIdentifier)
                        {
                            tableAlias = sqlString.TargetTableAliasFromQualifiedAttributeSources[loopTableAlias];
                            break;
                        }
                    }

                }
                // colName is cleared, so a dotted address is matched only by colAlias or by the
                // resolved qualified column name.
                colName = null;
            }

            dataAddressColWithAlias = tableAlias + "." + finalDAAttribute.ColumnName;

            foreach (var column in sqlString.SelectColumns)
            {
                if (column.Alias == colAlias)
                {
                    return column;
                }
                else if (dataAddressColWithAlias != null && column.ColumnName == dataAddressColWithAlias)
                {
                    return column;
                }
                else if (colName != null && column.Alias == colName)
                {
                    return column;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// One parsed pair of a lower-cased verb and one attribute position.
    /// </summary>
    class SummaryCommand
    {
        internal SummaryCommand(string verb, string attribute)
        {
            Verb = verb;
            this.Attribute = attribute;
        }

        internal string Verb { get; private set; }

        internal string Attribute { get; private set; }

        /// <summary>
        /// Example: "groupby:4; countpct:4,5" yields (groupby,4), (countpct,4) and (countpct,5); a
        /// verb with several comma-separated attributes becomes one command per attribute.
        /// </summary>
        internal static SummaryCommandList ParseRawCommandSegment(string source)
        {
            SummaryCommandList result = new SummaryCommandList();
            foreach (var command in source.Split(';'))
            {
                int i = command.IndexOf(':');
                // Every ';' segment needs a ':'. Without one, IndexOf returns -1 and Substring
                // throws ArgumentOutOfRangeException, and this includes an empty segment left by a
                // trailing ';'.
                string verb = command.Substring(0, i).Trim().ToLower();
                string[] attributes = command.Substring(i + 1).Trim().Split(',');
                foreach (var attr in attributes)
                {
                    string attribute = attr.Trim();
                    result.Add(new SummaryCommand(verb, attribute));
                }
            }

            return result;
        }
    }
    class SummaryCommandList : List<SummaryCommand>
    {
        /// <summary>
        /// The comparison is exact and case-sensitive, which works because the parser already
        /// lower-cases every verb.
        /// </summary>
        internal SummaryCommandList FindByVerb(string verb)
        {
            SummaryCommandList result = new SummaryCommandList();
            foreach (SummaryCommand command in this)
            {
                if (command.Verb == verb)
                    result.Add(command);
            }
            return result;
        }
    }
}
