using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
    /// <summary>
    /// Encapsulates a set of queries that are to be executed and compares the results.
    /// Provides methods for specifying whether the queries should be executed one by one or
    /// if the query criteria should be merged into one query.
    /// </summary>
    public class Query
    {
        public static bool _logQueries = true;

        /// <summary>
        /// Sets the default parameterization value for all queries that are created.
        /// </summary>
        /// <param name="parameterize">Indicates whether or not queries should be parameterized</param>
        public static void SetUseParameters(bool parameterize)
        {
            _defaultUseParameters = parameterize;
        }

        private static bool _defaultUseParameters = false;

        public bool DistinctQueryIsPossible
        {
            get;
            private set;
        }

        public long MaximumDesiredResults
        {
            get;
            set;
        }

        #region legacy support
        [Obsolete]
        private Query()
        {
            DistinctQueryIsPossible = true;
        }

        #region Hooks

        /// <summary>
        /// Optional hook called before query is executed, useful for modification of query
        /// before execution.
        /// </summary>
        protected virtual void OnBeforeQueryExecuted()
        {
            ;
        }

        /// <summary>
        /// Optional hook called after query is executed, used for post process of valid results
        /// before being returned to calling method.
        /// </summary>
        /// <param name="results">Results or HyDoc object just returned from query execution.</param>
        /// <returns>Optionally return results or replacement results object.</returns>
        protected virtual Results OnAfterQueryExecuted(Results results)
        {
            return results;
        }

        /// <summary>
        /// Optional hook, useful for modification of query results for
        /// each row returned.
        /// </summary>
        /// <param name="item">Item that will be returned from query execution</param>
        protected internal virtual void OnEachResultRowReturned(EntityItem item)
        {
            ;
        }
        #endregion
        #endregion

        ///<summary>
        /// gets or sets a list of names of transient tables (temporary storage)
        /// that the entities reside in
        ///</summary>
        internal List<string> TransientSources { get; set; } = null;

        internal Meldanix.Data.DatabaseProvider DatabaseProvider
        {
            get
            {
                var eda = EntityDataAccess.CreateEntityDataAccess(_type, Session, DataSourceName);
                return eda.DatabaseProvider;
            }
        }

        private void initializeForType()
        {
            if (!_initializedForType && _type != null)
            {
                _initializedForType = true;
                _type.InitializeQueryForType(this);
            }
        }

        internal static Query CreateDataSourceQuery(string datasource, EntityType type)
        {
            // Turns default parameterization off just while the constructor runs, so the new query
            // gets UseParameters false. It is then turned back on if it was on before. The static
            // flag is shared, so other queries built by other threads during this window also see
            // false.
            bool defaultUseParameters = _defaultUseParameters;
            if (defaultUseParameters)
                _defaultUseParameters = false;
            Query result = new Query(null, null, type);
            if (defaultUseParameters)
                _defaultUseParameters = true;
            result.setDataSourceName(datasource);
            return result;
        }

        internal static Query CreateFromQueryDef(TypeRepository tr, ISession session, QueryDefinition queryDef, Dictionary<string, string> namedParameters)
        {
            // verify type exists
            tr.GetType(queryDef.TypeName); // throws an exception if type not found
            Query resultQuery = queryDef.CreateQuery(tr, session);
            resultQuery.NamedParameters = namedParameters;
            resultQuery.Sorts.AddRange(queryDef.Sorts);

            Column clonedColumn;
            foreach (Column col in queryDef.Columns)
            {
                clonedColumn = col.Clone();
                resultQuery.AddColumn(clonedColumn);
            }

            resultQuery.appendConstraintGroup(queryDef.Constraints);
            if (queryDef.DesiredResultType != null)
                resultQuery._desiredResultType = tr.GetType(queryDef.DesiredResultType);
            return resultQuery;
        }

        internal bool IsGenericQuery
        {
            get;
            private set;
        }



        private void appendConstraintGroup(List<Constraint> constraints)
        {
            Constraint startPerm = null;
            Constraint endPerm = null;

            // When there are two or more non-join constraints, the first one gets an extra "(" and
            // the last one gets an extra ")". This wraps the group so it cannot mix with the
            // constraints already on the query. With only one such constraint, no parentheses are
            // added.
            if (constraints.Count > 1)
            {
                foreach (Constraint newConst in constraints)
                {
                    if (!newConst.AddToJoinPredicate)
                    {
                        if (startPerm == null)
                        {
                            startPerm = newConst;
                        }
                        else
                        {
                            endPerm = newConst;
                        }
                    }
                }

                if (startPerm == endPerm || endPerm == null)
                {
                    startPerm = null;
                    endPerm = null;
                }
            }

            int count = 0;
            foreach (Constraint newConst in constraints)
            {
                if (newConst == startPerm || newConst == endPerm)
                {
                    // start to a constraint group like "( constraint )" is appended to this group
                    Constraint tempConstraint = new Constraint(newConst.ToElement());
                    if (newConst == startPerm)
                    {
                        tempConstraint.LeftParenCount++;
                    }
                    else
                    {
                        tempConstraint.RightParenCount++;
                    }
                    this.AddConstraint(tempConstraint);
                }
                else
                {
                    this.AddConstraint(newConst);
                }
                count++;
            }
        }

        private void appendViewTypeContraints()
        {
            if (_type is View)
            {
                List<Constraint> viewConstraints = (_type as View).Constraints;
                if (viewConstraints.Count > 0)
                    appendConstraintGroup(viewConstraints);
            }
        }

        private void appendSecurityRules()
        {
            // No session, or a service account, means no per-user security filter. The same
            // applies when UserSecureQuery is off or the type's SecurityTypeID is 0.
            if (_session == null) { return; }
            if (_session.User.IsServiceAccount) { return; }

            if (UserSecureQuery && Type.SecurityTypeID != 0)
            {
                // Limits results to primary keys in the user's secure ID list. The SQL and
                // CountSQL getters both call this; SQL calls it only when recompiling after a
                // Reset. Each call adds another IN constraint.
                AddConstraint(Type.PrimaryKey.Name, SessionData.GetUsersSecureIDList(_session, Type), QueryOperator.In);
            }
        }

        protected internal Query(TypeRepository tr, ISession session, EntityType type)
        {
            // Hooks run only for subclasses. A plain Query skips OnBeforeQueryExecuted and
            // OnAfterQueryExecuted.
            IsGenericQuery = GetType() == typeof(Query);
            _session = session;
            _type = type;
            if (session != null)
                setDataSourceName(session.DataSourceName);
            else if (tr != null)
                setDataSourceName(tr.DataSourceName);
            else if (type != null && type.Repository != null)
                setDataSourceName(type.Repository.DataSourceName);

            Repository = tr;
            UseParameters = _defaultUseParameters;
            if (type != null)
            {
                EntityField pk = type.PrimaryKey;
                if (pk != null)
                {
                    // The key is always the first column, with heading "_key". If the type has no
                    // primary key, each key field is added as "_key0", "_key1" and so on.
                    AddColumn(pk.ColumnName, "_key", 0);
                }
                else // begin if pk is null
                {
                    // no primary key, just take every key from the entity fields
                    int i = 0;
                    foreach (EntityField field in type.Fields)
                    {
                        if (field.IsKey)
                        {
                            AddColumn(field.ColumnName, ("_key" + i++), 0);
                        }
                    }
                } // end if pk is null
            } // end if type != null

            UserSecureQuery = true;
            // View constraints are added in the constructor before any caller constraints, as one
            // parenthesized group.
            appendViewTypeContraints();
            _eda = EntityDataAccess.CreateEntityDataAccess(_type, Session, DataSourceName);

            DistinctQueryIsPossible = true;
        }

        private List<Column> _columns = new List<Column>();

        private List<Sort> _sorts = new List<Sort>();
        
        private List<Constraint> _constraints = new List<Constraint>();

        private List<ParameterInfo> _parameters = new List<ParameterInfo>();
        internal List<ParameterInfo> Parameters
        {
            get { return _parameters; }
        }
        /// <summary>
        /// If true, the query results will be filtered by the currently logged on user's security rights.
        /// </summary>
        public bool UserSecureQuery
        {
            get;
            set;
        }

        public EntityItem Context { get; set; }
        /// <summary>
        /// Gets the list of columns.
        /// </summary>
        /// <value>The list of  columns.</value>
        public List<Column> Columns
        {
            get
            {
                return _columns;
            }
        }
        /// <summary>
        /// Gets the list of constraints.
        /// </summary>
        /// <value>The list of constraints.</value>
        public List<Constraint> Constraints
        {
            get
            {
                return _constraints;
            }
        }
        /// <summary>
        /// Gets the list of sorts.
        /// </summary>
        /// <value>A list of sort objects</value>
        public List<Sort> Sorts
        {
            get
            {
                return _sorts;
            }
        }

        private ISession _session;
        /// <summary>
        /// If specified, this will constrain the query using the "user" constraint type.
        /// </summary>
        public ISession Session
        {
            get { return _session; }
            internal set { _session = value; }
        }

        ///<summary>
        /// A string name.  The setting is used to identify the datasource
        /// that the query runs against.
        ///</summary>
        public string DataSourceName
        {
            get;
            set;
        }

        /// <summary>
        /// Sets the query's Data Source Name.  <br />
        /// This is called by the constructor, since the DSName is set to a default
        /// value.  Then, this is called to possible overwrite the value of the default
        /// DSName value.
        /// </summary>
        /// <param name="defaultName">Current datasource</param>
        private void setDataSourceName(string defaultName)
        {
            DataSourceName = defaultName;

            if (_type != null)
            {
                string alternate = _type.AlternateDataSource;
                if (!String.IsNullOrEmpty(alternate))
                {
                    // if we're looking for an alternate datasource type
                    // we need to see if there is an overridden version
                    // of the datasource in the current session
                    DataSourceName = TypeRepository.CheckForAlternateDatasourceOverride(Session, alternate);
                }
            }
        }

        private EntityType _type;
        public EntityType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// By default results are of the query type, but if you you need the type
        /// of the query results to be different, by specifying this it will be
        /// created.
        /// </summary>
        public EntityType DesiredResultType
        {
            get { return _desiredResultType; }
            set { _desiredResultType = value; }
        }
        private EntityType _desiredResultType;
        public bool Distinct
        {
            get;
            set;
        }

        internal TypeRepository Repository
        {
            get;
            set;
        }

        public bool UseParameters
        {
            get
            {
                return _useParameters;
            }
            set
            {
                // Records how many constraints were added before parameterization was switched on.
                // Those earlier constraints added no ParameterInfo, so this count is needed to
                // tell them apart from the parameterized ones that follow.
                if (value && !_useParameters)
                    CountNonParameterizedConstraints = Constraints.Count;
                _useParameters = value;
            }
        }
        private bool _useParameters;

        internal long CountNonParameterizedConstraints
        {
            get;
            set;
        }
        internal Dictionary<string, string> NamedParameters
        {
            get { return _namedParameters; }
            set { _namedParameters = value; }
        }

        private Dictionary<string, string> _namedParameters;

        private void addRelatedPath(string path)
        {
            this.IncludedRelatedPaths.Add(path);
        }

        private List<string> _relatedPathsIncluded;
        internal List<string> IncludedRelatedPaths
        {
            get
            {
                if (_relatedPathsIncluded == null)
                {
                    _relatedPathsIncluded = new List<string>();
                }
                return _relatedPathsIncluded;
            }
        }

        private bool _allNativeColumnsIncluded;
        public bool AllNativeColumnsIncluded
        {
            get { return _allNativeColumnsIncluded; }
        }
        public bool IncludesRelatedPath(string path)
        {
            return IncludedRelatedPaths.Contains(path);
        }
        /// <summary>Adds the column.</summary>
        /// <param name="column">The column.</param>
        /// <returns></returns>
        public Query AddColumn(Column column)
        {
            if (column.Field == null && !column.isStatic)
            {
                FieldAddress fa = new FieldAddress(_type, column.DataAddress);
                column.Field = fa.ResolveFinalField(this.Repository);
            }
            _columns.Add(column);
            return this;
        }

        /// <summary>Adds a column for the name field of this type</summary>
        /// <returns></returns>
        public Query AddNameColumn()
        {
            if (this.Type.NameField == null)
            {
                return null;
            }
            _columns.Add(new Column(this.Type.NameField));
            return this;
        }

        /// <summary>Adds the all columns for type.</summary>
        /// <param name="type">The type.</param>
        /// <param name="basePrefix">The base prefix.</param>
        /// <returns></returns>
        private Query addAllColumnsForType(EntityType type, string basePrefix)
        {
            if (basePrefix == null || basePrefix.Length == 0)
                basePrefix = String.Empty;
            else
                basePrefix += ".";
            foreach (EntityField ef in type.Fields)
            {
                Column c = new Column(ef);
                if (!ef.IsUserExtension)
                {
                    c.DataAddress = String.Format("{0}{1}", basePrefix, ef.ColumnName);
                    c.Flags = 0;
                    c.HeadingName = ef.DisplayName;
                    c.IsFromExtension = ef.IsUserExtension;
                    _columns.Add(c);

                    if (ef.DataType == EntityFieldType.MultipleHyperlink)
                    {
                        // multiple value hyperlink implies the DISTINCT modifier won't work
                        // because of the "selected" value in the select statement
                        this.DistinctQueryIsPossible = false;
                    }
                }
            }
            if (type.IsUserExtended)
            {
                EntityField relField = type.PrimaryKey;
                EntityType relType = this.Repository.GetType(relField.RelatedTypeID);
                foreach (EntityField ef in relType.Fields)
                {
                    Column c = new Column(ef);
                    c.DataAddress = String.Format("{0}{1}.{2}", basePrefix, relField.Name, ef.ColumnName);
                    c.Flags = 0;
                    c.HeadingName = ef.DisplayName;
                    c.IsFromExtension = true;
                    _columns.Add(c);

                    if (ef.DataType == EntityFieldType.MultipleHyperlink)
                    {
                        // multiple value hyperlink implies the DISTINCT modifier won't work
                        // because of the "selected" value in the select statement
                        this.DistinctQueryIsPossible = false;
                    }
                }
            }
            return this;
        }

        /// <summary>Adds all text columns for type.</summary>
        /// <param name="type">The type.</param>
        /// <param name="basePrefix">The base prefix.</param>
        /// <returns></returns>
        private Query addAllTextColumnsForType(EntityType type, string basePrefix)
        {
            if (basePrefix == null || basePrefix.Length == 0)
                basePrefix = String.Empty;
            else
                basePrefix += ".";
            foreach (EntityField ef in type.Fields)
            {
                if (ef.UsageType == EntityFieldUsageType.Entity &&
                    ef.RelatedTypeID != 0)
                {
                    Column c = new Column(ef);
                    c.DataAddress = String.Format("{0}{1}.entitytext", basePrefix, ef.ColumnName);
                    c.Flags = 0;
                    c.HeadingName = ef.DisplayName;
                    c.IsFromExtension = ef.IsUserExtension;
                    _columns.Add(c);
                    // entity text is concatenation when dealing with Oracle...
                    // distinct usually won't work, although it may in some cases
                    DistinctQueryIsPossible = false;
                }
            }
            return this;
        }

        /// <summary>Adds all text columns for type.</summary>
        /// <returns></returns>
        public Query AddAllTextColumnsForType()
        {
            return addAllTextColumnsForType(_type, null);
        }

        /// <summary>Adds the all columns for type.</summary>
        /// <returns></returns>
        public Query AddAllColumnsForType()
        {
            addAllColumnsForType(_type, null);
            _allNativeColumnsIncluded = true;
            return this;
        }

        /// <summary>Adds the columns.</summary>
        /// <param name="columnList">The column list.</param>
        /// <returns></returns>
        public Query AddColumns(string columnList)
        {
            // break out all the columns
            foreach (string s in columnList.Split(','))
            {
                // The default heading for a static column is "static.N", where N is the number of
                // columns so far, so that each heading is distinct.
                string sameIndexKey = "static." + _columns.Count.ToString();
                string tempIndexKey = null;
                string columnName = s;
                long colFlags = 0;
                long colJust = 0;
                // Entry format is "heading!address!modifier". A numeric modifier is the
                // justification. Otherwise an optional leading 'd' (date) or 't' (time) flag may
                // be followed by r=1, c=2 or h=3; anything else gives 0. For example,
                // "Due!duedate!dr" means a date column, right-justified.
                int index = s.IndexOf('!');
                if (index != -1)
                {
                    tempIndexKey = s.Substring(0, index);
                    columnName = s.Substring(index + 1);

                    index = columnName.IndexOf('!');
                    if (index != -1)
                    {
                        // justification modifier
                        string mod = columnName.Substring(index + 1).ToLower();
                        // An empty modifier, such as "a!b!", leaves mod empty, and reading mod[0]
                        // throws.
                        if (Char.IsNumber(mod[0]))
                        {
                            colJust = Convert.ToInt64(mod);
                        }
                        else
                        {
                            int mindex = 0;
                            if (mod[0] == 'd')
                            {
                                colFlags = (long)EntityColumnFlags.Date;
                                ++mindex;
                            }
                            else if (mod[0] == 't')
                            {
                                colFlags = (long)EntityColumnFlags.Time;
                                ++mindex;
                            }

                            if (mindex < mod.Length)
                            {
                                switch (mod[mindex])
                                {
                                    case 'r':
                                        colJust = 1;
                                        break;

                                    case 'c':
                                        colJust = 2;
                                        break;

                                    case 'h':
                                        colJust = 3;
                                        break;

                                    case 'l':
                                    default:
                                        colJust = 0;
                                        break;
                                }
                            }
                        }

                        // chop off the modifier
                        columnName = columnName.Substring(0, index);
                    }
                    sameIndexKey = tempIndexKey;
                }

                // An empty name or "null" becomes a NULL constant. Text starting with a quote or a
                // digit is also treated as a literal, not a field.
                if (columnName.Length == 0 || columnName.ToLower() == "null")
                {
                    AddStaticColumn("NULL", sameIndexKey, colFlags, colJust);
                }
                else if (columnName[0] == '\'')
                {
                    AddStaticColumn(columnName, sameIndexKey, colFlags, colJust);
                }
                else if (Char.IsDigit(columnName[0]))
                {
                    AddStaticColumn(columnName, sameIndexKey, colFlags, colJust);
                }
                else
                {
                    if (tempIndexKey != null)
                    {
                        AddColumn(columnName, tempIndexKey, colFlags, colJust);
                    }
                    else
                    {
                        FieldAddress fa = new FieldAddress(this.Type, columnName);
                        EntityField ef = fa.ResolveFinalField(this.Repository);
                        AddColumn(columnName, ef.DisplayName, colFlags, colJust);
                    }
                }
            }
            return this;
        }

        /// <summary>Adds all columns for related type.</summary>
        /// <param name="throughDataAddress">The through data address.</param>
        /// <returns></returns>
        public Query AddAllRelatedColumns(string throughDataAddress)
        {
            // A dummy last segment is added so that resolving the final field type gives the
            // related type reached through the address.
            string fakeDA = throughDataAddress + ".junk";
            FieldAddress fa = new FieldAddress(_type, fakeDA);
            EntityType etRelated = fa.ResolveFinalFieldType(Repository);
            addAllColumnsForType(etRelated, throughDataAddress);
            addAllTextColumnsForType(etRelated, throughDataAddress);
            addRelatedPath(throughDataAddress);
            return this;
        }

        /// <summary>Adds the column.</summary>
        /// <param name="dataAddress">The data address.</param>
        /// <returns></returns>
        public Query AddColumn(string dataAddress)
        {
            return AddColumn(dataAddress, "", 0);
        }


        /// <summary>Adds the column.</summary>
        /// <param name="dataAddress">The data address.</param>
        /// <param name="headingName">Name of the heading.</param>
        /// <param name="flags">The flags.</param>
        /// <returns></returns>
        public Query AddColumn(string dataAddress, string headingName, long flags)
        {
            return AddColumn(dataAddress, headingName, flags, 0);
        }

        /// <summary>Adds the column.</summary>
        /// <param name="dataAddress">The data address.</param>
        /// <param name="headingName">Name of the heading.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="just">The just.</param>
        /// <returns></returns>
        public Query AddColumn(string dataAddress, string headingName, long flags, long just)
        {
            return AddColumn(dataAddress, headingName, flags, just, DisplayItemFilterType.None, 0);
        }
        /// <summary>Adds the column.</summary>
        /// <param name="dataAddress">The data address.</param>
        /// <param name="headingName">Name of the heading.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="just">The just.</param>
        /// <param name="type">The type of display specified by the item filter</param>
        /// <param name="displayItemFilterIndex">The numeric index of the item filter</param>
        /// <returns></returns>
        public Query AddColumn(string dataAddress, string headingName, long flags, long just, DisplayItemFilterType type, long displayItemFilterIndex)
        {
            if (dataAddress == "*")
            {
                AddAllColumnsForType();
                AddAllTextColumnsForType();
            }
            else if (dataAddress.EndsWith(".*"))
            {
                string relatedDataAddress = dataAddress.Substring(0, dataAddress.Length - 2);
                AddAllRelatedColumns(relatedDataAddress);
            }
            else
            {
                // An empty address throws here when index 0 is read.
                if (dataAddress[0] == '\'' || Char.IsDigit(dataAddress[0]) || dataAddress.ToLower() == "null")
                {
                    AddStaticColumn(dataAddress, headingName, flags, just);
                }
                else
                { // begin if dataAddress is simple

                    FieldAddress fa = new FieldAddress(this.Type, dataAddress);
                    EntityField ef = fa.ResolveFinalField(this.Repository);
                    Column col = new Column(ef);
                    col.DataAddress = dataAddress;
                    col.Flags = flags;
                    col.HeadingName = headingName;
                    col.Justification = just;
                    // The caller's filter type is used when the column has none, or when both the
                    // field and the caller give one.
                    if (col.DisplayItemFilterType != type &&  (col.DisplayItemFilterType == DisplayItemFilterType.None || (col.Field.DisplayItemFilterType != DisplayItemFilterType.None && type != DisplayItemFilterType.None)))
                    {
                        col.DisplayItemFilterType = type;
                    }
                    col.DisplayItemFilterIndex = displayItemFilterIndex;
                    _columns.Add(col);
                    if (ef.DataType == EntityFieldType.MultipleHyperlink)
                    {
                        // multiple value hyperlink implies the DISTINCT modifier won't work
                        // because of the "selected" value in the select statement
                        this.DistinctQueryIsPossible = false;
                    }
                }// end if dataAddress is simple
            }
            return this;
        }

        /// <summary>Adds a static result column (i.e. constants)</summary>
        /// <param name="value">The value.</param>
        /// <param name="headingName">Name of the heading.</param>
        /// <param name="flags">Follows Meldanix.Entity.Common.EntityColumnFlags</param>
        /// <param name="just">The just.</param>
        /// <returns></returns>
        public Query AddStaticColumn(string value, string headingName, long flags, long just)
        {
            Column col = new Column();
            col.isStatic = true;
            col.DataAddress = value;
            col.Flags = flags;
            col.HeadingName = headingName;
            col.Justification = just;
            _columns.Add(col);
            return this;
        }

        /// <summary>Adds the constraint.</summary>
        /// <param name="dataAddress">The data address.</param>
        /// <param name="dataValue">The data value.</param>
        /// <param name="opType">Type of the op.</param>
        /// <param name="connector">The connector.</param>
        /// <param name="leftParens">The left parens.</param>
        /// <param name="rightParens">The right parens.</param>
        /// <returns></returns>
        public Query AddConstraint(string dataAddress, string dataValue, QueryOperator opType,
                                   QueryConnector connector, long leftParens, long rightParens)
        {
            Constraint c = new Constraint();
            c.AttributeValue = dataValue;
            c.Operator = opType;
            c.DataAddress = dataAddress;
            c.Connector = connector;
            c.LeftParenCount = leftParens;
            c.RightParenCount = rightParens;
            AddConstraint(c);
            return this;
        }

        /// <summary>Adds the constraint.</summary>
        /// <param name="dataAddress">The data address.</param>
        /// <param name="dataValue">The data value.</param>
        /// <param name="opType">Type of the op.</param>
        /// <returns></returns>
        public Query AddConstraint(string dataAddress, string dataValue, QueryOperator opType)
        {
            return AddConstraint(dataAddress, dataValue, opType, QueryConnector.And, 0, 0);
        }
        /// <summary>Adds the constraint.</summary>
        /// <param name="dataAddress">The data address.</param>
        /// <param name="dataValue">The data value.</param>
        /// <param name="opType">Type of the op.</param>
        /// <returns></returns>
        public Query AddConstraint(string dataAddress, long dataValue, QueryOperator opType)
        {
            return AddConstraint(dataAddress, dataValue.ToString(), opType);
        }

        /// <summary>Adds the constraint.</summary>
        /// <param name="constraint">The constraint.</param>
        /// <returns></returns>
        public Query AddConstraint(Constraint constraint)
        {
            _constraints.Add(constraint);
            bool addParameter = true;
            // Between, DateAdd, In and NotIn values are never bound as a single parameter. Any
            // other operator adds exactly one ParameterInfo, in constraint order, so parameters
            // stay lined up with the "?" placeholders in the compiled SQL.
            switch (constraint.Operator)
            {
                case QueryOperator.Between:
                case QueryOperator.DateAdd:
                case QueryOperator.In:
                case QueryOperator.NotIn:
                    addParameter = false;
                    break;

            }

            FieldAddress fa = new FieldAddress(_type, constraint.DataAddress);
            var ef = fa.ResolveFinalField(this.Repository);

            DataType fieldType = ef.GetTranslatedDataType();

            // On string fields a "*" turns the constraint into a LIKE, with "*" replaced by "%".
            // For example, "abc*" becomes LIKE "abc%".
            if (fieldType == DataType.AnsiString || fieldType == DataType.String)
            {
                if (constraint.AttributeValue.Contains("*"))
                {
                    constraint.AttributeValue = constraint.AttributeValue.Replace('*', '%');
                    constraint.Operator = QueryOperator.Like;
                }
            }

            if (constraint.AttributeValue.StartsWith("~"))
            {
                // "~(expr)" drops the "~(" and the trailing ")". For example, "~(x.y)" becomes
                // "x.y", which is then used as a data address on the right-hand side rather than
                // as a value. No parameter is added for it.
                if (constraint.AttributeValue.StartsWith("~("))
                {
                    constraint.DataAddressOnRightSide = true;
                    constraint.AttributeValue = constraint.AttributeValue.Substring(2, constraint.AttributeValue.Length - 3);
                    addParameter = false;
                }
                else if (constraint.AttributeValue.StartsWith("~dataaddress:"))
                {
                    constraint.DataAddressOnRightSide = true;
                    // 13 is the length of "~dataaddress:", so only the address that follows is
                    // kept.
                    constraint.AttributeValue = constraint.AttributeValue.Substring(13);
                    addParameter = false;
                }
            }



            if (UseParameters && addParameter)
            {
                object value = Utility.ResolveMacros(Session, ef.DataType, constraint.AttributeValue, this.NamedParameters);
                // An empty boolean value is bound as 0, and an empty date value as null. Any other
                // date value is converted to DateTime, which throws if the text is not a date.
                if (fieldType == DataType.Boolean && (value is string) && ((string)value).Length == 0)
                    value = 0L;

                else if (fieldType == DataType.DateTime)
                {
                    if ((value is string) && ((string) value).Length == 0)
                        value = null;
                    else
                        value = Convert.ToDateTime(value);

                }

                this._parameters.Add(new ParameterInfo(fieldType, 0, value));
            }
            return this;
        }

        /// <summary>Adds a simple equality constraint on a field to a value, joined by an 'AND'. Simplified
        /// version of the other AddConstraint method.</summary>
        /// <param name="dataAddress">the address to the field being constrained.</param>
        /// <param name="dataValue">the value</param>
        /// <returns></returns>
        public Query AddConstraint(string dataAddress, string dataValue)
        {
            AddConstraint(dataAddress, dataValue, QueryOperator.Equal);
            return this;
        }

        /// <summary>Adds a simple equality constraint on a field to a value, joined by an 'AND'. Simplified
        /// version of the other AddConstraint method.</summary>
        /// <param name="dataAddress">the address to the field being constrained.</param>
        /// <param name="dataValue">the value</param>
        /// <returns></returns>
        public Query AddConstraint(string dataAddress, long dataValue)
        {
            AddConstraint(dataAddress, dataValue.ToString(), QueryOperator.Equal);
            return this;
        }

        /// <summary>Creates a Constraint from an Element and invokes AddConstraint(Constraint constraint).</summary>
        /// <param name="constraint">The constraint Element.</param>
        /// <returns></returns>
        public Query AddConstraint(Element constraint)
        {
            long leftParens = 0;
            long rightParens = 0;
            bool isAnd = true;
            if (constraint.ContainsProperty("andmode"))
                isAnd = Convert.ToBoolean(constraint["andmode"]);
            if (constraint.ContainsProperty("leftparens"))
                leftParens = Convert.ToInt64(constraint["leftparens"]);
            if (constraint.ContainsProperty("rightparens"))
                rightParens = Convert.ToInt64(constraint["rightparens"]);

            QueryOperator opValue;
            string opStr = Convert.ToString(constraint["operator"]);
            if (!Utility.TryGetStringToQueryOperator(opStr, out opValue))
                opValue = (QueryOperator)Convert.ToInt64(opStr);

            AddConstraint(
                    constraint["fieldaddress"].ToString(),
                    constraint["value"].ToString(),
                    opValue,
                    (isAnd ? QueryConnector.And : QueryConnector.Or),
                    leftParens,
                    rightParens
                );
            return this;
        }


        /// <summary>
        /// This function will perform the following on the (this) query object:
        /// - Determine the name of the relationship field from the parentType to the current Query type
        /// 
        ///  - Add a constraint on the parents id to the one they pass.
        /// 
        /// NOTE: No checking is done as to whether they're passing in an ID of anywhere near the correct type.
        /// </summary>
        /// <param name="parentTypeID">ID for the Item Type of the parent (the one used to build this Function</param>
        /// <param name="parentItemID">The Item ID of that Class you're constraining.</param>
        public void ConstrainToParentItem(long parentTypeID, long parentItemID)
        {
            EntityField relationshipField = this.Type.Fields.FirstOrDefault(f => f.RelatedTypeID == parentTypeID);
            if (null == relationshipField)
            {
                throw new ArgumentException(String.Format("Failed to find a relationship field for type {0} in query type {1}", parentTypeID, this.Type.Name));
            }
            this.AddConstraint(relationshipField.ColumnName, parentItemID);
        }

        public Query AddSubQueryConstraint(string dataAddress, QueryOperator opType, string subQueryName,
                                           QueryConnector connector, long leftParens, long rightParens)
        {
            Query subQuery = Repository.CreateQuery(Session, subQueryName);
            return AddSubQueryConstraint(dataAddress, opType, subQuery, connector, leftParens, rightParens);
        }


        /// <summary>Adds a sub-query constraint.</summary>
        /// <param name="dataAddress">The data address.</param>
        /// <param name="opType">Type of the op.</param>
        /// <param name="subQuery">The sub query.</param>
        /// <param name="connector">The connector.</param>
        /// <param name="leftParens">The left parens.</param>
        /// <param name="rightParens">The right parens.</param>
        /// <returns></returns>
        public Query AddSubQueryConstraint(string dataAddress, QueryOperator opType, Query subQuery,
                                           QueryConnector connector, long leftParens, long rightParens)
        {
            Constraint c = new Constraint();
            c.IsSubQuery = true;
            // The subquery's SQL is compiled here, with its parameter mode forced to match this
            // query. Its parameters are then appended after this constraint's own parameters, so
            // they must match the order of its "?" marks inside the embedded text.
            subQuery.UseParameters = this.UseParameters;
            c.AttributeValue = String.Format("({0})", subQuery.SQL);
            c.Operator = opType;
            c.DataAddress = dataAddress;
            c.Connector = connector;
            c.LeftParenCount = leftParens;
            c.RightParenCount = rightParens;
            AddConstraint(c);

            // Copies the subquery's parameters in only when parameterizing. Otherwise the
            // subquery's values are already part of its SQL text.
            if (UseParameters)
                _parameters.AddRange(subQuery.Parameters);

            return this;
        }
        /// <summary>Adds the sort item.</summary>
        /// <param name="dataAddress">The data address.</param>
        /// <param name="ascending">if set to <c>true</c> [ascending].</param>
        /// <returns></returns>
        public Query AddSort(string dataAddress, bool ascending)
        {
            Sort s = new Sort();
            s.DataAddress = dataAddress;
            s.Ascending = ascending;
            _sorts.Add(s);
            return this;
        }
        /// <summary>Adds the sort item.</summary>
        /// <param name="dataAddress">The data address.</param>
        /// <returns></returns>
        public Query AddSort(string dataAddress)
        {
            Sort s = new Sort();
            s.DataAddress = dataAddress;
            s.Ascending = true;
            _sorts.Add(s);
            return this;
        }
        /// <summary>Adds the sort item.</summary>
        /// <param name="sort">Sort object</param>
        /// <returns></returns>
        public Query AddSort(Sort sort)
        {
            sort.DataAddress = sort.DataAddress;
            _sorts.Add(sort);
            return this;
        }

        #region Methods to Execute Queries, Get Query Count, GetSingleResultItem
        /// <summary>
        /// Executes the specified query on the server specified by ConnectionInfo.
        /// </summary>
        /// <returns>A Results object encapsulating the query results.</returns>
        public Results Execute(EntityDataAccess eda = null)
        {
            return Execute(new object[0], eda);
        }

        /// <summary>
        /// Executes the specified query on the server specified by ConnectionInfo.
        /// </summary>
        /// <param name="args"></param>
        ///<param name="useEda"></param>
        /// <returns>
        /// A Results object encapsulating the query results.
        /// </returns>
        public Results Execute(object[] args, EntityDataAccess useEda = null)
        {
            initializeForType();
            if (!IsGenericQuery)
                OnBeforeQueryExecuted();
            // The SQL is compiled before _parameters is copied, since compiling can add the
            // security constraint.
            string compiledQuery = this.SQL;
            if (_logQueries) log(compiledQuery, _parameters);
            ParameterInfo[] p = _parameters.ToArray<ParameterInfo>();
            var co = new CompiledOperation(compiledQuery, p);
            var dataaccess = useEda ?? EntityDataAccess.CreateEntityDataAccess(_type, Session, DataSourceName);
            var dataOperation = dataaccess.NewDataOperation();
            Results r = dataOperation.CreateResults<Results>(co);
            r.Query = this;
            if (!IsGenericQuery)
                r = OnAfterQueryExecuted(r);

            return r;
        }

        private static void log(string sql, List<ParameterInfo> parameters)
        {
        }
        /// <summary>
        /// Executes the specified query on the server specified by ConnectionInfo.
        /// </summary>
        /// <returns>
        /// The number of matching items.
        /// </returns>
        public long ExecuteForCount(EntityDataAccess eda = null)
        {
            return ExecuteForCount(new object[0], eda);
        }

        /// <summary>
        /// Executes the specified query on the server specified by ConnectionInfo.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="eda"></param>
        /// <returns>
        /// The number of matching items.
        /// </returns>
        public long ExecuteForCount(object[] args, EntityDataAccess eda = null)
        {
            initializeForType();
            string compiledQuery = this.CountSQL;
            if (_logQueries) log(compiledQuery, _parameters);
            eda = eda ?? new EntityDataAccess(DataSourceName);
            DataOperation dataOperation = eda.NewDataOperation();

            ParameterInfo[] p = _parameters.ToArray<ParameterInfo>();
            var co = new CompiledOperation(compiledQuery, p);
            object r = dataOperation.ExecuteScalar(co);
            return Convert.ToInt64(r);
        }

        public string GetSQLForDisplay(bool forCount)
        {
            string sql = forCount ? this.CountSQL : this.SQL;
            if (Parameters.Count > 0)
            {
                StringBuilder sb = new StringBuilder(96);
                // Only the text after " FROM " is searched for "?", so placeholders in the select
                // list are not replaced. Values are filled in by position from Parameters.
                int i = sql.ToUpper().IndexOf(" FROM ");
                sb.Append(sql.Substring(0, i));
                int pos = sql.IndexOf('?', i);
                int j = 0;
                while (pos != -1)
                {
                    sb.Append(sql.Substring(i, pos - i));

                    ParameterInfo pi = Parameters[j];
                    var props = OnBaseDatabase.GetOnBaseDatabaseProperties(DataSourceName);
                    sb.Append(DBUtils.GetSQLValue(props, pi.Value));

                    j++;
                    i = pos + 1;
                    pos = sql.IndexOf('?', i);
                }
                sb.Append(sql.Substring(i));
                sql = sb.ToString();
            }
            return sql;
        }

        /// <summary>
        /// Executes the specified summary count query on
        /// the server specified by ConnectionInfo.
        /// </summary>
        /// <param name="summarizeByDataAddress"></param>
        /// <returns></returns>
        public long ExecuteForSummaryCount(string summarizeByDataAddress)
        {
            return ExecuteForSummaryCount(summarizeByDataAddress, new object[0]);
        }

        /// <summary>
        /// Executes the specified summary count query on
        /// the server specified by ConnectionInfo.
        /// </summary>
        /// <param name="summarizeByDataAddress"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public long ExecuteForSummaryCount(string summarizeByDataAddress, object[] args)
        {
            initializeForType();
            string compiledQuery = GetSummaryCountSQL(summarizeByDataAddress);

            if (_logQueries) log(compiledQuery, _parameters);
            EntityDataAccess eda = new EntityDataAccess(DataSourceName);
            DataOperation dataOperation = eda.NewDataOperation();
            ParameterInfo[] p = _parameters.ToArray<ParameterInfo>();
            var co = new CompiledOperation(compiledQuery, p);
            object r = dataOperation.ExecuteScalar(co);
            return Convert.ToInt64(r);
        }

        /// <summary>
        /// Executes the specified query on the server specified by ConnectionInfo
        /// for a summary of results that are group by the items found in the summarize by
        /// data address value, this DA must be one of the columns specified with the AddColumn
        /// method, and must also be one to create a proper GroupBy specification.
        /// </summary>
        /// <param name="summarizeByDataAddress">entity field set to be grouped by</param>
        /// <returns>A Results object encapsulating the query results.</returns>
        public Results ExecuteForSummary(string summarizeByDataAddress)
        {
            initializeForType();
            string compiledQuery = GetSummaryCountSQL(summarizeByDataAddress);

            if (_logQueries) log(compiledQuery, _parameters);
            EntityDataAccess eda = new EntityDataAccess(DataSourceName);
            DataOperation dataOperation = eda.NewDataOperation();
            ParameterInfo[] p = _parameters.ToArray<ParameterInfo>();
            var co = new CompiledOperation(compiledQuery, p);
            Results r = dataOperation.CreateResults<Results>(co);
            r.ForSummary = true;
            r.SummarySpecification = summarizeByDataAddress;
            r.Query = this;
            return r;
        }

        public Results ExecuteForGroups(string summarizeByDataAddress)
        {
            initializeForType();
            string compiledQuery = GetSummaryCountSQL(summarizeByDataAddress);

            // remove _count since we only want the grouping columns
            compiledQuery = compiledQuery.Replace("count(*) \"_count\",", "");

            if (_logQueries) log(compiledQuery, _parameters);
            EntityDataAccess eda = new EntityDataAccess(DataSourceName);
            DataOperation dataOperation = eda.NewDataOperation();
            ParameterInfo[] p = _parameters.ToArray<ParameterInfo>();
            var co = new CompiledOperation(compiledQuery, p);
            Results r = dataOperation.CreateResults<Results>(co);
            r.ForSummary = true;
            r.SummarySpecification = summarizeByDataAddress;
            r.Query = this;
            return r;
        }


        /// <summary>
        /// Executes the specified query on the server specified by ConnectionInfo and deletes it;
        /// returns a count of how many were deleted.
        /// This method deletes the items one by one - it is not a SQL delete compilation.  This means that this method
        /// will trigger OnLoad and OnDelete event handlers along with full change notifications;  Use the other form of this
        /// function (ExecuteForDelete with a true paramter), to perform faster intra-database delete operations.
        /// </summary>
        /// <returns>
        /// The number of deleted items.
        /// </returns>
        public long ExecuteForDelete(EntityDataAccess edaToUse = null)
        {
            return ExecuteForDelete(new object[0], false, edaToUse);
        }

        /// <summary>Executes for delete.</summary>
        /// <param name="sqlDelete">if set to <c>true</c> [SQL delete].</param>
        /// <param name="edaToUse">Optional EDA to use potentially on the constraint</param>
        /// <returns></returns>
        public long ExecuteForDelete(bool sqlDelete, EntityDataAccess edaToUse = null)
        {
            return ExecuteForDelete(new object[0], sqlDelete, edaToUse);
        }

        ///<summary>Deletes the matching items, either with a SQL DELETE or one item at a time</summary>
        ///<param name="args">unused arguments</param>
        ///<param name="sqlDelete">if set to <c>true</c>, a SQL DELETE is executed</param>
        ///<param name="edaToUse">Optional EDA to use for the delete</param>
        ///<returns>the number of deleted items</returns>
        public long ExecuteForDelete(object[] args, bool sqlDelete, EntityDataAccess edaToUse = null)
        {
            initializeForType();

            if (sqlDelete)
            {
                // CountSQL also appends the security rules first, so a SQL delete only reaches
                // rows the user could count.
                string compiledQuery = CountSQL;
                int i = compiledQuery.IndexOf(") \"_count\"");
                if (i == -1)
                    throw new SystemException("Incorrectly formatted COUNT->DELETE SQL syntax");

                // Keeps everything after the ") \"_count\"" marker (10 characters long) and puts
                // DELETE in front, so the count statement's FROM and WHERE become the delete's
                // target and filter. If the count SQL is laid out differently, the marker is not
                // found and the exception above is thrown.
                compiledQuery = "DELETE" + compiledQuery.Substring(i + 10);
                // Strips the "inst" alias, both as a column prefix and as a table alias, so the
                // DELETE names the table directly. Any other text containing "inst." or " inst" is
                // also rewritten by these plain string replacements.
                compiledQuery = compiledQuery.Replace("inst.", "");
                compiledQuery = compiledQuery.Replace(" inst", "");

                if (_logQueries) log(compiledQuery, _parameters);
                DataOperation dataOperation = (edaToUse ?? new EntityDataAccess(DataSourceName)).NewDataOperation();
                ParameterInfo[] p = _parameters.ToArray<ParameterInfo>();
                var co = new CompiledOperation(compiledQuery, p);
                object r = dataOperation.ExecuteScalar(co);
                return Convert.ToInt64(r);
            }
            else
            {
                long recordsAffected = 0;
                // Deletes one at a time through each item's Delete, so per-item handlers run.
                using (Results results = Execute())
                {
                    recordsAffected = 0;
                    EntityDataAccess eda = edaToUse ?? new EntityDataAccess(DataSourceName);
                    foreach (EntityItem eItem in results)
                    {
                        eItem.Delete(eda);
                        ++recordsAffected;
                    }
                }
                return recordsAffected;
            }
        }

        /// <summary>
        /// Executes for a single item - will return the first result item.
        /// </summary>
        /// <returns></returns>
        public EntityItem ExecuteForSingleResult()
        {
            using (Results results = Execute())
            {
                // Only the first row is read; the results are disposed when the method returns.
                return results.GetNextResultItem();
            }
        }

        /// <summary>
        /// Executes for a single item - will return the specified column of the first result.
        /// </summary>
        /// <returns></returns>
        public string ExecuteForSingleStringValue(string fieldName)
        {
            EntityItem item = ExecuteForSingleResult();
            if (item == null)
            {
                return "";
            }
            return item.GetStringValue(fieldName);
        }
        #endregion

        private static CompiledOperation createUnionCompiledOperation(QueryList queries, object sort, bool unionAll, ref List<ParameterInfo> masterParameters)
        {
            string compiledQuery = Compiler.GenerateUnionStatement(queries, sort, unionAll, ref masterParameters);
            if (_logQueries) log(compiledQuery, masterParameters);
            ParameterInfo[] p = masterParameters.ToArray<ParameterInfo>();
            // Adds an "_ixQuery" column to the first query after the SQL has been built. It
            // describes the union's extra column in the results and changes that query's column
            // list, so calling this again adds it again.
            Query q = queries[0];
            Column c = new Column();
            c.DataAddress = "_ixQuery";
            c.HeadingName = "_ixQuery";
            c.Justification = 3;
            c.Flags = 0;
            q.Columns.Add(c);
            return new CompiledOperation(compiledQuery, p); ;
        }

        ///<summary>
        /// returns the sql string for the data source's dialect that would be used if
        /// you called the ExecuteUnion
        ///</summary>
        public static string GetUnionSQL(DatabaseProperties props, QueryList queries, object sort, bool unionAll)
        {
            List<ParameterInfo> masterParameters = new List<ParameterInfo>();
            var co = createUnionCompiledOperation(queries, sort, unionAll, ref masterParameters);
            co.SuppressParameterization = true;
            return co.GetDebugString(props, masterParameters);
        }

        /// <summary>Executes the queries and returns the global summed results.</summary>
        /// <param name="queries">The queries to be executed.</param>
        /// <param name="sort">The sort object.</param>
        /// <param name="unionAll">Specifies whether to eliminate any duplicate rows.</param>
        /// <returns></returns>
        public static Results ExecuteUnion(QueryList queries, object sort, bool unionAll)
        {
            Query q = queries[0];
            List<ParameterInfo> masterParameters = new List<ParameterInfo>();
            CompiledOperation co = createUnionCompiledOperation(queries, sort, unionAll, ref masterParameters);
            var eda = new EntityDataAccess(q.DataSourceName);
            var dataOperation = eda.NewDataOperation();
            Results r = dataOperation.CreateResults<Results>(co);
            r.Query = q;
            return r;
        }

        /// <summary>
        /// Executes the queries, adds them up and returns count of items.
        /// </summary>
        /// <param name="queries">The queries to be executed.</param>
        /// <param name="unionAll">Specifies whether to eliminate any duplicate rows.</param>
        /// <returns></returns>
        public static long ExecuteUnionForCount(QueryList queries, bool unionAll)
        {
            List<ParameterInfo> masterParameters = new List<ParameterInfo>();
            string compiledQuery = Compiler.GenerateUnionStatement(queries, null, unionAll, ref masterParameters);
            if (_logQueries) log(compiledQuery, masterParameters);
            ParameterInfo[] p = masterParameters.ToArray<ParameterInfo>();
            Query q = queries[0];
            // Parameters are passed both in the operation and to ExecuteScalar.
            compiledQuery = String.Format("Select count(*) from ({0}) as unioncount", compiledQuery);
            CompiledOperation co = new CompiledOperation(compiledQuery, p);
            var eda = new EntityDataAccess( q.DataSourceName );
            var dataOperation = eda.NewDataOperation();
            object r = dataOperation.ExecuteScalar(co, p);
            return Convert.ToInt64(r);
        }

        public static QueryList CreateMultipleTypeQueryList(Meldanix.Core.Session session, EntityTypeList types, ConstraintList constraints, long condenseMode, bool forCount)
        {
            QueryList ql = new QueryList();
            EntityTypeList targetTypes = new EntityTypeList();
            Dictionary<string, EntityField> globalFields = new Dictionary<string, EntityField>();

            foreach (EntityType type in types)
            {
                bool shouldInclude = true;
                // A type is kept only if it has the first segment of every constraint's address.
                // With no constraints, every type is kept.
                foreach (Constraint fc in constraints)
                {
                    string baseDa = fc.DataAddress;
                    int dotIndex = baseDa.IndexOf('.');
                    if (dotIndex != -1)
                    {
                        baseDa = baseDa.Substring(0, dotIndex);
                    }
                    if (type.Fields.Find(baseDa) == null)
                    {
                        shouldInclude = false;
                        break;
                    }
                }
                if (shouldInclude)
                {
                    targetTypes.Add(type);
                    if (!forCount)
                    {
                        foreach (EntityField ef in type.Fields)
                        {
                            if (!ef.IsPrimary)
                            {
                                // When field names repeat across types, the first type's field
                                // wins the column heading.
                                if (!globalFields.ContainsKey(ef.Name))
                                {
                                    globalFields.Add(ef.Name, ef);
                                }
                            }
                        }
                    }
                }
            }

            TypeRepository tr = TypeRepository.GetRepository(session.DataSourceName);
            // This loops over only the targetTypes kept above. Types without a
            // shared field get a null static column, so every union branch keeps the same column
            // layout.
            foreach (EntityType type in targetTypes)
            {
                Query q = new Query(tr, session, type);
                // A type ID column comes first, so union rows can be traced back to their type.
                q.AddStaticColumn("" + type.ID, "_typeID", 0, 3);
                foreach (EntityField field in globalFields.Values)
                {
                    if (type.Fields.Find(field.Name) != null)
                    {
                        q.AddColumn(field.Name, field.DisplayName, 0);
                    }
                    else
                    {
                        q.AddStaticColumn("null", field.DisplayName, 0, 0);
                    }
                }
                foreach (Constraint fc in constraints)
                {
                    q.AddConstraint(fc);
                }
                ql.Add(q);
            }

            return ql;
        }

        ///<summary>Sets up the extra fields of a query for obtaining secure IDs, executes the query, and returns a list of
        ///security ids.</summary>
        ///<param name="idList">A list of the security ids filtering the current entity.</param>
        internal Dictionary<long, long> ExecuteForSecureIDs(ref string idList)
        {
            EntityField userGroupField = Type.UserGroupNumField;
            if (userGroupField != null)
            {
                // Matches rows for any of the user's groups when the type has a group column;
                // otherwise only the user's own ID.
                AddConstraint(userGroupField.Name, SessionData.GetUsersGroupList(_session), QueryOperator.In);
            }
            else
            {
                userGroupField = Type.UserNumField;
                if (userGroupField == null)
                {
                    throw new Exception(String.Format("No user/group column found on {0} for security lookup", Type.Name));
                }
                AddConstraint(userGroupField.Name, _session.User.ID.ToString());
            }

            Dictionary<long, long> diSecureIDsWithRights = new Dictionary<long, long>();
            EntityField rightsMapField = Type.RightsMapField;
            if (rightsMapField != null)
            {
                AddColumn(rightsMapField.Name);
            }

            EntityField secureID = Type.SecureIDField;
            if (secureID == null)
            {
                throw new Exception(String.Format("No secure id column found on {0} for security lookup", Type.Name));
            }
            string secureIDColumn = secureID.Name;
            AddColumn(secureIDColumn);

            StringBuilder idListBuilder = new StringBuilder("(");
            bool firstRow = true;
            using (Results results = Execute())
            foreach (EntityItem item in results)
            {
                long itemID = item.GetLongValue(secureIDColumn);
                long currentRights = 0;
                if (!diSecureIDsWithRights.TryGetValue(itemID, out currentRights))
                {
                    if (!firstRow)
                    {
                        idListBuilder.Append(",");
                    }
                    else
                    {
                        firstRow = false;
                    }
                    idListBuilder.Append(itemID.ToString());
                    currentRights = 0;
                }

                long rights = 0;
                if (rightsMapField != null)
                {
                    rights = item.GetLongValue(rightsMapField.Name);
                }
                //need to append rights with the highest number...we only need to give a user's user/group highest rights of all their user/group pairings
                diSecureIDsWithRights[itemID] = rights | currentRights;
            }
            // With no rows the list becomes "(0)", so an IN constraint built from it matches
            // nothing instead of being empty.
            if (firstRow)
            {
                // AddConstraint will fail on a blank list
                idListBuilder.Append("0");
            }

            idListBuilder.Append(')');
            idList = idListBuilder.ToString();

            // Returns null when the type has no rights column; idList is still set.
            return (rightsMapField == null) ? null : diSecureIDsWithRights;
        }

        #region Methods to get 1 or multiple items (or values), or create an item that does not yet exist.

        /// <summary>Gets the item.</summary>
        /// <param name="id"></param>
        /// <returns>EntityItem</returns>
        public EntityItem GetItem(Int64 id)
        {
            EntityField primaryKey = _type.PrimaryKey;
            AddConstraint(primaryKey.Name, id.ToString());
            EntityItem itemFound;
            using (Results results = Execute())
            {
                itemFound = results.GetNextResultItem();
            }
            return itemFound;
        }

        /// <summary>Gets the item.</summary>
        /// <param name="keyCollection">The key collection.</param>
        /// <returns>EntityItem</returns>
        private EntityItem getItem(object keyCollection)
        {
            PropertyBag bag = keyCollection as PropertyBag;
            Element elem = keyCollection as Element;
            foreach (EntityField key in this.Type.Fields)
            {
                if (key.IsKey)
                {
                    // A key that is missing from a PropertyBag or Element throws.
                    object value = (bag != null) ? bag[key.ColumnName] : elem[key.ColumnName];
                    if (value == null)
                    {
                        throw new Exception(String.Format("GetItem: value not provided for \"{0}\" key component", key.ColumnName));
                    }
                    AddConstraint(key.ColumnName, value.ToString());
                }
            }
            EntityItem itemFound;
            using (Results results = Execute())
            {
                itemFound = results.GetNextResultItem();
            }
            return itemFound;
        }

        /// <summary>Gets the item.</summary>
        /// <param name="keys">The key Element.</param>
        /// <returns>EntityItem</returns>
        public EntityItem GetItem(Element keys)
        {
            return getItem(keys);
        }

        /// <summary>Gets the item.</summary>
        /// <param name="keyBag">A PropertyBag containing the key data.  This object will be  modified during execution.</param>
        /// <returns>EntityItem</returns>
        public EntityItem GetItem(PropertyBag keyBag)
        {
            return getItem(keyBag);
        }

        /// <summary>Creates an EntityItem for a non-existent item.</summary>
        /// <returns>EntityItem</returns>
        public EntityItem CreateItem()
        {
            EntityField primaryKey = _type.PrimaryKey;
            // A key of 0 is meant to return no row. The results are used only as the new item's
            // schema context.
            AddConstraint(primaryKey.Name, "0");
            EntityItem itemCreated;
            using (Results results = Execute())
            {
                itemCreated = _type.CreateItem(Session);
                itemCreated.Results = results;
            }
            return itemCreated;
        }
        #endregion

        #region Private methods for Query Execution.

        internal void Reset()
        {
            _compiledQuery = null;
        }

        private bool _initializedForType;
        private EntityDataAccess _eda;

        /// <summary>Gets the SQL.</summary>
        /// <value>The SQL.</value>
        public string SQL
        {
            get
            {
                // The SQL is cached until Reset. Constraints added after the first read are not in
                // the cache.
                if (_compiledQuery == null)
                {
                    initializeForType();
                    appendSecurityRules();
                    bool isUnicode = _eda.IsUnicode;
                    _compiledQuery = Compiler.Compile(this, DatabaseProvider, isUnicode);
                }
                return _compiledQuery;
            }
            internal set
            {
                _compiledQuery = value;
            }
        }

        /// <summary>Gets the count SQL.</summary>
        /// <value>The count SQL.</value>
        public string CountSQL
        {
            get
            {
                // Unlike SQL, this recompiles on every read and appends the security constraint
                // each time.
                initializeForType();
                appendSecurityRules();
                bool isUnicode = _eda.IsUnicode;
                return Compiler.Compile(this, DatabaseProvider, true, isUnicode);
            }
        }

        private string GetSummaryCountSQL(string summaryDataAddress)
        {
            initializeForType();
            appendSecurityRules();
            bool isUnicode = _eda.IsUnicode;
            return Compiler.Compile(this, DatabaseProvider, true, summaryDataAddress, isUnicode);
        }

        private string _compiledQuery;
        #endregion

        /// <summary>
        /// Clones all the data containers from this query to another data container list.
        /// </summary>
        public List<Column> CloneColumnList()
        {
            List<Column> clonedColumnList = new List<Column>();
            foreach (Column column in _columns)
            {
                clonedColumnList.Add(column.Clone());
            }
            return clonedColumnList;
        }

        public static bool _stripTrailingColonFromHeadingTranslations = true;

        public static bool StripTrailingColonFromHeadingTranslations
        {
            get
            {
                return _stripTrailingColonFromHeadingTranslations;
            }
            set
            {
                _stripTrailingColonFromHeadingTranslations = value;
            }
        }

        public bool UseExtraDateOnlyConstraintHandling
        {
            get;
            set;
        }
    }
}
