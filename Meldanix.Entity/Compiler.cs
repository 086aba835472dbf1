using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Data;
using Meldanix.Common;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
    /// <summary>
    /// The SQL statement generator
    /// </summary>
    /// <remarks>
    /// Expects the query it's working on to be well formed with valid joins.
    /// Translates a <see cref="Query" /> object into a standard SQL statement.
    /// Determines left outer joins and the proper order.  Also assigns the
    /// correct column alias (although not applied as such in the select statement).
    /// </remarks>
    class Compiler
    {
        private Query _query = null;
        private Dictionary<string, Join> _joins;
        private EntityType _referenceType;
        private char[] _delim = new char[] { '.' };
        private long _countUnparameterizedConstraints = 0;

        /// <summary>
        /// Aggregate selection used to summarize on a column for a given a select statement
        /// (this query type requires less overhead than executing a normal Query)
        /// </summary>
        internal const string COUNT_TOKEN = "count(*) \"_count\"";

        /// <summary>Table alias ID</summary>
        long _iTableAlias = 1;

        /// <summary>Column alias ID</summary>
        long _iColumnAlias = 1;

        /// <summary>List of transient sources required as part of the select</summary>
        List<string> _transientSources = new List<string>();

        /// <summary>List of transient columns required in the select</summary>
        List<string> _transientColumns = new List<string>();

        Compiler(Query query, DatabaseProvider dbProvider)
        {
            _query = query;
            DatabaseProvider = dbProvider;
            _referenceType = query.Type;
            _joins = new Dictionary<string, Join>();
            _countUnparameterizedConstraints = query.CountNonParameterizedConstraints;
        }

        string GenerateSQL()
        {
            return GenerateSQL(false, null);
        }

        /// <summary>
        /// Gets/Sets if unicode mode is on
        /// </summary>
        public bool UnicodeMode
        {
            get;
            set;
        }

        /// <summary>
        /// Current database provider we're targeting
        /// </summary>
        DatabaseProvider DatabaseProvider
        {
            get;
            set;
        }

        /// <summary>Indicates if we're generating Oracle specific SQL statement.</summary>
        public bool ForOracle
        {
            get { return DatabaseProvider == DatabaseProvider.Oracle; }
        }

        void checkForAndRecordSQLPartJoins(string dataAddress)
        {
            var parts = makeSQLExpressionParts(dataAddress);
            if (parts == null || parts.Length == 0)
                return;
            foreach (var psql in parts)
            {
                if (psql[0] != '[')
                    continue;
                var x = psql.Substring(1, psql.Length - 2);
                if (x[0] == '~')
                    continue;
                x = adjustForAssocs(x);
                recordJoins(x, 0, true);
            }
        }

        /// <summary>
        /// SQL generation function
        /// </summary>
        /// <param name="forCount">True if the SQL is used for counting (a bit of string optimization)</param>
        /// <param name="summarizeForDataAddress">Used when a count is performed with query summary results</param>
        /// <returns>SQL statement</returns>
        string GenerateSQL(bool forCount, string summarizeForDataAddress)
        {
            _countUnparameterizedConstraints = _query.CountNonParameterizedConstraints;

            string[] summarizeDataAddresses = null;
            if (!String.IsNullOrEmpty(summarizeForDataAddress))
            {
                summarizeDataAddresses = summarizeForDataAddress.Split(',');
            }

            bool shouldProcessForExpandingJoins = !forCount || checkContainsExpandingJoins();

            // first pass is to identify columns that are part of a left outer join
            if (!forCount || shouldProcessForExpandingJoins)
            {
                foreach (Column c in _query.Columns)
                {
                    if (c.isStatic)
                        continue;

                    string address = adjustForAssocs(c.DataAddress);

                    recordJoins(address, c.Flags);

                    // as we go through the column list if we find expand fields
                    // we need to do those first and query the table for ids and
                    // then go through that list and select the data - don't embed
                    // this in the current query object.
                    if (!forCount)
                    {
                        var columnSources = getTransientColumnSource(c);
                        foreach (var columnSource in columnSources)
                        {
                            if (String.IsNullOrEmpty(columnSource))
                                continue;
                            recordJoins(columnSource, c.Flags);
                            if (!_transientSources.Contains(columnSource))
                                _transientSources.Add(columnSource);
                            _transientColumns.Add(c.DataAddress);
                            c.IsTransient = true;
                        }
                    }
                }

                foreach (Column c in _query.Columns)
                {
                    if (c.isStatic)
                        continue;

                    string address = adjustForAssocs(c.DataAddress);

                    checkForAndRecordSQLPartJoins(address);
                }

                // now do sorts
                foreach (Sort s in _query.Sorts)
                {
                    string address = adjustForAssocs(s.DataAddress);

                    recordJoins(address, 0);
                    checkForAndRecordSQLPartJoins(address);
                }
            }
            else if (!String.IsNullOrEmpty(summarizeForDataAddress))
            {
                foreach (var da in summarizeDataAddresses)
                {
                    recordJoins(da, 0);
                }
            }

            // now do constraints
            List<Constraint> addedToJoins = new List<Constraint>();
            foreach (Constraint c in _query.Constraints)
            {
                string address = adjustForAssocs(c.DataAddress);

                // record join always to ensure it's a proper entity field
                Join j = recordJoins(address, c.Flags);

                checkForAndRecordSQLPartJoins(address);

                // test if we should add constraint to predicate
                if (c.AddToJoinPredicate && j != null)
                {
                    j.AddToPredicate(c);
                    addedToJoins.Add(c);
                }

                if (c.DataAddressOnRightSide)
                {
                    recordJoins(c.AttributeValue, c.Flags);
                    checkForAndRecordSQLPartJoins(c.AttributeValue);
                }
            } // foreach constraint

            #region Select (Column) Section

            StringBuilder sb = new StringBuilder(1024);
            string sqlColumnSelect = null;

            if (forCount)
            {
                // Check to see if a summarization is being performed
                if (!String.IsNullOrEmpty(summarizeForDataAddress))
                {
                    // With summarizations, group by is allowed as in 8.1.5 - so we want to
                    // always have the names we are summarizing / grouping before the count.
                    foreach (var da in summarizeDataAddresses)
                    {
                        sqlColumnSelect = makeAliasedColumnName(da, true);
                        sb.Append(sqlColumnSelect);
                        sb.Append(',');
                    }
                }

                if (_query.Distinct)
                {
                    string significantAddresss = String.Empty;

                    // only count distinct items the first non Intrinsic 'Entity Name' column
                    // this also won't work for binaries, images and memos when using Oracle.
                    if (_query.Columns.Count > 0)
                    {
                        if (_query.Type.PrimaryKey != null)
                        {
                            if (_query.Columns.Count == 1)
                            {
                                significantAddresss = _query.Columns[0].DataAddress.ToString();
                            }
                            else
                            {
                                significantAddresss = _query.Columns[1].DataAddress.ToString();
                            }
                        }
                        else
                        {
                            significantAddresss = _query.Columns[0].DataAddress.ToString();
                        }
                    }
                    else
                    {
                        throw new Exception("Unable to perform a distinct query because no columns exist (Query: " + _query.Type.Name + ")");
                    }

                    string significantColumn = adjustForAssocs(significantAddresss);
                    recordJoins(significantColumn, 0);
                    significantAddresss = makeAliasedColumnName(significantColumn, false);

                    string countSQL = Compiler.COUNT_TOKEN;
                    string overrideCountSQL = "(DISTINCT " + significantAddresss + ")";

                    countSQL = countSQL.Replace("(*)", overrideCountSQL);

                    sb.Append(countSQL);
                }
                else
                {
                    sb.Append(Compiler.COUNT_TOKEN);
                }
            }
            else
            {
                // Column names need adjustment if they're pointing through a reference
                // (done in loop below for speed)
                foreach (Column c in _query.Columns)
                {
                    // need test for deep paths to include parenthesis for SQL
                    // expressions
                    string columnDataAddress = adjustForAssocs(c.DataAddress);

                    if (sb.Length != 0)
                        sb.Append(',');

                    if (_transientColumns.Contains(columnDataAddress))
                    {
                        sb.Append(String.Format("'t{0}' \"c{0}\"", _iColumnAlias++));
                    }
                    else if (c.isStatic)
                    {
                        sb.Append(String.Format("{0} \"c{1}\"", columnDataAddress, _iColumnAlias++));
                    }
                    else
                    {
                        string[] parts = makeSQLExpressionParts(columnDataAddress);
                        if (parts == null || parts.Length == 0)
                        {
                            string aliasedName = makeAliasedColumnName(columnDataAddress, true);
                            sb.Append(aliasedName);
                        }
                        else
                        {
                            // generate the SQL expression overriding the first part of the
                            // address normally generated by makeAliasedColumnName
                            string aliasJoinName = makeAliasedColumnName(columnDataAddress, false);
                            int index = aliasJoinName.IndexOf('.');
                            if (index > 0)
                            {
                                aliasJoinName = aliasJoinName.Substring(0, index);
                            }
                            foreach (var part in parts)
                            {
                                if (part[0] == '[')
                                {
                                    var x = part.Substring(1, part.Length - 2);
                                    if (x[0] == '~')
                                    {
                                        sb.Append(Utility.EscapeForSQL(
                                            Utility.ResolveMacros(this._query.Session,
                                                EntityFieldType.String, x).ToString()));
                                    }
                                    else
                                    {
                                        x = adjustForAssocs(x);
                                        if (x.Contains("."))
                                            sb.AppendFormat("{0}", makeAliasedColumnName(x, false));
                                        else
                                            sb.AppendFormat("{0}.{1}", aliasJoinName, x);
                                    }
                                }
                                else
                                {
                                    sb.Append(part);
                                }
                            }
                            sb.Append(String.Format(" \"c{0}\"", _iColumnAlias++));
                        }
                    }
                    if (_transientSources.Contains(columnDataAddress))
                        _transientSources.Remove(columnDataAddress);
                }
                foreach (var ts in _transientSources)
                {
                    if (sb.Length != 0)
                        sb.Append(',');

                    sb.Append(makeAliasedColumnName(ts, true, true));
                }
                _query.TransientSources = this._transientSources;
            }
            sqlColumnSelect = sb.ToString();

            #endregion Select (Column) Section

            #region From Section (aka joins)

            sb.Length = 0;

            // Main inst table calls out and earlier to make sure the
            // type is correct so no one can sneak in a rogue select from a
            // different db table
            sb.AppendFormat("{0} inst ", PrependTableOwner(_query.Type.TableName));

            QueryConnector c1 = QueryConnector.None;
            foreach (Join j in this._joins.Values)
            {
                // check for predicate join specified through an association
                if (j.Relationship != null)
                {
                    sb.AppendFormat(" {0} {1} {2} On ", j.GetClause(), PrependTableOwner(j.TableName), j.Alias);

                    #region constraints

                    EntityType leftType = _query.Repository.GetType(j.Relationship.TypeName);
                    EntityType rightType = _query.Repository.GetType(j.Relationship.RelatedTypeName);
                    bool first = true;
                    foreach (RelationshipConstraint constraint in j.Relationship.Constraints)
                    {
                        appendRelationshipConstraint(j, constraint,
                            rightType, leftType,
                            sb, c1, first);
                        first = false;
                        c1 = QueryConnector.None;
                    }

                    continue;

                    #endregion constraints
                }

                sb.AppendFormat(" {4} {0} {1} On {2} = {3}", PrependTableOwner(j.TableName), j.Alias, j.LeftOperand, j.RightOperand, j.GetClause());

                // handle any predicates
                foreach (Constraint predicate in j.AdditionalPredicates)
                {
                    appendConstraint(j, predicate, j.LeftOperand, sb, c1, false);
                    c1 = QueryConnector.None;
                }
            }

            string sqlFrom = sb.ToString();

            #endregion From Section (aka joins)

            #region Order By Section

            // order by
            sb.Length = 0;
            if (!forCount)
            {
                foreach (Sort s in _query.Sorts)
                {
                    string address = adjustForAssocs(s.DataAddress);

                    string sqlAdr = makeAliasedColumnName(address, false);

                    sqlAdr = expandForSQLExpression(sqlAdr, address);

                    if (sb.Length != 0)
                        sb.Append(',');

                    sb.Append(String.Format("{0} {1}", sqlAdr, s.Ascending ? "ASC" : "DESC"));
                }
            }

            string sqlOrderby = sb.ToString();

            #endregion Order By Section

            #region Where Predicate Section

            // ok, we are just about done. next is to handle constraints...
            c1 = QueryConnector.None;
            sb.Clear();
            foreach (Constraint c in _query.Constraints)
            {
                // skip over constraints that are a part of a join
                if (c.AddToJoinPredicate && addedToJoins.Contains(c))
                    continue;

                // this database doesn't put () around them for us so lets do that
                if (sb.Length != 0)
                    sb.Append(c1 == QueryConnector.None ? " AND " : " OR ");

                sb.Append(makeWhere(c));
                c1 = c.Connector;
            }

            string sqlWherePredicate = sb.ToString();

            #endregion Where Predicate Section

            #region Finalize SQL Query

            sb.Length = 0;

            string distinctOn = _query.Distinct && !forCount ? "Distinct" : String.Empty;
            sb.AppendFormat("Select {0} {1} From {2}", distinctOn, sqlColumnSelect, sqlFrom);

            if (sqlWherePredicate.Length > 0)
            {
                if (!forCount && _query.MaximumDesiredResults > 0 && ForOracle && sqlOrderby.Length == 0)
                {
                    sqlWherePredicate = "(" + sqlWherePredicate + ")";
                }
                sb.AppendFormat(" Where {0}", sqlWherePredicate);
            }
            if (sqlOrderby.Length > 0)
            {
                sb.AppendFormat(" Order By {0}", sqlOrderby);
            }
            if (forCount && !String.IsNullOrEmpty(summarizeForDataAddress))
            {
                sb.Append(" Group By ");
                foreach (var da in summarizeDataAddresses)
                {
                    sb.AppendFormat("{0},", makeAliasedColumnName(da, false));
                }
                sb.Length -= 1;
            }

            // support limit server side using underlying dbs own limit facility
            if (!forCount && _query.MaximumDesiredResults > 0)
            {
                if (this.ForOracle)
                {
                    if (sqlOrderby.Length > 0)
                    {
                        // issue:740655 - Oracle needs a nested query to filter on the rownum for this to work.
                        sb.Insert(0, "SELECT * FROM (");
                        sb.Append(") WHERE rownum <= " + _query.MaximumDesiredResults);
                    }
                    else if (sqlWherePredicate.Length > 0)
                    {
                        sb.Append(" AND rownum <= " + _query.MaximumDesiredResults);
                    }
                    else
                    {
                        sb.Append(" WHERE rownum <= " + _query.MaximumDesiredResults);
                    }
                }
                else
                {
                    sb.Insert(6 + (distinctOn.Length > 0 ? distinctOn.Length + 1 : 0), " TOP (" + _query.MaximumDesiredResults + ")");
                }
            }

            #endregion Finalize SQL Query

            return sb.ToString();
        }

        private bool checkContainsExpandingJoins()
        {
            bool needsExpandingJoins = false;
            // first check the columns
            foreach (Column c in _query.Columns)
            {
                if (c.DataAddress.IndexOf(':') != -1)
                {
                    needsExpandingJoins = true;
                    break;
                }
            }
            if (!needsExpandingJoins)
            {
                // now do sorts
                foreach (Sort s in _query.Sorts)
                {
                    if (s.DataAddress.IndexOf(':') != -1)
                    {
                        needsExpandingJoins = true;
                        break;
                    }
                }
            }
            return needsExpandingJoins;
        }

        private void appendRelationshipConstraint(Join join,
            RelationshipConstraint constraint, EntityType leftType,
            EntityType rightType, StringBuilder sb,
            QueryConnector connector, bool first)
        {
            if (!first)
            {
                sb.Append(connector == QueryConnector.None ? " AND " : " OR ");
            }

            // handle macros and parts (non-literals and non-macros) and auto
            // adjust if needed to add the alias prefix
            string leftHand = constraint.DataAddress;
            string rightHand = constraint.RelatedDataAddress;

            string leftPrefix = join.RightOperand + ".";
            string rightPrefix = join.LeftOperand + ".";

            string[] leftParts = makeSQLExpressionParts(leftType, leftHand);
            string[] rightParts = makeSQLExpressionParts(rightType, rightHand);
            if (leftParts != null && leftParts.Length > 0)
            {
                StringBuilder lsb = new StringBuilder(128);
                foreach (var part in leftParts)
                {
                    if (part[0] == '[')
                    {
                        var x = part.Substring(1, part.Length - 2);
                        if (x[0] == '~')
                        {
                            lsb.Append(Utility.EscapeForSQL(
                                Utility.ResolveMacros(this._query.Session,
                                    EntityFieldType.String, x).ToString()));
                        }
                        else
                        {
                            lsb.AppendFormat("{0}{1}", leftPrefix, x);
                        }
                    }
                    else
                    {
                        lsb.Append(part);
                    }
                }
                leftHand = lsb.ToString();
                leftPrefix = "";
            }

            if (rightParts != null && rightParts.Length > 0)
            {
                StringBuilder rsb = new StringBuilder(128);
                foreach (var part in rightParts)
                {
                    if (part[0] == '[')
                    {
                        var x = part.Substring(1, part.Length - 2);
                        if (x[0] == '~')
                        {
                            rsb.Append(Utility.EscapeForSQL(
                                Utility.ResolveMacros(this._query.Session,
                                    EntityFieldType.String, x).ToString()));
                        }
                        else
                        {
                            rsb.AppendFormat("{0}{1}", rightPrefix, x);
                        }
                    }
                    else
                    {
                        rsb.Append(part);
                    }
                }
                rightHand = rsb.ToString();
                rightPrefix = "";
            }

            if (leftHand.IsNotNullOrEmpty() && leftHand[0] == '~')
            {
                leftHand = Utility.ResolveMacros(this._query.Session,
                    EntityFieldType.Integer, leftHand,
                    null, _query.Type.ID).ToString();
                leftPrefix = "";
            }

            if (rightHand.IsNotNullOrEmpty() && rightHand[0] == '~')
            {
                rightHand = Utility.ResolveMacros(this._query.Session,
                    EntityFieldType.Integer, rightHand,
                    null, _query.Type.ID).ToString();
                rightPrefix = "";
            }

            sb.AppendFormat("{0}{2} {4} {1}{3}",
                leftPrefix, rightPrefix, leftHand, rightHand, _ops[(int)constraint.Operator]);

            connector = QueryConnector.None;
        }

        private void appendConstraint(Join join, Constraint constraint,
            string leftBaseOperand, StringBuilder sb, QueryConnector connector, bool first)
        {
            if (!first)
            {
                sb.Append(connector == QueryConnector.None ? " AND " : " OR ");
            }

            //to standardize the base alias for predicates
            //issue: 343022 
            int start = leftBaseOperand.IndexOf('.');
            leftBaseOperand = leftBaseOperand.Substring(0, start + 1);
            string dataAddr = constraint.DataAddress;
            start = dataAddr.LastIndexOf('.');
            dataAddr = leftBaseOperand + dataAddr.Substring(start + 1);

            string v = constraint.AttributeValue;
            string paRel = "";
            string prefix = "";
            if (v.IsNotNullOrEmpty() && v[0] == '~')
            {
                v = Utility.ResolveMacros(this._query.Session,
                    EntityFieldType.Integer, v,
                    null, _query.Type.ID).ToString();
                prefix = "";
            }

            sb.AppendFormat("{0}{2} {4} {1}{3}", paRel, prefix, dataAddr, v, _ops[(int)constraint.Operator]);

            connector = QueryConnector.None;
        }

        #region Compile utility functions

        /// <summary>
        /// Compiles the specified query performing mapping of logical to physical.
        /// </summary>
        /// <param name="query">The query to compile</param>
        /// <param name="forCount">True if count %() style statement</param>
        /// <param name="unicodeMode">True if adding prefix for unicode encoding</param>
        /// <param name="summarizeByDataAddress">Summarizes count using the specified data address (as opposed to doing an aggregation).</param>
        /// <returns>
        /// Physical database statement for use with the <c>DatabaseProvider</c>
        /// </returns>
        internal static string Compile(Query query, DatabaseProvider dbProvider, bool forCount, string summarizeByDataAddress, bool unicodeMode = false)
        {
            Compiler c = new Compiler(query, dbProvider);
            c.UnicodeMode = unicodeMode;
            return c.GenerateSQL(forCount, summarizeByDataAddress);
        }

        /// <summary>
        /// Compiles the specified query performing mapping of logical to physical.
        /// </summary>
        /// <param name="query">The query to compile</param>
        /// <param name="forCount">True if count %() style statement</param>
        /// <param name="unicodeMode">True if adding prefix for unicode encoding</param>
        /// <returns>
        /// Physical database statement for use with the <c>DatabaseProvider</c>
        /// </returns>
        internal static string Compile(Query query, DatabaseProvider dbProvider, bool forCount, bool unicodeMode = false)
        {
            Compiler compiler = new Compiler(query, dbProvider);
            compiler.UnicodeMode = unicodeMode;
            return compiler.GenerateSQL(forCount, null);
        }

        /// <summary>
        /// Compiles the specified query performing mapping of logical to physical
        /// </summary>
        /// <param name="query">The query</param>
        /// <param name="unicodeMode">True if adding prefix for unicode encoding</param>
        /// <returns>
        /// Physical database statement for use with the <c>DatabaseProvider</c>
        /// </returns>
        internal static string Compile(Query query, DatabaseProvider dbProvider, bool unicodeMode = false)
        {
            return Compile(query, dbProvider, false, unicodeMode);
        }

        /// <summary>
        /// Internal to external has link syntax conversion
        /// this converts a dataaddress from internal where
        /// in most cases we use single : and the ':' = '.' now
        /// </summary>
        /// <param name="dataAddress"></param>
        /// <returns></returns>
        private string adjustForAssocs(string dataAddress)
        {
            int idx = dataAddress.IndexOf(':');
            if (idx == -1)
                return dataAddress;

            // okay a bit of compensation for the fact that we're allowing
            // :: in our delimiter along with assoc relationships, these
            // shouldn't be adjusted
            idx = 1;
            while ((idx = dataAddress.IndexOf(':', idx)) != -1)
            {
                dataAddress = dataAddress.Insert(idx, ".");
                idx += 2;
            }

            return dataAddress;
        }

        /// <summary>
        /// Workaround utility function for a issue with expand fields of extension fields.
        /// </summary>
        /// <param name="dataAddress">Expand field address.</param>
        /// <returns>Fixed address for resolving issues with extension field expands.</returns>
        private string fixDataAddressForExtensionFields(string dataAddress)
        {
            TypeRepository repository = _query.Type.Repository;

            FieldAddress fa = new FieldAddress(_referenceType, dataAddress);

            EntityField lastField = fa.ResolveFinalField(repository);
            EntityType lastType = fa.ResolveFinalFieldType(repository);

            if (lastField == null)
                throw new Exception(String.Format("Can't resolve data address: {0}",
                    dataAddress));

            if(lastField.IsUserExtension)
            {
                int idx = dataAddress.LastIndexOf('.');

                if (idx == -1)
                {
                    dataAddress = lastType.PrimaryKey.ColumnName + "." + dataAddress;
                }
                else
                {
                    dataAddress = dataAddress.Insert(idx, "." + lastType.PrimaryKey.ColumnName);
                }
            }

            return dataAddress;
        }

        private List<string> getTransientColumnSource(Column column)
        {
            // use another way to check transient types
            // see issue # 423175 and 450489 (2010SP1)
            string dataAddress = column.DataAddress;
            List<string> transientColumnSources = new List<string>();

            dataAddress = fixDataAddressForExtensionFields(dataAddress);

            TypeRepository repository = _query.Type.Repository;

            FieldAddress fa = new FieldAddress(_query.Type, dataAddress);

            EntityField field = fa.ResolveFinalField(repository);
            if (field.IsTransient)
            {
                column.IsTransient = true;

                // need to get type address from overall address without
                // the transient part of the first entry
                string typeDataAddress = FieldAddress.GetTypeAddress(dataAddress);

                // for now only handline expand fields
                if ((field.TransientFlags & (long)TransientFlags.GroupExpand) != 0)
                {
                    if (!_transientColumns.Contains(dataAddress))
                        _transientColumns.Add(dataAddress);

                    foreach (var item in field.TransientValueManifest)
                    {
                        // woah, for now ignore any henpecking of a join
                        if (item is string && !((string)item).StartsWith("~"))
                        {
                            if (String.IsNullOrEmpty(typeDataAddress))
                                transientColumnSources.Add(item.ToString());
                            else
                                transientColumnSources.Add(typeDataAddress + "." + item.ToString());
                        }
                    }
                }
                else if ((field.TransientFlags & (long)TransientFlags.GroupSpecial) != 0)
                {
                    // used for any special group functions that need assoc tables ..
                    if (!_transientColumns.Contains(dataAddress))
                        _transientColumns.Add(dataAddress);

                    foreach (string item in field.TransientValueManifest)
                    {
                        if (item[0] != '"' && item[0] != '~')
                        {
                            if (String.IsNullOrEmpty(typeDataAddress))
                                transientColumnSources.Add(item);
                            else
                                transientColumnSources.Add(typeDataAddress + "." + item);
                        }
                    }
                }
                else if ((field.TransientFlags & (long)TransientFlags.SQLExpression) == 0)
                {
                    string expr = field.SourceSpecification;
                    int h = expr.IndexOf('&');
                    if (h > 0)
                    {
                        expr = expr.Substring(0, h);
                    }
                    if (String.IsNullOrEmpty(typeDataAddress))
                        transientColumnSources.Add(expr);
                    else
                        transientColumnSources.Add(typeDataAddress + "." + expr);
                }
            }

            return transientColumnSources;
        }

        /// <summary>
        /// Builds up the joins for this query
        /// </summary>
        /// <param name="dataAddress">data address of field to join</param>
        /// <param name="flags">Flags of the include (constraint: 0/fSortable, column:fNoSort) if inner join required then fAssociation is set</param>
        /// <param name="forSQLExpression">Indicates if target is a SQL expression which affects the fixing of extension fields data addresses</param>
        /// <returns>The join used</returns>
        private Join recordJoins(string dataAddress, long flags, bool forSQLExpression = false)
        {
            if (!forSQLExpression)
            {
                // -try to track "look through" presnce
                dataAddress = fixDataAddressForExtensionFields(dataAddress);
            }

            TypeRepository repository = _query.Type.Repository;

            string[] adr = dataAddress.Split(_delim);

            if (dataAddress.Contains(":"))
            {
                var adr2 = new List<string>();
                for (int i = 0; i < adr.Length; i++)
                {
                    var x = adr[i];
                    int j = x.IndexOf(':');
                    if (j == -1 || j == 0)
                    {
                        adr2.Add(x);
                    }
                    else
                    {
                        adr2.Add(x.Substring(0, j));
                        adr2.Add(x.Substring(j));
                    }
                }
                adr = adr2.ToArray();
            }

            if (adr.Length <= 1)
                return null;

            Join j1 = null;
            string cummulativeKey = String.Empty;
            EntityType current = _query.Type;
            for (int i = 0; i < adr.Length - 1; i++)  // last part isn't a join but direct column ref
            {
                var part = adr[i];
                bool isAssoc = part.IndexOf(':') != -1;

                cummulativeKey += part;
                cummulativeKey += '.';
                Join tmp;

                if (!this._joins.TryGetValue(cummulativeKey, out tmp))
                {
                    long usedFlags = flags;
                    if (isAssoc)
                    {
                        tmp = createAssociationJoin(repository, current, part, j1);

                        // without explicit flags the join type of the association decides
                        if (usedFlags == 0)
                            usedFlags = (long)tmp.JoinType;
                    }
                    else
                    {
                        tmp = createLeftOuterJoin(repository, current, part, j1);
                    }

                    if ((usedFlags & (long)SMaskEntityFieldFlags.fInnerJoin) != 0)
                    {
                        tmp.JoinType = JoinType.Inner;
                    }
                    else if (usedFlags == (long)EntityFieldFlags.fSubqueryIs)
                    {
                        tmp.JoinType = JoinType.FullOuter;
                    }
                    else if ((usedFlags & (long)EntityFieldFlags.fDisableLeftOuterJoin) != 0)
                    {
                        tmp.JoinType = JoinType.RightOuter;
                    }
                    else
                    {
                        tmp.JoinType = JoinType.LeftOuter;
                    }

                    _joins.Add(cummulativeKey, tmp);
                    j1 = tmp;
                }
                else
                {
                    j1 = tmp;
                }

                current = j1.Type;
            }

            return j1;
        }

        private Join createLeftOuterJoin(TypeRepository repo, EntityType currentType, string part, Join previousJoin)
        {
            Join j = new Join();
            j.JoinType = JoinType.LeftOuter;
            j.AliasID = _iTableAlias++;
            j.AttributeName = part;

            string field_name = part;
            EntityField reffield = currentType.Fields.Find(field_name);
            EntityType referenceType = null;

            // find the related type
            if (!repo.TryGetEntityType(reffield.RelatedTypeID, out referenceType))
            {
                throw new System.InvalidOperationException(String.Format(
                    "Invalid related EntityType specified '{0}' on EntityField '{1}'.", reffield.RelatedTypeID, reffield.ID));
            }

            j.TableName = referenceType.TableName;
            j.Type = referenceType;

            // left operand is primary key or first composite
            if (referenceType.PrimaryKey != null)
            {
                j.LeftOperand = j.Alias + "." + referenceType.PrimaryKey.ColumnName;
            }
            else if (referenceType.CompositeKeys != null && referenceType.CompositeKeys.Count > 0)
            {
                j.LeftOperand = j.Alias + "." + referenceType.CompositeKeys[0].ColumnName;
            }
            else
            {
                throw new ApplicationException(String.Format(
                    "Unable to create a left outer join on table '{0}' - no primary or composite keys are defined for this table.",
                    referenceType.TableName));
            }

            // right operand is the base join/alias otherwise instance table

            if (previousJoin == null)
                j.RightOperand = "inst." + reffield.GetPhysicalColumnName();
            else
                j.RightOperand = previousJoin.Alias + "." + reffield.GetPhysicalColumnName();
            return j;
        }

        private Join createAssociationJoin(TypeRepository repo, EntityType currentType, string part, Join previousJoin)
        {
            // handle associations

            int attribute_start = part.IndexOf(':');

            Join j = new Join();
            j.JoinType = JoinType.Inner;
            j.AliasID = _iTableAlias++;
            j.AttributeName = part;

            string referencePath = null;  // specified field in the reference table
            string originalLink = null;
            string originalAssocName = null;
            EntityType assocType = null;

            var isRelationship = false;

            originalAssocName = part.Substring(attribute_start + 1);
            var index = originalAssocName.IndexOf('@');
            if (index != -1)
            {
                // origin:link@assoc_name
                originalLink = originalAssocName.Substring(0, index);
                originalAssocName = originalAssocName.Substring(index + 1);
            }

            assocType = repo.GetType(originalAssocName);
            if (assocType == null)
            {
                var relationship = currentType.Relationships.Find(originalAssocName);
                if (relationship != null)
                {
                    assocType = repo.GetType(relationship.RelatedTypeName);
                    j.JoinType = relationship.JoinType;
                    j.Relationship = relationship;

                    isRelationship = true;
                }
            }

            // find the related type
            if (assocType == null)
            {
                throw new System.InvalidOperationException(String.Format(
                    "Invalid association EntityType or relationship specified '{0}'.", part));
            }

            if (!isRelationship)
            {
                // find the relationship field (if any)
                if (originalLink == null)
                {
                    originalLink = currentType.PrimaryKeyName;
                }
                else
                {
                    // check for left-foreign key / right-foreign key syntax in link
                    int index2 = originalLink.IndexOf('/');
                    if (index2 != -1)
                    {
                        referencePath = originalLink.Substring(index2 + 1);
                        originalLink = originalLink.Substring(0, index2);
                        if (String.IsNullOrEmpty(originalLink))
                            originalLink = currentType.PrimaryKey.Name;
                    }
                }

                if (String.IsNullOrEmpty(referencePath))
                {
                    EntityFieldList efl = assocType.FindRelationshipFields(currentType);
                    if (efl.Count > 1)
                    {
                        throw new InvalidOperationException(
                            String.Format("Ambiguous association foreign key for query spec '{0}'.", part));
                    }
                    else if (efl.Count == 0)
                    {
                        throw new InvalidOperationException(
                            String.Format("No matching foreign key found in association table for query spec '{0}'.", part));
                    }
                    else
                    {
                        referencePath = efl[0].Name;
                    }
                }

                //left operand
                j.LeftOperand = j.Alias + "." + referencePath;

                // right operand is the base join/alias otherwise instance table
                if (previousJoin == null)
                    j.RightOperand = "inst." + originalLink;
                else
                    j.RightOperand = previousJoin.Alias + "." + originalLink;
            }
            else
            {
                j.RightOperand = j.Alias;

                if (previousJoin == null)
                {
                    j.LeftOperand = "inst";
                }
                else
                {
                    j.LeftOperand = previousJoin.Alias;
                }
            }

            j.TableName = assocType.TableName;
            j.Type = assocType;
            return j;
        }

        /// <summary>
        /// Separates a sql expression marked with [ ] for the Address
        /// component from a SQL Expression field into multiple components
        /// </summary>
        /// <param name="dataAddress"></param>
        /// <returns></returns>
        private string[] makeSQLExpressionParts(string dataAddress)
        {
            return makeSQLExpressionParts(_referenceType, dataAddress);
        }

        /// <summary>
        /// Separates a sql expression marked with [ ] for the Address
        /// component from a SQL Expression field into multiple components
        /// </summary>
        /// <param name="baseType">Base type for resolving utility expression.</param>
        /// <param name="dataAddress">Data address for query.</param>
        /// <returns>Production as array of SQL expression components.</returns>
        private string[] makeSQLExpressionParts(EntityType baseType, string dataAddress)
        {
            if (dataAddress[0] == '~')
                return null;

            long isLiteral = 0;

            if (dataAddress[0] == '"' || Int64.TryParse(dataAddress, out isLiteral))
                return new string[] { dataAddress };

            FieldAddress fa = new FieldAddress(baseType, dataAddress);

            EntityField field = fa.ResolveFinalField(_query.Repository);
            if ((field.TransientFlags & (long)TransientFlags.SQLExpression) == 0)
                return null;

            dataAddress = field.SourceSpecification;

            // check for any parts marked with []'s
            int idx = 0;
            int endidx = dataAddress.IndexOf('[', idx);
            if (endidx == -1)
                return null;

            List<string> items = new List<string>();

            while (endidx != -1)
            {
                if (endidx > idx)
                {
                    string rest = dataAddress.Substring(idx, endidx - idx);
                    items.Add(rest);
                }

                idx = endidx;

                endidx = dataAddress.IndexOf(']', idx);
                if (endidx == -1)
                    throw new Exception("Mismatched []'s in SQL Expression field specification");

                string adr = dataAddress.Substring(idx, endidx - idx + 1);
                items.Add(adr);

                idx = endidx + 1;
                if (idx > dataAddress.Length)
                    break;

                endidx = dataAddress.IndexOf('[', idx);
            }

            if (idx < dataAddress.Length)
            {
                items.Add(dataAddress.Substring(idx));
            }

            return items.ToArray();
        }

        /// <summary>Short cut function </summary>
        private string makeAliasedColumnName(string dataAddress, bool forSelect)
        {
            return makeAliasedColumnName(dataAddress, forSelect, false);
        }

        /// <summary>
        /// Checks data address and returns qualified and aliased name
        /// </summary>
        /// <param name="dataAddress">Data address to check</param>
        /// <param name="forSelect">True if in select portion, used to determine if alias should be exposed</param>
        /// <param name="forTransient">Indicates that this is for a transient column that requires a column alias</param>
        /// <returns>Qualified and aliased name</returns>
        private string makeAliasedColumnName(string dataAddress, bool forSelect, bool forTransient)
        {
            // workaround for now to support expand fields on extension fields.
            dataAddress = fixDataAddressForExtensionFields(dataAddress);

            string tableAlias = String.Empty;

            // split
            //  Left Type/Left Hand Column Name
            if (dataAddress.Contains(_delim[0]))
            {
                int p1 = dataAddress.LastIndexOf(_delim[0]);

                // this will throw an exception if the eja wasn't included
                // it's used to verify we're only using valid joins
                string lhs = dataAddress.Substring(p1 + 1);
                string key = dataAddress.Substring(0, p1 + 1);
                dataAddress = lhs;

                Join j = _joins[key];
                tableAlias = j.Alias;

                EntityType current = j.Type;
            }
            else
            {
                EntityType current = _query.Type;
                tableAlias = "inst";
            }

            if (forSelect)
            {
                return string.Format("{0}.{1} \"{3}{2}\"", tableAlias, dataAddress, _iColumnAlias++,
                    forTransient ? 't' : 'c');
            }
            else
            {
                return tableAlias + "." + dataAddress;
            }
        }

        private string makeWhere(Constraint constraint)
        {
            string dataAddress = adjustForAssocs(constraint.DataAddress);
            TypeRepository repository = this._query.Type.Repository;

            // QUERY: does this constraint have an effect on the query parameterization?
            FieldAddress fa = new FieldAddress(_query.Type, dataAddress);
            EntityField field = fa.ResolveFinalField(repository);

            #region Calendar date range BETWEEN handling
            if (_query.UseExtraDateOnlyConstraintHandling
                && field.DataType == EntityFieldType.Date)
            {
                if (constraint.Operator == QueryOperator.Equal
                    || constraint.Operator == QueryOperator.NotEqual)
                {
                    string innerJoin = "";
                    QueryOperator op1;
                    QueryOperator op2;

                    if (constraint.Operator == QueryOperator.Equal)
                    {
                        op1 = QueryOperator.GreaterEqual;
                        op2 = QueryOperator.LessThan;
                        innerJoin = " AND ";
                    }
                    else // not equaled (indeterminate equal)
                    {
                        op1 = QueryOperator.LessThan;
                        op2 = QueryOperator.GreaterEqual;
                        innerJoin = " OR ";
                    }

                    // Detach last paren (if multiple) from original constraint and expand to two constraints
                    // to generate a between range for a date type field.  Just increase the day by 1 and use
                    // "<" or ">=" for the optimiuztion.
                    Constraint tempConstraint = Constraint.FromResource(repository, constraint.ToResource());
                    long finalRightParen = tempConstraint.RightParenCount;
                    tempConstraint.RightParenCount = 0;
                    tempConstraint.Operator = op1;
                    var left = makeWhere(tempConstraint);

                    DateTime adjustedDate;
                    if (DateTime.TryParse(constraint.AttributeValue, out adjustedDate))
                    {
                        adjustedDate = adjustedDate.AddDays(1);
                        tempConstraint.AttributeValue = adjustedDate.ToString("yyyy-MM-dd");
                    }

                    tempConstraint.RightParenCount = finalRightParen;
                    tempConstraint.LeftParenCount = 0;
                    tempConstraint.Operator = op2;
                    var right = makeWhere(tempConstraint);

                    return "(" + left + innerJoin + right + ")";
                }
                else if(constraint.Operator == QueryOperator.LessThan)
                {
                    DateTime adjustedDate;
                    if (DateTime.TryParse(constraint.AttributeValue, out adjustedDate))
                    {
                        adjustedDate = adjustedDate.AddDays(-1);
                        constraint.AttributeValue = adjustedDate.ToString("yyyy-MM-dd");
                        constraint.Operator = QueryOperator.LessEqual;
                    }
                }
                else if (constraint.Operator == QueryOperator.GreaterThan)
                {
                    DateTime adjustedDate;
                    if (DateTime.TryParse(constraint.AttributeValue, out adjustedDate))
                    {
                        adjustedDate = adjustedDate.AddDays(1);
                        constraint.AttributeValue = adjustedDate.ToString("yyyy-MM-dd");
                        constraint.Operator = QueryOperator.GreaterEqual;
                    }
                }
            }
            #endregion

            bool parameterized = true;
            switch (constraint.Operator)
            {
                case QueryOperator.IsNull:
                case QueryOperator.IsNotNull:
                case QueryOperator.InList:
                case QueryOperator.InListQuoted:
                    parameterized = false;
                    break;
            }

            // did user request that one should NOT be parameterized?
            if (parameterized && _countUnparameterizedConstraints > 0)
            {
                parameterized = false;
                _countUnparameterizedConstraints--;
            }

            string leftParens = new String('(', (int)constraint.LeftParenCount);
            string rightParens = new String(')', (int)constraint.RightParenCount);

            string leftOperand = makeAliasedColumnName(dataAddress, false);

            leftOperand = expandForSQLExpression(leftOperand, dataAddress);

            // right operand could be one of three things
            //   (1) @18 (or #100, or %101, etc.) meaning the id of the attribute on the right
            //   (2) some static or dynamic value (e.g., 51, like this, >now@)
            //   ({Subquery}) indicating a subquery join to satisfy this constraint
            string rightOperand = null;
            if (constraint.DataAddressOnRightSide)
            {
                rightOperand = makeAliasedColumnName(constraint.AttributeValue, false);
            }
            else if (constraint.IsSubQuery)
            {
                rightOperand = constraint.AttributeValue;
            }
            else
            {
                rightOperand = constraint.AttributeValue;

                if (this._query.UseParameters && parameterized)
                {
                    rightOperand = "?";
                }
                else
                {
                    // embedded string values that are fake literals.
                    // e.g. '@/somevalue'
                    // string literals
                    if (constraint.Operator == QueryOperator.IsNull
                        || constraint.Operator == QueryOperator.IsNotNull)
                    {
                        rightOperand = string.Empty;
                    }
                    else if (constraint.Operator != QueryOperator.InList
                        && constraint.Operator != QueryOperator.InListQuoted)
                    {
                        rightOperand = wrapValue(this._query, constraint.Operator, field, rightOperand);
                    }
                    else
                    {
                        rightOperand = Utility.EscapeForSQL(Utility.ResolveMacros(_query.Session, field.DataType, rightOperand).ToString());
                    }

                    // this handling could be better fto check for unquoted
                    // lists and alter them
                    if (constraint.Operator == QueryOperator.InList
                        || constraint.Operator == QueryOperator.InListQuoted)
                    {
                        // if we have a string type field and the content looks
                        // like an unquoted list fix to properly include the
                        // single quote
                        switch (field.DataType)
                        {
                            // Str, Txt, Dat, Int, Flt, Bry, Def
                            case EntityFieldType.Date:
                            case EntityFieldType.DateTime:
                            case EntityFieldType.String:
                                rightOperand = checkAndFixInListForQuotes(rightOperand);
                                break;
                            default:
                                break;
                        }

                        // FIX FB 230715
                        if (rightOperand[0] != '(')
                            rightOperand = '(' + rightOperand + ')';
                    }
                }
            }

            return String.Format("{3}{0} {1} {2}{4}", leftOperand, _ops[(int)constraint.Operator],
                rightOperand, leftParens, rightParens);
        }

        private string checkAndFixInListForQuotes(string value)
        {
            // The type conversion from BigInt to DateTime is not valid for InList operation.  This is reproducible in
            // just Query View, but not other areas of the application testing.  Prior builds of 2007 are fine.

            string val = value;
            if (val[0] == '(')
                val = val.Substring(1, val.Length - 2);
            if (val[0] == '\'')
                return value;

            var items = val.Split(',');
            StringBuilder sb = new StringBuilder(value.Length * 2);
            foreach (var item in items)
            {
                sb.AppendFormat("'{0}',", item.Trim());
            }
            if (sb.Length > 0)
                sb.Length = sb.Length - 1;
            return "(" + sb.ToString() + ")";
        }

        public static string PrependTableOwner(string tableName)
        {
            if (tableName.Contains(".")) // if table has "owner." prefix, don't affix another, "dranerel."
                return tableName;
            return "dranerel." + tableName;
        }

        private string wrapValue(Query query, QueryOperator op,
            EntityField field, object value)
        {
            string ret = String.Empty;
            bool literal = false;

            if (query != null)
            {
                if (value != null)
                    literal = value.ToString().StartsWith("~verbatim:");
                value = Utility.EscapeForSQL(Utility.ResolveMacros(query.Session,
                    field.DataType, value, query.NamedParameters).ToString());
            }

            if (literal)
            {
                ret = value.ToString();
            }
            else
            {
                switch (field.DataType)
                {
                    case EntityFieldType.DateTime:
                    case EntityFieldType.Date:
                        {
                            DateTime d;
                            if (value is DateTime)
                                d = (DateTime)value;
                            else if (!DateTime.TryParse(value.ToString(), out d))
                                return value.ToString();

                            string val = d.ToString("s");
                            if (ForOracle)
                            {
                                if (field.DataType == EntityFieldType.DateTime)
                                    ret = string.Format("TO_DATE('{0} {1}','YYYY-MM-DD HH24:MI:SS')", val.Substring(0, 10), val.Substring(11));
                                else
                                    ret = string.Format("TO_DATE('{0}','YYYY-MM-DD')", val.Substring(0, 10));
                            }
                            else
                            {
                                if (query.UseExtraDateOnlyConstraintHandling)
                                {
                                    // convert a "raw" date-only (or loosely specifed date-only, e.g. without
                                    // the " HH:MM:SS.sss" part) into the same format as a date
                                    // There's risk this might unintendedly mangles things parts (this
                                    // mangling doesn't do it on parts //only// such as '@/sysday' or '@^sysday'.
                                    // Since sql server date compare ops are based on the base type, we may want
                                    // to unconditionally trunc the times (such that comparing a full date-time
                                    // to a date will not fire) so we can
                                    if (field.DataType == EntityFieldType.Date)
                                    {
                                        val = val.Substring(0, 10);
                                    }
                                    else if (value is string)
                                    {
                                        // quick check first (since ISO8601 validation prohibits spaces)
                                        string valueText = value.ToString();
                                        if (valueText.Length <= 10
                                                && valueText.IndexOf(' ') == -1)
                                        {
                                            val = val.Substring(0, 10);
                                        }
                                    }
                                }

                                ret = "'" + val + "'";
                            }
                        }
                        break;

                    case EntityFieldType.String:
                    case EntityFieldType.Memo:
                        {
                            string valueText = value.ToString();
                            if (op == QueryOperator.InList ||
                                op == QueryOperator.InListQuoted)
                            {
                                ret = valueText;
                            }
                            else
                            {
                                if (valueText.Contains('\''))
                                {
                                    //don't recurse
                                    valueText = valueText.Replace("'", "''");
                                }
                                ret = (this.UnicodeMode ? "N'" : "'") + valueText + "'";
                            }
                        }
                        break;

                    default:
                        ret = value.ToString();
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets a field value appropriate to non-null strings and dates
        /// </summary>
        /// <param name="type">Type to return a reasonable "default" type</param>
        /// <returns>A non null string or date for provided field types</returns>
        private static object GetNonNullDefault(EntityFieldType type)
        {
            object value = null;
            switch (type)
            {
                case EntityFieldType.Date:
                case EntityFieldType.DateTime:
                    // FIX FOR ISSUE FB 230103
                    value = new DateTime(1964, 1, 1);
                    break;
                case EntityFieldType.String:
                case EntityFieldType.Memo:
                    value = String.Empty;
                    break;
                case EntityFieldType.Integer:
                case EntityFieldType.ReferenceList:
                    value = (long)0;
                    break;
                case EntityFieldType.Float:
                case EntityFieldType.General:
                    value = (double)0.0;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Generates an SQL statement for updating EntityItems
        /// </summary>
        /// <param name="item">Item to generate parameters from</param>
        /// <param name="includePrimaryKey">Include the primary key in the parameters</param>
        /// <returns>SQLExecutionInfo including the command and parameters</returns>
        public static SQLExecutionInfo GenerateFieldSetters(EntityItem item, bool includePrimaryKey)
        {
            // backwards compat version
            return GenerateFieldSetters(item, includePrimaryKey, false, null);
        }

        /// <summary>
        /// Generates an SQL statement for updating EntityItems
        /// </summary>
        /// <param name="item">Item to generate parameters from</param>
        /// <param name="includePrimaryKey">Include the primary key in the parameters</param>
        /// <param name="forExtensionTable">
        /// If true, the item being changed is an extension field.  If false and if there
        /// are extension fields then the entity type being modified will needed to be modified directly too.
        /// </param>
        /// <param name="changedOriginals">
        /// If specified then only columns in this collection will be included in the set list
        /// </param>
        /// <returns>SQLExecutionInfo including the command and parameters</returns>
        public static SQLExecutionInfo GenerateFieldSetters(EntityItem item, bool includePrimaryKey,
            bool forExtensionTable, Dictionary<string, ChangedItem> changedOriginals)
        {
            List<ParameterInfo> parms = new List<ParameterInfo>();
            EntityType type = item.Type;
            StringBuilder sb = new StringBuilder(type.Fields.Count * 8);

            if (forExtensionTable)
            {
                type = type.ExtensionType;
            }

            foreach (EntityField field in type.Fields)
            {
                if (!includePrimaryKey && field == type.PrimaryKey)
                    continue;

                // handle case where this update is actually for the extension type
                // and if not for the extension type, eliminate all extension fields
                // from the update statement.
                if (!forExtensionTable && field.IsUserExtension)
                    continue;

                if (field.IsTransient && !field.IsPersistentTransient)
                    continue;

                // when the item is editted through the
                // Add/Remove/SetValue functions we get a quick reference list
                // of the items that were modified  vs. changed and thus unmodified
                // the align dictionary is keyed by column name which is
                // the same key done in the code generator output.  That way when
                // we iterate over the entire field list we can skip the *unchanged*
                // fields from being saved back to the database.
                if (changedOriginals != null && changedOriginals.Count > 0
                    && !changedOriginals.ContainsKey(field.ColumnName))
                    continue;

                object value = item.GetValue(field.ColumnName);
                if (value != null)
                {
                    switch (field.DataType)
                    {
                        case EntityFieldType.String:
                        case EntityFieldType.Memo:
                            break;

                        default:
                            if (value.ToString() == String.Empty)
                                value = null;
                            break;
                    }
                    value = tryConvertIfDateTimeInStringFormat(field, value);
                }

                sb.Append(field.GetPhysicalColumnName());

                sb.Append("=?,");

                var dt = field.GetTranslatedDataType();
                parms.Add(new ParameterInfo(dt, 0, value));
            }

            // remove last comma
            if (sb.Length > 0)
                sb.Length = sb.Length - 1;

            return new SQLExecutionInfo(sb.ToString(), parms);
        }

        private static object tryConvertIfDateTimeInStringFormat(EntityField field, object val)
        {
            // support handling of incoming value using string format yyyy-MM-dd
            // in the case of date fields explicitly, might need to handle the conversion
            // of datetime in string format at a lower level, but it seems to onl show up
            // whenever an anchor is being built from a tag when used with string fields
            if (val is string)
            {
                switch (field.DataType)
                {
                    case EntityFieldType.Date:
                    case EntityFieldType.DateTime:
                        DateTime dt;
                        if (DateTime.TryParse(val.ToString(), out dt))
                        {
                            return dt;
                        }
                        break;
                }
            }

            return val;
        }

        /// <summary>
        /// Generates a SQL statement of the form "(COL1, COL2, ...COLn) Values (@P1, @P2, ...@Pn) from the items key fields/values
        /// </summary>
        /// <param name="item">Entity instance to insert</param>
        /// <param name="includePrimaryKey">True to include the primary key, should only be true if the user sets it explicitly.
        /// Since validation happens at the core object model level there should be no way for users to set it directly (that will cause an exception).
        /// False if the user should never specify a value for the primary key (even if already assigned)</param>
        /// <returns>SQLExecutionInfo</returns>
        public static SQLExecutionInfo GenerateFieldsForInsert(EntityItem item, bool includePrimaryKey)
        {
            // backwards compat version
            return GenerateFieldsForInsert(item, includePrimaryKey, false);
        }

        /// <summary>
        /// Generates a SQL statement of the form "(COL1, COL2, ...COLn) Values (@P1, @P2, ...@Pn) from the items key fields/values
        /// </summary>
        /// <param name="item">Entity instance to insert</param>
        /// <param name="includePrimaryKey">
        /// True to include the primary key, should only be true if the user sets it explicitly.
        /// Since validation happens at the core object model level there should be no way for users to set it directly (that will cause an exception).
        /// False if the user should never specify a value for the primary key (even if already assigned)
        /// </param>
        /// <param name="forExtensionTable">
        /// True if the item is being saved into the "real" user extension table - created internally to hold
        /// user extension fields for this type as opposed to saving extension fields with the "normal" database
        /// table for the type supplied.
        /// </param>
        /// <returns>SQLExecutionInfo</returns>
        public static SQLExecutionInfo GenerateFieldsForInsert(EntityItem item, bool includePrimaryKey,
            bool forExtensionTable)
        {
            List<ParameterInfo> parms = new List<ParameterInfo>();
            EntityType type = item.Type;
            StringBuilder sb = new StringBuilder(type.Fields.Count * 8),
                pb = new StringBuilder(type.Fields.Count * 2);
            bool allowingNull = type.AllowNulls;

            if (forExtensionTable)
            {
                type = type.ExtensionType;
            }

            // iterate and add key=value pairs
            // need to invent values where field can't be null (considering db's conversion effects)
            // (should default values be handled at a higher level?)
            foreach (EntityField field in type.Fields)
            {
                if (!includePrimaryKey && field == type.PrimaryKey)
                    continue;

                // handle case where this update is actually for the extension type
                // and if not for the extension type, eliminate all extension fields
                // from the update statement.
                if (!forExtensionTable && field.IsUserExtension)
                    continue;

                // transient fields should not be included in the insert into a table
                if (field.IsTransient && !field.IsPersistentTransient)
                    continue;

                bool allow = allowingNull ? field.AllowNulls : false;
                object value = item.GetValue(field.ColumnName);
                if (value != null)
                {
                    switch (field.DataType)
                    {
                        case EntityFieldType.String:
                            break;

                        default:
                            if (allow && value.ToString() == String.Empty)
                                value = null;
                            break;
                    }
                }

                if (value == null)
                {
                    if (allow)
                        continue;

                    value = GetNonNullDefault(field.DataType);
                }
                else
                {
                    value = tryConvertIfDateTimeInStringFormat(field, value);
                }

                sb.Append(field.GetPhysicalColumnName());
                sb.Append(',');
                pb.Append("?,");

                DataType dt = field.GetTranslatedDataType();
                parms.Add(new ParameterInfo(dt, 0, value));
            }

            // remove last comma
            sb.Length = sb.Length - 1;
            pb.Length = pb.Length - 1;

            return new SQLExecutionInfo(String.Format("({0}) values ({1})", sb.ToString(), pb.ToString()), parms);
        }

        /// <summary>
        /// Generates a UNION query out of the queries specified
        /// </summary>
        /// <param name="queries">Collection of query specs</param>
        /// <param name="sort">If long, expects a zero-based column address, if it's List(Of Long),
        /// expects zero-based address in which the negative address indicates descending</param>
        /// <param name="unionAll">
        /// True to generate a Union All query (all duplicates from the source queries are returned).  False to generated a distinct
        /// union query (duplicates are yanked).
        /// </param>
        /// <param name="masterParameters">Outgoing, list of parameters to use for the query.  Must be initialized by the caller
        /// to an empty parameter list.</param>
        /// <returns>Text of the union query</returns>
        public static string GenerateUnionStatement(QueryList queries, object sort, bool unionAll, ref List<ParameterInfo> masterParameters)
        {
            StringBuilder sb = new StringBuilder(128);
            string lastOrderBy = String.Empty;

            // generate the query
            bool first = true;
            int queryIndex = 0;
            foreach (Query q in queries)
            {
                string sql = q.SQL;

                // insert query index for multi-query merges
                int pos = sql.IndexOf(" From ");
                sql = sql.Insert(pos, string.Format(",{0} \"_ixQuery\"", queryIndex));

                // need to strip orderby clauses in order to use one at the end
                pos = sql.IndexOf("Order By");
                if (pos > 0)
                {
                    if (sort == null && first)
                    {
                        lastOrderBy = sql.Substring(pos);
                    }

                    sql = sql.Substring(0, pos - 1);
                }

                if (first)
                {
                    first = false;
                    sb.Append(sql);
                }
                else
                {
                    sb.Append(" UNION ");
                    if (unionAll)
                        sb.Append("ALL ");
                    sb.Append(sql);
                }

                foreach (ParameterInfo p in q.Parameters)
                {
                    masterParameters.Add(p);
                }

                queryIndex++;
            }

            // handle orderby as a long or list
            if (sort is Int64)
            {
                sb.AppendFormat(" Order By {0}", (long)sort + 1);
            }
            else if (sort is List<Int64>)
            {
                List<Int64> ixs = sort as List<Int64>;

                // null or empty list - then assume no order by
                if (ixs.Count > 0)
                {
                    sb.Append(" Order By ");
                    foreach (Int64 ix in ixs)
                    {
                        if (ix < 0)
                        {
                            sb.AppendFormat("{0} DESC,", -ix + 1);
                        }
                        else
                        {
                            sb.AppendFormat("{0} ASC,", ix + 1);
                        }
                    }

                    sb.Length = sb.Length - 1;
                }
            }
            else if (sort == null)
            {
                if (lastOrderBy.Length > 1)
                    sb.AppendFormat(" {0}", lastOrderBy);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Generates a SQL where clause from the key fields
        /// </summary>
        /// <param name="item">Item to generate for</param>
        /// <returns>SQLExecutionInfo</returns>
        public static SQLExecutionInfo GenerateKeysWhereClause(EntityItem item)
        {
            List<ParameterInfo> parms = new List<ParameterInfo>();
            EntityType type = item.Type;
            StringBuilder sb = new StringBuilder(type.Fields.Count * 8);

            // iterate and add key=value pairs
            foreach (EntityField field in type.Fields)
            {
                if (!field.IsKey)
                    continue;

                object value = item.GetValue(field.ColumnName);

                if (value == null)
                    throw new System.Exception(String.Format("GenerateKeysWhereClause: Value not provided for \"{0}\" key component", field.ColumnName));

                sb.Append(field.GetPhysicalColumnName());

                sb.Append("=? AND ");

                var dt = field.GetTranslatedDataType();
                parms.Add(new ParameterInfo(dt, 0, value));
            }

            // remove last " AND "
            if (sb.Length >= 5)
                sb.Length = sb.Length - 5;
            else
                throw new System.Exception(String.Format("GenerateKeysWhereClause: No key components found for type \"{0}\"", type.Name));

            return new SQLExecutionInfo(sb.ToString(), parms);
        }

        private string expandForSQLExpression(string aliasedAddress, string dataAddress)
        {
            var parts = makeSQLExpressionParts(_query.Type, dataAddress);
            if (parts == null || parts.Length == 0)
                return aliasedAddress;

            string prefix = aliasedAddress;
            int index = prefix.IndexOf('.');
            if (index != -1)
            {
                prefix = prefix.Substring(0, index) + ".";
            }
            StringBuilder sb = new StringBuilder(128);
            foreach (var psql in parts)
            {
                if (psql[0] != '[')
                {
                    sb.Append(psql);
                    continue;
                }

                string x = psql.Substring(1, psql.Length - 2);
                if (x.Contains("."))
                {
                    sb.AppendFormat("{0}", makeAliasedColumnName(x, false));
                }
                else if (x[0] == '~')
                {
                    sb.Append(Utility.EscapeForSQL(
                        Utility.ResolveMacros(this._query.Session,
                            EntityFieldType.String, x).ToString()));
                }
                else
                {
                    sb.AppendFormat("{0}{1}", prefix, x);
                }
            }
            return sb.ToString();
        }

        #endregion Compile utility functions

        #region Variables for compile functions

        private static string[] _ops = EntityOperator.Literals;

        #endregion Variables for compile functions
    }
}
