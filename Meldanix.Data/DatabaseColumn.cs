using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Data.Query.Expressions;
using Meldanix.Data.Query.Functions;
using Meldanix.Data.Tables.Comparers;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
    /// <summary>
    /// Represents a column in a database.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0032:Use auto property", Justification = "fields are used in NH")]
    [Serializable]
    public abstract class DatabaseColumn : ICloneable
    {
        internal bool UseDefaultTableAlias { get; set; } = true;
        [NonSerialized]
        string _alias;
        [NonSerialized]
        string _tableAlias;


        /// <summary>
        /// This is true until a derived type stores a value. The copying code in create uses it to
        /// decide whether to carry a value across.
        /// </summary>
        internal virtual bool IsNull { get; private protected set; } = true;

        private protected DatabaseColumn()
        {
        }

        private protected DatabaseColumn(string columnName, TableDefinition tableDef, string alias)
        {
            // AllColumns has no single name or table, so it is exempt from the name and table
            // checks.
            if (!(this is AllColumns)) {
                Guard.StringIsNotNullOrEmpty(columnName, nameof(columnName));
            }
            if (!(this is AllColumns)) {
                Guard.VerifyArgumentNotNull(tableDef);
            }
            // Functions and expressions produce a computed type, so their DataType need not match
            // a stored column.
            if (!(this is SQLFunction || this is SQLExpression)) {
                // This runs before any property is assigned. An invalid column therefore throws
                // before the object holds any state.
                validateDataType(this.DataType, columnName, tableDef);
            }

            this.Name = columnName;
            this.TableDefinition = tableDef;
            this.Alias = alias;

            // This must run after Name and TableDefinition are set, because it marks legacy
            // virtual columns from the arguments.
            this.SetInternalState(columnName, alias, tableDef);
        }

        /// <summary>
        /// A column computed from another column (a function or an expression): it takes that
        /// column's name, with the table alias and table definition given. A null column gives a
        /// column with no name.
        /// </summary>
        private protected DatabaseColumn(DatabaseColumn column, string tableAlias, TableDefinition tableDef)
        {
            this.Name = column?.Name;
            this.TableDefinition = tableDef;
            this.TableAlias = tableAlias;
        }

        private static void validateDataType(DataType dataType, string columnName, TableDefinition tableDef)
        {
            Guard.StringIsNotNullOrEmpty(columnName, nameof(columnName));
            Guard.VerifyArgumentNotNull(tableDef);

            // Matching ignores case, so the column name given here does not need to match the
            // definition's casing.
            Predicate<ColumnDefinition> matchColumnName = cd => cd.ColumnName.Equals(columnName, StringComparison.OrdinalIgnoreCase);
            // Physical columns are searched before virtual ones. If a name appears in both, the
            // physical column wins.
            ColumnDefinition colDef = Array.Find(tableDef.Columns, matchColumnName) ??
                                      Array.Find(tableDef.VirtualColumns, matchColumnName);

            if (colDef == null) {
                throw new InvalidOperationException("Column '" + columnName + "' cannot be found in the definition for table '" + tableDef.TableName);
            }
            if (colDef.DataType != dataType) {
                throw new ArgumentException("The data type for column " + columnName + " has does not match " + Enum.GetName(typeof(DataType), dataType) + ".");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
        [Obsolete("DO NOT USE")]
        public void SetInternalState(string columnName, string alias, TableDefinition tableDef)
        {
            // Once the flag is set it stays set. A table with no virtual columns never sets it.
            if (IsLegacyVirtualColumn || tableDef == null ||
                !tableDef.VirtualColumns.Any())
            {
                return;
            }

            // The first case is a physical column whose alias names a virtual column.
            if (!string.IsNullOrEmpty(alias) && !string.IsNullOrEmpty(columnName) &&
                Array.Exists(tableDef.Columns, cd => cd.ColumnName.Equals(columnName, StringComparison.OrdinalIgnoreCase)) && Array.Exists(tableDef.VirtualColumns, cd => cd.ColumnName.Equals(alias, StringComparison.OrdinalIgnoreCase)))
            {
                IsLegacyVirtualColumn = true;
                return;
            }

            // The second case is a name that exists only among the virtual columns.
            if (!string.IsNullOrEmpty(columnName) &&
                !Array.Exists(tableDef.Columns, cd => cd.ColumnName.Equals(columnName, StringComparison.OrdinalIgnoreCase)) && Array.Exists(tableDef.VirtualColumns, cd => cd.ColumnName.Equals(columnName, StringComparison.OrdinalIgnoreCase)))
            {
                IsLegacyVirtualColumn = true;
                return;
            }
        }

        /// <summary>
        /// Sets the value for this column.
        /// </summary>
        /// <param name="value">The value to set to this column.</param>
        public abstract void SetValue(object value);

        /// <summary>
        /// Returns the value for this column.
        /// </summary>
        /// <returns>The value found in this column.</returns>
        public abstract object GetValue();

        /// <summary>
        /// Loads the column value from the data store.
        /// </summary>
        internal abstract void Load(IDataObjectLoader loader, int ordinal);

        internal abstract void PopulateDataColumn(DataRow row, DataColumn column);

        /// <summary>
        /// Gets the <see cref="Meldanix.Data.DataType"/> of the column.
        /// </summary>
        public abstract DataType DataType { get; internal set; }

        /// <summary>
        /// A unique identifier for use with dictionary types.
        /// </summary>
        public static IEqualityComparer<DatabaseColumn> Comparer
        {
            get {
                // The comparer is created lazily without locking. Concurrent first calls may each
                // create an instance, but any of them gives the same results.
                if (_comparer == null) {
                    _comparer = new DatabaseColumnComparer();
                }

                return _comparer;
            }
        }
        [NonSerialized]
        private static DatabaseColumnComparer _comparer;

        internal bool IsDirty { get; set; } = false;

        internal bool IsLegacyVirtualColumn { get; private set; }

        /// <summary>
        /// Gets the string name of this column as defined in the <see cref="Meldanix.Data.TableDefinition"/>
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// The column's name, as <see cref="ColumnDefinition.ColumnName"/> gives it: the same as <see cref="Name"/>.
        /// </summary>
        public string ColumnName => Name;

        /// <summary>
        /// The name of this column qualified by the name of its table: table.column.
        /// </summary>
        public string QualifiedName => TableDefinition.TableName + "." + Name;

        /// <summary>
        /// Returns the most appropriate string to be used when referencing columns by name.
        /// </summary>
        /// <returns>The alias if defined, or the name if not.</returns>
        internal string Header => Alias ?? Name;

        /// <summary>
        /// The alias for the table the column is defined in.
        /// </summary>
        /// <remarks>Automatically set to lower case</remarks>
        public virtual string TableAlias { get => _tableAlias; internal set => _tableAlias = value?.ToLowerInvariant(); }

        /// <summary>
        /// The <see cref="Meldanix.Data.TableDefinition" /> that has defined this column.
        /// </summary>
        [field: NonSerialized]
        internal TableDefinition TableDefinition { get; set; }

        /// <summary>
        /// The length of the column.
        /// </summary>
        internal long Length
        {
            get {
                // This throws if TableDefinition is null. The name is looked up in the table's own
                // definition.
                return this.TableDefinition.GetColumnDefinition(Name).ColumnLength;
            }
        }

        /// <summary>
        /// Automatically converts <see cref="DatabaseColumn" /> to <see langword="string" />.
        /// </summary>
        /// <param name="column">the <see cref="DatabaseColumn" /> to convert</param>
        /// <returns>The string representation of the database column.</returns>
        public static implicit operator string(DatabaseColumn column)
        {
            // A null column converts to null, not to an empty string.
            return column == null ? null : column.ToString();
        }

        /// <summary>
        /// The alias of the column among the tables participating in the query.
        /// </summary>
        /// <remarks>Automatically set to UPPERCASE</remarks>
        public virtual string Alias { get => _alias; internal set => _alias = value?.ToUpperInvariant(); }

        /// <summary>
        /// The table column this column reads, as a query's join and where clauses take it; a
        /// table's own column is its own.
        /// </summary>
        public DatabaseColumn UnderlyingColumn => this;

        /// <summary>
        /// Returns the <see cref="Alias"/> of the column if it is not null,
        /// otherwise it returns the <see cref="Name"/> of the column.
        /// </summary>
        /// <returns>Return the alias if not null, otherwise the name.</returns>
        public override string ToString()
        {
            return Header;
        }

        private protected bool DatbaseColumnEquals(DatabaseColumn column)
        {
            if (column != null) {
                DatabaseColumn other = column;
                if (this == other) {
                    return true;
                }

                // A missing table definition is replaced by the empty definition, so equality
                // works for columns that have no table.
                TableDefinition thisTableDef = TableDefinition ?? Data.TableDefinition.Empty;
                TableDefinition otherTableDef = other.TableDefinition ?? Data.TableDefinition.Empty;

                // Name, table name and alias are compared with ordinal, case-sensitive matching,
                // even though lookups elsewhere ignore case.
                return string.Equals(Name, other.Name, StringComparison.Ordinal)
                       && string.Equals(thisTableDef.TableName, otherTableDef.TableName, StringComparison.Ordinal)
                       && string.Equals(Alias, other.Alias, StringComparison.Ordinal) && DataType == other.DataType;
            }

            return false;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        /// <returns>
        /// <see langword="true" /> if the current object is equal to the <paramref name="obj" /> parameter; otherwise,
        /// <see langword="false" />.
        /// </returns>
        public abstract override bool Equals(object obj);

        public bool Equals(string columnName, TableDefinition tableDef, bool checkReference = false)
        {
            if (!string.IsNullOrEmpty(columnName) && tableDef != null) {
                if (string.Equals(columnName, Name, StringComparison.OrdinalIgnoreCase)) {
                    // The name is matched ignoring case. The table is matched either by reference
                    // or by the definition's own Equals, depending on checkReference.
                    return checkReference ? ReferenceEquals(TableDefinition, tableDef) : tableDef.Equals(TableDefinition);
                }
            }

            return false;
        }

        private protected HashCodeHelper DatabaseColumnGetHashCodeHelper()
        {
            HashCodeHelper hchelper = new HashCodeHelper();
            hchelper.Add(Name);
            // Both hash helpers dereference TableDefinition, so hashing a column that has no table
            // throws, while equality does not.
            hchelper.Add(TableDefinition.TableName);
            hchelper.Add(Alias);
            hchelper.Add(DataType);
            return hchelper;
        }

        private protected int DatabaseColumnGetHashCode()
        {
            return HashCodeHelper.Combine(this.Name, this.TableDefinition.TableName, this.Alias, this.DataType);
        }

        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        public abstract override int GetHashCode();

        /// <summary>
        /// Gets a string representation of the constructed table-instance column for a build where query as:
        ///     <tablename>.<columnname>
        /// </summary>
        /// <param name="columnName">The desired column name (as defined in the <see cref="Meldanix.Data.TableDefinition" />). <see langword="null" /> not allowed.</param>
        /// <param name="tableDef">The desired <see cref="Meldanix.Data.TableDefinition" />. <see langword="null" /> not allowed.</param>
        /// <returns><see cref="DatabaseColumn" /> instance with the <see cref="TableDefinition" /> and <see cref="Alias" /> combination provided.</returns>
        public static DatabaseColumn Create(string columnName, TableDefinition tableDef)
        {
            Guard.StringIsNotNullOrEmpty(columnName, nameof(columnName));
            Guard.VerifyArgumentNotNull(tableDef);

            return create<DatabaseColumn>(columnName, tableDef, null, null, true);
        }

        /// <summary>
        /// Creates a copy of a previously defined <see cref="DatabaseColumn" /> in a different table context. This method
        /// is normally used when identifying columns in a derived table where the columns are aliased.
        /// </summary>
        /// <param name="tableAlias">
        /// The alias for the table when constructing the query. <see langword="null" /> and empty strings are supported for
        /// a table alias.
        /// </param>
        /// <param name="column">The <see cref="DatabaseColumn" /> to be copied <see langword="null" /> not allowed.</param>
        /// <returns>
        /// <see cref="DatabaseColumn" /> instance with the <see cref="DatabaseColumn.TableDefinition" />,
        /// <see cref="DatabaseColumn.Alias" />, and <see cref="TableAlias" /> of the specified instance.
        /// </returns>
        public static DatabaseColumn Create(string tableAlias, DatabaseColumn column)
        {
            return create<DatabaseColumn>(column, null, tableAlias);
        }

        internal virtual DatabaseColumn CopyAsReferenceToInlineViewColumn(TableDefinition inLineViewDefinition, string columnAlias)
        {
            DatabaseColumn newColumn = null;
            // If the alias names a column of the inline view, the new column points at that column
            // directly. Otherwise it keeps its own name and carries the alias.
            if (columnAlias != null && inLineViewDefinition.Columns.Any(z => string.Equals(z.ColumnName, columnAlias, StringComparison.OrdinalIgnoreCase))) {
                newColumn = DatabaseColumn.Create(columnAlias.ToLowerInvariant(), inLineViewDefinition);
            } else {
                newColumn = DatabaseColumn.Create(this.Name, inLineViewDefinition);
                // The field is assigned directly and skips the Alias setter, so this alias is not
                // upper-cased.
                newColumn._alias = columnAlias;
            }
            // When the source has no table alias, the inline view's table name is used so the
            // reference stays qualified.
            if (this._tableAlias != null) {
                newColumn.TableAlias = this._tableAlias;
            } else {
                newColumn.TableAlias = inLineViewDefinition.TableName;
            }
            return newColumn;
        }

        public static T Create<T>(string columnName, TableDefinition tableDef) where T : DatabaseColumn
        {
            Guard.StringIsNotNullOrEmpty(columnName, nameof(columnName));
            Guard.VerifyArgumentNotNull(tableDef);

            return create<T>(columnName, tableDef, null, null, true);
        }

        /// <summary>
        /// Creates a copy of a previously defined <see cref="DatabaseColumn" /> in a different table context with a
        /// different alias. This method
        /// is normally used when identifying columns in a derived table where the columns are aliased.
        /// </summary>
        /// <param name="column">The <see cref="DatabaseColumn" /> to be copied <see langword="null" /> not allowed.</param>
        /// <param name="columnAlias">
        /// The local name of the column for use in the rest of the query. <see langword="Null" /> and empty
        /// strings are supported for a column alias.
        /// </param>
        /// <returns>
        /// <see cref="DatabaseColumn" /> instance with the <see cref="DatabaseColumn.TableDefinition" />,
        /// <see cref="DatabaseColumn.TableAlias" />, and alias provided.
        /// </returns>
        public static DatabaseColumn Create(DatabaseColumn column, string columnAlias)
        {
            // This overload requires a non-empty alias. The tableAlias overloads accept null.
            Guard.VerifyArgumentNotNull(column, nameof(column));
            Guard.StringIsNotNullOrEmpty(columnAlias, nameof(columnAlias));

            return create<DatabaseColumn>(column, columnAlias, column.TableAlias);
        }

        /// <summary>
        /// Creates a copy of a previously defined <see cref="DatabaseColumn" /> in a different table context. This method
        /// is normally used when identifying columns in a derived table where the columns are aliased.
        /// </summary>
        /// <param name="column">The <see cref="DatabaseColumn" /> to be copied <see langword="null" /> not allowed.</param>
        /// <param name="tableAlias">
        /// The alias for the table when constructing the query. <see langword="null" /> and empty strings are supported for
        /// a table alias.
        /// </param>
        /// <param name="columnAlias">
        /// The local name of the column for use in the rest of the query. <see langword="Null" /> and empty
        /// strings are supported for a column alias.
        /// </param>
        /// <returns>
        /// <see cref="DatabaseColumn" /> instance with the <see cref="DatabaseColumn.TableDefinition" />,
        /// <see cref="TableAlias" />, and <see cref="DatabaseColumn.Alias" /> provided (<paramref name="columnAlias" />).
        /// </returns>
        public static DatabaseColumn Create(string tableAlias, DatabaseColumn column, string columnAlias)
        {
            Guard.StringIsNotNullOrEmpty(columnAlias, nameof(columnAlias));

            return create<DatabaseColumn>(column, columnAlias, tableAlias);
        }

        /// <summary>
        /// Signifies that each of the tables columns should be included in the query as if listed individually.
        /// </summary>
        /// <param name="columns">The specified inclusive list of columns to be projected for the query.</param>
        /// <exception cref="ArgumentException">If any of the supplied columns reference a different table, is an aliased column, or is a duplicate.</exception>
        public static AllColumns Create(IEnumerable<DatabaseColumn> columns)
        {
            Guard.VerifyArgumentNotNull(columns, nameof(columns));
            return createAllColumns(columns, null);
        }

        /// <summary>
        /// Creates the <see cref="AllColumns"/> of a table from every one of its columns.
        /// </summary>
        /// <param name="columns">Every column of the table.</param>
        public static AllColumns Create(params DatabaseColumn[] columns)
        {
            return Create((IEnumerable<DatabaseColumn>)columns);
        }

        /// <summary>
        /// The given columns as a sequence, for <see cref="Create(IEnumerable{DatabaseColumn})"/>.
        /// </summary>
        public static IEnumerable<DatabaseColumn> ConvertToEnumerable(params DatabaseColumn[] columns)
        {
            return columns;
        }

        /// <summary>
        /// Creates a new<see cref="DatabaseColumn" /> that represents the specified<see cref="ICaseStatement" /> or
        /// <see cref="DatabaseColumn" />.
        /// </summary>
        /// <param name="caseStatement">
        /// A <see cref="SimpleCaseAPI" />, <see cref="SearchedCaseAPI" />, or <see cref="DatabaseColumn" />
        /// instance to represent.
        /// </param>
        /// <exception cref="ArgumentException">Thrown if <paramref name="column" /> is a <see cref="SQLFunction" />.</exception>
        public static DatabaseColumn Create(DatabaseColumn column, ICaseStatement caseStatement)
        {
            Guard.VerifyArgumentNotNull(caseStatement);
            Guard.VerifyArgumentNotNull(column);

            if (column is SQLFunction) {
                throw new ArgumentException("CASE statement cannot be assigned to a DatabaseColumn with a SQLFunction");
            }

            DatabaseColumn retval = null;
            // An unqualified, unaliased column is rebuilt from its definition. A qualified or
            // aliased one is used as given for the CASE assignment.
            if ((column.TableAlias == null) && (column.Alias == null)) {
                retval = DatabaseColumn.Create((string) column, column.TableDefinition);
            } else {
                retval = column;
            }

            CaseStatement result;

            // The wrapper APIs are unwrapped before copying, and the returned value is always a
            // copy with the column assigned.
            if (caseStatement is SearchedCaseAPI searchedCase) {
                result = searchedCase.CaseStatement.CopyWithAssignment(retval);
            } else if (caseStatement is SimpleCaseAPI simpleCase) {
                result = simpleCase.CaseStatement.CopyWithAssignment(retval);
            } else if (caseStatement is CaseStatement case_statement) {
                result = case_statement.CopyWithAssignment(retval);
            } else {
                throw new ArgumentException("CASE statement type is not supported.");
            }

            return result;
        }

        /// <summary>
        /// Creates copies of <paramref name="columns" /> that use <paramref name="tableAlias" />.
        /// </summary>
        public static DatabaseColumn[] Create(string tableAlias, params DatabaseColumn[] columns)
        {
            Guard.VerifyArgumentNotNull(columns);
            // An empty array returns null, not an empty array.
            if (!columns.Any()) {
                return null;
            }

            List<DatabaseColumn> databaseColumns = new List<DatabaseColumn>();
            // The first column's table is the reference. After every copy is made, all copies must
            // share that table name.
            String tableName = columns[0].TableDefinition.TableName;
            foreach (var column in columns) {
                DatabaseColumn cpy = DatabaseColumn.create<DatabaseColumn>(column, column.Alias, tableAlias);
                databaseColumns.Add(cpy);
            }

            if (!databaseColumns.All(t => String.Equals(t.TableDefinition.TableName, tableName)))
                throw new ArgumentException("All columns sharing an alias must reference the same table");

            return databaseColumns.ToArray();
        }

        /// <summary>
        /// Creates copies of <paramref name="columns" /> that use <paramref name="tableAlias" />.
        /// </summary>
        internal static IEnumerable<DatabaseColumn> Create(string tableAlias, TableDefinition tableDef, params DatabaseColumn[] columns)
        {
            Guard.VerifyArgumentNotNull(tableDef);
            Guard.VerifyArgumentNotNull(columns);

            // The null check never triggers, because the Guard above runs first. Empty input
            // returns null.
            if ((columns == null) || !columns.Any()) {
                return null;
            }

            List<DatabaseColumn> databaseColumns = new List<DatabaseColumn>();
            foreach (var column in columns) {
                DatabaseColumn cpy = DatabaseColumn.create<DatabaseColumn>(column, column.Alias, tableAlias);
                databaseColumns.Add(cpy);
            }

            return databaseColumns;
        }

        private static T create<T>(T column, string columnAlias, string tableAlias) where T : DatabaseColumn
        {
            Guard.VerifyArgumentNotNull(column);

            // This limits alias length to 30 characters. A null alias passes the check.
            if (columnAlias?.Length > 30) {
                throw new InvalidOperationException("Column alias name length may not exceed 30 characters.");
            }

            // Each special column kind is rebuilt by its own factory, so its type is kept. Only a
            // plain column goes through the type switch below.
            if (column is SQLFunction sqlFunc) {
                DatabaseColumn newColumn = SQLFunction.Create(column, sqlFunc.SQLFunctionType, sqlFunc.IsDistinct);
                newColumn.TableAlias = tableAlias;
                newColumn.Alias = columnAlias ?? newColumn.Alias;
                // The default table alias is kept only when no table alias is given and the source
                // already used it. The non-short-circuit & evaluates both sides, which has no side
                // effects here.
                newColumn.UseDefaultTableAlias = string.IsNullOrEmpty(tableAlias) & column.UseDefaultTableAlias;
                return newColumn as T;
            }

            if (column is ICaseStatement caseStatement) {
                DatabaseColumn newColumn = Create(column, caseStatement);
                newColumn.TableAlias = tableAlias;
                newColumn.Alias = columnAlias ?? newColumn.Alias;
                newColumn.UseDefaultTableAlias = string.IsNullOrEmpty(tableAlias) & column.UseDefaultTableAlias;
                return newColumn as T;
            }

            if (column is CastFunction castFunction) {
                DatabaseColumn newColumn = CastFunction.Create(castFunction.OriginalColumn,
                    castFunction.ConversionDataType,
                    castFunction.ConvertedColumnDefinition.Precision,
                    castFunction.ConvertedColumnDefinition.Scale,
                    castFunction.ConvertedColumnDefinition.ColumnLength
                );
                newColumn.TableAlias = tableAlias;
                newColumn.Alias = columnAlias ?? newColumn.Alias;
                newColumn.UseDefaultTableAlias = (string.IsNullOrEmpty(tableAlias) & column.UseDefaultTableAlias);
                return newColumn as T;
            }

            // AllColumns is re-created as a whole, so every member gets the new table alias.
            if (column is AllColumns ac) {
                return createAllColumns(ac, tableAlias) as T;
            }

            // A null columnAlias keeps the source alias, so copying a column never drops its alias
            // silently.
            T ret = create<T>(column.Name, column.TableDefinition, columnAlias ?? column.Alias, tableAlias, (string.IsNullOrEmpty(tableAlias) & column.UseDefaultTableAlias));
            // The value is copied only when the source holds one, so the copy also starts as null.
            if (!column.IsNull) {
                ret.SetValue(column.GetValue());
            }
            return ret;
        }

        private static T create<T>(string columnName, TableDefinition tableDef, string alias, string tableAlias, bool useDefaultTableAlias)
                                                                                                                                   where T : DatabaseColumn
        {
            // This uses the same lookup order as validation: physical columns first, then virtual
            // ones.
            var colDef = Array.Find(tableDef.Columns, cd => cd.ColumnName.Equals(columnName, StringComparison.OrdinalIgnoreCase));
            if (colDef == null) {
                colDef = Array.Find(tableDef.VirtualColumns, cd => cd.ColumnName.Equals(columnName, StringComparison.OrdinalIgnoreCase));
                if (colDef == null) {
                    throw new InvalidOperationException("Column '" + columnName + "' does not exist in the TableDefinition for " + tableDef.TableName + ".");
                }
            }

            T retval;

            // The concrete class follows the definition's DataType. If T does not match that
            // class, the cast gives null and the next line throws.
            switch (colDef.DataType) {
            case DataType.Integer:
                retval = IntegerColumn.Create(columnName, tableDef, alias) as T;
                break;
            case DataType.String:
                retval = VarcharColumn.Create(columnName, tableDef, alias) as T;
                break;
            case DataType.StringFixedLength:
                retval = CharColumn.Create(columnName, tableDef, alias) as T;
                break;
            case DataType.DateTimeOffset:
                retval = DateTimeOffsetColumn.Create(columnName, tableDef, alias) as T;
                break;
            case DataType.DateTime:
                retval = DateTimeColumn.Create(columnName, tableDef, alias) as T;
                break;
            case DataType.Currency:
                retval = CurrencyColumn.Create(columnName, tableDef, alias) as T;
                break;
            case DataType.FloatingPoint:
                retval = FloatColumn.Create(columnName, tableDef, alias) as T;
                break;
            case DataType.Numeric:
                retval = NumericColumn.Create(columnName, tableDef, alias) as T;
                break;
            case DataType.Decimal:
                retval = DecimalColumn.Create(columnName, tableDef, alias) as T;
                break;
            case DataType.Date:
                retval = DateColumn.Create(columnName, tableDef, alias) as T;
                break;
            default:
                throw new NotSupportedException("The data type for column " + columnName + " is not supported.");
            }
            retval.TableAlias = tableAlias;
            retval.UseDefaultTableAlias = useDefaultTableAlias;

            return retval;
        }

        private static AllColumns createAllColumns(IEnumerable<DatabaseColumn> columns, String tableAlias)
        {
            List<DatabaseColumn> cols = new List<DatabaseColumn>();
            var first = columns.First();
            // This set starts with every column name of the table. Each input column must remove
            // exactly one name from it.
            var valid = new HashSet<string>(first.TableDefinition.Columns.Select(x => x.ColumnName), StringComparer.OrdinalIgnoreCase);
            foreach (var column in columns) {
                // Every column must come from the same table definition as the first one.
                if (!column.TableDefinition.Equals(first.TableDefinition)) {
                    throw new ArgumentException("Cannot add column '" + column.Name + "' because it does not exist in table '" + first.TableDefinition.TableName + "'");
                }
                // Remove returns false for a duplicate or for a name outside the table. Matching
                // here ignores case.
                if (!valid.Remove(column.Name)) {
                    throw new ArgumentException("Column '" + column.Name + "' already included for AllColumns instance in '" + first.TableDefinition.TableName + "'");
                }
                cols.Add(Create(tableAlias, column));
            }
            // Any names left over mean the input is incomplete, so AllColumns must cover the whole
            // table. Empty input throws from First above.
            if (valid.Any()) {
                throw new ArgumentException("AllColumns must contain every column for table '" + first.TableDefinition.TableName + "'.  Missing " + string.Join(", ", valid));
            }
            return new AllColumns(cols, tableAlias);
        }

        private protected static readonly DateTime ONBASE_DEFAULT_DATETIME = new DateTime(1964, 1, 1, 0, 0, 0, 0);
        private protected static readonly DateTimeOffset ONBASE_DEFAULT_DATETIMEOFFSET = new DateTimeOffset(1964, 1, 1, 0, 0, 0, 0, new TimeSpan(0, 0, 0));
        private protected static readonly string ONBASE_DEFAULT_STRING = string.Empty;

        /// <summary>
        /// Creates a copy of itself with its values
        /// </summary>
        /// <returns>A copied column.</returns>
        public virtual object Clone()
        {
            // The copy is shallow, so it shares the TableDefinition and any reference-type value.
            return MemberwiseClone();
        }
    }
}
