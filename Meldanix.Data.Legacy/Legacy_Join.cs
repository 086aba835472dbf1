/*
 * Builds the WHERE and ORDER BY text of legacy join queries into a shared QueryGenerationContext.
 * JoinTable holds a table name, an optional lowercased alias and a case-insensitive map of
 * JoinColumn objects, and JoinTableCache keeps one shared instance per data object type.
 * JoinWhereClause collects leaf conditions, bracket markers and nested clauses in a
 * JoinWhereItemList, which renders them in order and decides where connectors go. Each leaf writes
 * its column, operator and either an inline literal or a placeholder whose value is recorded
 * through AddWhereValue in the same pass. The case-sensitive subclasses override two factory
 * methods to get items that wrap Oracle strings in NLS_UPPER.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using Meldanix.Data;
using Meldanix.Types;
using System.Data.Common;

namespace Meldanix.Data.Legacy
{
    /// <summary>This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data<summary>
    [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
    public class JoinOrderClause
    {
        /// <summary>
        /// Sort items in the order they were added, which is the order they appear in the ORDER BY
        /// list; the initial capacity of 3 is only a sizing hint.
        /// </summary>
        private List<JoinOrderItem> _list;

        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public JoinOrderClause()
        {
            _list = new List<JoinOrderItem>(3);
        }

        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public bool IsEmpty => _list.Count == 0;

        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinColumn column, OrderType type)
        {
            Guard.VerifyArgumentNotNull(column, null, null);
            var item = default(JoinOrderItem);
            item.Column = column;
            item.Order = type;
            // The function-column flag is copied when the item is added, so AppendClause chooses
            // quoted-alias or table-qualified output from the column's state at this moment.
            item.IsFunctionColumn = column.IsFunctionColumn;
            _list.Add(item);
        }

        /// <summary>
        /// Shorthand that always sorts ascending.
        /// </summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinColumn column) => Add(column, OrderType.Ascending);

        /// <summary>
        /// Writes nothing when no items exist, so callers can call it unconditionally. For an
        /// ordinary column a, then a function column aliased total sorted descending, the output is
        /// " ORDER BY t.a ASC , \"total\" DESC ", with t being whatever the context's alias map
        /// returns for the column's table.
        /// </summary>
        internal void AppendClause(QueryGenerationContext co)
        {
            if(_list.Count <= 0)
                return;
            co.Builder.Append(" ORDER BY ");
            for(var index = 0; index < _list.Count; ++index)
            {
                // The comma separator goes before every item except the first, so no separator
                // trails the last item.
                if(index > 0)
                    co.Builder.Append(", ");
                var joinOrderItem = _list[index];
                // Function columns are referenced by their double-quoted alias rather than by
                // table and column name; any OrderType other than Ascending is written as DESC.
                if(joinOrderItem.IsFunctionColumn)
                    co.Builder.Append("\"").Append(joinOrderItem.Column.Alias).Append("\"").Append(" ").Append(joinOrderItem.Order == OrderType.Ascending ? "ASC" : "DESC").Append(" ");
                else
                    co.Builder.Append(co.AliasMap.GetAlias(joinOrderItem.Column.Table)).Append(".").Append(joinOrderItem.Column.ColumnName).Append(" ").Append(joinOrderItem.Order == OrderType.Ascending ? "ASC" : "DESC").Append(" ");
            }
        }

        /// <summary>
        /// Exposes the live list, so changes made through it show up in later AppendClause output.
        /// </summary>
        internal List<JoinOrderItem> Items => _list;
    }

    [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
    public class JoinTable:ICloneable
    {
        /// <summary>
        /// Bare table name, without the schema prefix that TableName adds; it is also the source of
        /// the hash code and of the missing-column error text.
        /// </summary>
        private string _tableName;
        /// <summary>
        /// Lowercased custom alias, or null when none or only whitespace was given; read by
        /// ExistsWhereItem through CustomAlias.
        /// </summary>
        private string _alias;
        /// <summary>
        /// Set only by the type-based constructor; tables built from a plain name or a
        /// TableDefinition leave it null.
        /// </summary>
        private Type _dataObjectType;
        /// <summary>
        /// Column lookup keyed by column name with ordinal, case-insensitive comparison, so "Name"
        /// and "NAME" are the same key and adding both throws from Dictionary.Add.
        /// </summary>
        private Dictionary<string, JoinColumn> _map;

        /// <summary>
        /// Creates a table with no columns; columns are then added through the AddColumn overloads.
        /// </summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public JoinTable(string tableName) => Initialize(tableName);

        /// <summary>
        /// The chained constructor runs first and builds every column from the type's table
        /// definition; only after it returns is the data object type recorded.
        /// </summary>
        internal JoinTable(Type dataObjectType, string alias):this(LegacyTableDefinitionManager.GetTableDefinition(dataObjectType), alias) => _dataObjectType = dataObjectType;

        /// <summary>
        /// Columns are added in the definition's order through the ColumnDefinition overload, which
        /// does not apply the length check that the name-and-type overload applies.
        /// </summary>
        internal JoinTable(TableDefinition tableDef, string alias)
        {
            Initialize(tableDef.TableName);
            foreach (var colDef in tableDef.Columns)
            {
                AddColumn(colDef);
            }

            SetTableAlias(alias);
        }

        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public JoinTable(Type dataObjectType): this(dataObjectType, null) { }


        internal Type DataObjectType => _dataObjectType;

        /// <summary>
        /// Derived only from the bare table name, so two JoinTable instances over the same table,
        /// with different aliases or columns, get equal hash codes.
        /// </summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public override int GetHashCode() => _tableName.GetHashCode();

        /// <summary>
        /// A null, empty or whitespace alias clears the field; any other alias is stored in
        /// invariant lower case, so "Cust" becomes "cust".
        /// </summary>
        private void SetTableAlias(string alias)
        {
            if (!string.IsNullOrWhiteSpace(alias))
                _alias = alias.ToLowerInvariant();
            else
                _alias = null;
        }

        /// <summary>
        /// Shared by all constructors; it must run before any column is added, because it creates
        /// the case-insensitive map that AddColumn writes into.
        /// </summary>
        private void Initialize(string tableName)
        {
            _tableName = tableName;
            _map = new Dictionary<string, JoinColumn>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Case-insensitive lookup; an unknown name throws IndexOutOfRangeException whose message
        /// uses the bare table name.
        /// </summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public JoinColumn this[string columnName]
        {
            get
            {
                JoinColumn c;
                if (!_map.TryGetValue(columnName, out c))
                {
                    throw new IndexOutOfRangeException(string.Format(CultureInfo.InvariantCulture, "Column {0} does not exist in the join table {1}.", columnName, _tableName));
                }

                return c;
            }
        }

        /// <summary>
        /// Returns a new array on every call, so changing the array does not change the table; its
        /// order is the dictionary's enumeration order.
        /// </summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public JoinColumn[] Columns
        {
            get
            {
                var arr = new JoinColumn[_map.Count];
                _map.Values.CopyTo(arr, 0);
                return arr;
            }
        }

        /// <summary>
        /// The returned name is qualified with the "dranerel." schema, while the column lookup error
        /// message uses the bare name.
        /// </summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public string TableName => "dranerel." + _tableName;

        /// <summary>
        /// Raw alias exactly as SetTableAlias stored it, null when none was given; it is not run
        /// through the context's alias map.
        /// </summary>
        internal string CustomAlias => _alias;

        /// <summary>
        /// Passes a length of 0, so for String or Memo columns this overload always throws from the
        /// length check in the three-argument overload.
        /// </summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void AddColumn(string columnName, DataType columnType) => AddColumn(columnName, columnType, 0L);
        
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void AddColumn(string columnName, DataType columnType, long columnLength)
        {
            // Only String and Memo columns require a positive length; every other data type
            // accepts any length, including 0 or negative values.
            if (columnType == DataType.Memo || columnType == DataType.String)
            {
                if (columnLength < 1)
                {
                    throw new ArgumentException("ColumnLength must be greater than 0");
                }
            }

            // The new column is bound to this table, which is how later rendering reaches the
            // table's alias through Column.Table.
            var joinColumn = new JoinColumn(this, columnName, columnType, columnLength);
            // Keyed by the column's own ColumnName, so a name that differs only in case from an
            // existing column throws ArgumentException from Dictionary.Add.
            _map.Add(joinColumn.ColumnName, joinColumn);
        }

        /// <summary>
        /// No length check happens here; the column takes its settings from the definition.
        /// </summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void AddColumn(ColumnDefinition colDef)
        {
            var joinColumn = new JoinColumn(this, colDef);
            _map.Add(joinColumn.ColumnName, joinColumn);
        }

        /// <summary>
        /// Uses the same case-insensitive comparison as the indexer, so it is the non-throwing way
        /// to test a name before using the indexer.
        /// </summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public bool Contains(string columnName) => _map.ContainsKey(columnName);

        /// <summary>
        /// MemberwiseClone copies the table name, alias and data object type, then a new map
        /// replaces the shared one so the two tables do not share columns.
        /// </summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public object Clone()
        {
            var copy = this.MemberwiseClone() as JoinTable;
            copy._map = new Dictionary<string, JoinColumn>(_map.Count + 2, StringComparer.OrdinalIgnoreCase);
            foreach (JoinColumn joinColumn in _map.Values)
            {
                // Columns are rebuilt from name, data type and length and are bound to the copy
                // rather than the source; a String or Memo column with a length below 1 makes the
                // clone throw ArgumentException.
                copy.AddColumn(joinColumn.ColumnName, joinColumn.DataType, joinColumn.ColumnLength);
            }

            return copy;
        }
    }

    /// <summary>
    /// Keeps one JoinTable per data object type for the life of the process; every caller asking
    /// for the same type gets the same instance, with no custom alias.
    /// </summary>
    internal static class JoinTableCache
    {
        /// <summary>
        /// A single lock object guards both the lookup and the insert, so two threads asking for
        /// the same new type cannot both add it.
        /// </summary>
        private static readonly object _lock = new object();
        private static Dictionary<Type,JoinTable> _map = new Dictionary<Type, JoinTable>();

        internal static JoinTable GetJoinTable(Type type)
        {
            JoinTable joinTable = null;
            // Building the JoinTable happens inside the lock, so a slow table definition lookup
            // blocks all other callers of the cache until it finishes.
            lock (_lock)
            {
                if (!_map.TryGetValue(type, out joinTable))
                {
                    joinTable = new JoinTable(type);
                    _map.Add(type, joinTable);
                }
            }
            return joinTable;
        }
    }

    /// <summary>
    /// Renders a condition using the table's raw custom alias rather than the context's alias map,
    /// which suits a subquery that names its own table.
    /// </summary>
    internal class ExistsWhereItem : JoinWhereItem
    {
        /// <summary>
        /// Comes from CustomAlias, so it is null when the table was built without an alias, and
        /// then nothing is written where the alias would go.
        /// </summary>
        private string Alias => Column.Table.CustomAlias;

        /// <summary>
        /// When set and no constant value is given, the condition compares against this other
        /// table's column instead of a placeholder.
        /// </summary>
        internal JoinColumn RightJoinColumn { get; set; }

        public override void AppendToWhereClause(QueryGenerationContext co, bool appendConnector)
        {
            if (appendConnector)
            {
                // With no connector the connector string is written with no leading space;
                // otherwise a leading space is added but, unlike the base class, no trailing one.
                if (Connector == Connector.None)
                    co.Builder.Append(DBUtils.GetConnectorString(Connector));
                else
                    co.Builder.Append(" ").Append(DBUtils.GetConnectorString(Connector));
            }
            switch (Op)
            {
                // Exists and NotExists open a subquery over the column's table and end right after
                // the WHERE keyword; this method appends nothing more for them.
                case Operator.Exists:
                    co.Builder.AppendFormat(" EXISTS (SELECT NULL FROM {0} {1} WHERE", Column.Table.TableName, Alias);
                    break;
                case Operator.NotExists:
                    co.Builder.AppendFormat(" NOT EXISTS (SELECT NULL FROM {0} {1} WHERE", Column.Table.TableName, Alias);
                    break;
                default:
                    {
                        // Every other operator compares the aliased column using the operator
                        // string from DBUtils.
                        co.Builder.Append(" ").Append(Alias).Append(".").Append(Column.ColumnName).Append(" ");
                        co.Builder.Append(DBUtils.GetOperatorString(Op));

                        if (ColumnValue != null)
                        {
                            // StartsWith and EndsWith values go inline as a LIKE pattern wrapped
                            // in single quotes; every other non-null value goes inline as a SQL
                            // literal, and no parameter is recorded in either case.
                            if (Op == Operator.StartsWith || Op == Operator.EndsWith)
                            {
                                co.Builder.Append(" ");
                                co.Builder.Append(DBUtils.GetLikeClause(co.Database.Properties, ColumnValue,
                                                                        DBUtils.LikeClauseOptions.WrapWithSingleQuotes));
                            }
                            else
                            {
                                co.Builder.Append(" ").Append(DBUtils.GetSQLValue(co.Database.Properties, ColumnValue));
                            }
                        }

                        else
                        {
                            // With no value, a set right column makes a column-to-column
                            // comparison, with that side's alias taken from the context's alias
                            // map.
                            if (RightJoinColumn != null)
                            {
                                co.Builder.Append(" ").Append(co.AliasMap.GetAlias(RightJoinColumn.Table)).Append(".").Append(RightJoinColumn.ColumnName);
                            }
                            else
                            {
                                // Otherwise a placeholder is written: "@multiVal", with no leading
                                // space, for multi-value IN, or " ?" for anything else, and the
                                // value is then recorded with the operator and the column's type
                                // and length.
                                if (IsMultiValueIn)
                                {
                                    co.Builder.Append("@multiVal");
                                }
                                else
                                {
                                    co.Builder.Append(" ?");
                                }
                                co.AddWhereValue(Op, Column.DataType, Column.ColumnLength, ColumnValue);
                            }
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Carries every setting for one leaf condition into JoinWhereClause.Add; flags not set here
    /// keep their default of false.
    /// </summary>
    internal sealed class JoinWhereItemProperties
    {
        internal JoinColumn Column { get; set; }

        internal object ColumnValue { get; set; }

        internal Connector Connector { get; set; }

        internal bool IsMultiValueInClause { get; set; }
        internal bool IsSubQuery { get; set; }

        internal bool UseDocumentQueryHint { get; set; }

        internal Operator Operator { get; set; }

        internal bool IsConstantValue { get; set; }

        internal bool UseOracleNLSUpper { get; set; }
    }

    /// <summary>
    /// One WHERE-clause entry: either a bracket marker, when ConstraintScope is Open or Close, or a
    /// column condition built from Column, Op and ColumnValue.
    /// </summary>
    internal class JoinWhereItem
    {
        private object _val;

        internal bool IsMultiValueIn;
        /// <summary>
        /// Makes the column render as "column + 0" with no NLS_UPPER or bit-flag handling on the
        /// left side.
        /// </summary>
        internal bool UseDocumentQueryHint;
        /// <summary>
        /// Writes the value inline as a SQL literal rather than a placeholder; HasFlags and
        /// NotHasFlags require it and throw ArgumentException without it.
        /// </summary>
        internal bool IsConstant;
        internal bool IsSubQuery;
        /// <summary>
        /// Open and Close items write only a bracket, plus any connector before it; None means a
        /// regular condition.
        /// </summary>
        internal ConstraintScope ConstraintScope;

        /// <summary>
        /// Has an effect only on Oracle for String columns, where both the column and the value are
        /// wrapped in NLS_UPPER.
        /// </summary>
        internal bool UseOracleNLSUpper;
        public object ColumnValue { get => _val; set => _val = value; }

        public JoinColumn Column { get; set; }

        public Connector Connector { get; set; }

        /// <summary>
        /// Turns the condition into IS NULL or IS NOT NULL; only Equals and NotEquals are accepted
        /// when rendering.
        /// </summary>
        public bool IsNull { get; set; }

        public Operator Op { get; set; }

        /// <summary>
        /// Writes the connector, then the left side (column, trimmed column or bit-flag
        /// expression), then the operator and the value or placeholder, in that order. A
        /// placeholder's value is recorded through AddWhereValue right after the placeholder is
        /// written, so values are recorded in the same order as their placeholders appear.
        /// </summary>
        public virtual void AppendToWhereClause(QueryGenerationContext co, bool appendConnector)
        {
            if (appendConnector)
            {
                // Connector.None is written without surrounding spaces; any other connector gets
                // one space on each side.
                if (Connector == Connector.None)
                    co.Builder.Append(DBUtils.GetConnectorString(Connector));
                else
                    co.Builder.Append(" ").Append(DBUtils.GetConnectorString(Connector)).Append(" ");
            }

            // Bracket items stop right after their bracket, so any column, operator or value they
            // carry is ignored.
            if (ConstraintScope != ConstraintScope.None)
            {
                if (ConstraintScope == ConstraintScope.Open)
                {
                    co.Builder.Append("(");
                    return;
                }
                if (ConstraintScope == ConstraintScope.Close)
                {
                    co.Builder.Append(")");
                    return;
                }
            }

            // Set when the left side has already been written by the switch, or, for Contains,
            // when no column reference is written at all, so the default column output below is
            // skipped.
            bool skipUpperTrim = false;

            switch (Op)
            {
                case Operator.StartsWith:
                case Operator.EndsWith:
                    // An empty or null LIKE value hands the column to the context as a trim query
                    // item with the same NLS_UPPER setting, instead of writing the column
                    // directly.
                    if(ColumnValue == null || string.IsNullOrEmpty(ColumnValue.ToString()))
                    {
                        var tempItem = new QueryTrimJoinColumnItem(Column);
                        tempItem.UseOracleNLSUpper = this.UseOracleNLSUpper;
                        co.Builder.Append(" ");
                        co.CompactStringAndAddQueryItem(tempItem);
                        co.Builder.Append(" ");
                        skipUpperTrim = true;
                    }
                    else if(DBUtils.IsRightTrimNeeded(co.Database.Properties, ColumnValue.ToString()))
                    {
                        // When DBUtils says the value needs right-trim handling, the column is
                        // wrapped in RTRIM, and on Oracle string columns with NLS_UPPER also in
                        // NLS_UPPER inside the RTRIM.
                        if(co.Database.Properties.DatabaseProvider == DatabaseProvider.Oracle &&
                            UseOracleNLSUpper && Column.DataType == DataType.String)
                        {
                            co.Builder.Append(" RTRIM(NLS_UPPER(").Append(co.AliasMap.GetAlias(Column.Table)).Append(".").Append(Column.ColumnName).Append(")) ");
                        }
                        else
                        {
                            co.Builder.Append(" RTRIM(").Append(co.AliasMap.GetAlias(Column.Table)).Append(".").Append(Column.ColumnName).Append(") ");
                        }
                        skipUpperTrim = true;
                    }
                    break;
                // Contains writes no column reference here; only the operator text and the value
                // follow.
                case Operator.Contains:
                    skipUpperTrim = true;
                    break;
            }

            if (!skipUpperTrim)
            {
                // The hint form skips both NLS_UPPER and the Oracle bit-flag branches below.
                if (UseDocumentQueryHint)
                {
                    co.Builder.Append(co.AliasMap.GetAlias(Column.Table)).Append(".").Append(Column.ColumnName).Append(" + 0 ");
                }
                else
                {
                    if (co.Database.Properties.DatabaseProvider == DatabaseProvider.Oracle &&
                        UseOracleNLSUpper && Column.DataType == DataType.String)
                    {
                        co.Builder.Append("NLS_UPPER(").Append(co.AliasMap.GetAlias(Column.Table)).Append(".").Append(Column.ColumnName).Append(") ");
                    }
                    else
                    {
                        bool columnAppended = false;

                        // Bit-flag operators on Oracle are written as BITAND expressions here; on
                        // other providers the plain column is written here and the flag test is
                        // added after it further down.
                        if (Op == Operator.HasFlags || Op == Operator.NotHasFlags)
                        {
                            if (co.Database.Properties.DatabaseProvider == DatabaseProvider.Oracle)
                            {
                                string constantValue;
                                // A bit-flag value must be constant, because it is built into the
                                // SQL text; a non-constant value throws.
                                if (IsConstant)
                                {
                                    constantValue = DBUtils.GetSQLValue(co.Database.Properties, ColumnValue);
                                }
                                else
                                {
                                    throw new ArgumentException("Bit columns must use constant values");
                                }

                                // The literal must be integer text or Convert.ToInt32 throws. For
                                // a flags column with value 4, HasFlags writes " (BITAND(t.flags,
                                // 4) = 4 AND t.flags >= 4) " and returns, and NotHasFlags writes "
                                // (BITAND(t.flags, 4) <> 4) ".
                                if (Convert.ToInt32(constantValue) != 0)
                                {
                                    if (Op == Operator.HasFlags)
                                    {
                                        co.Builder.AppendFormat(" (BITAND({0}.{1}, {2}) = {2} AND {0}.{1} >= {2}) ", co.AliasMap.GetAlias(Column.Table), Column.ColumnName, constantValue);
                                        return;
                                    }
                                    else if (Op == Operator.NotHasFlags)
                                    {
                                        co.Builder.AppendFormat(" (BITAND({0}.{1}, {2}) <> {2}) ", co.AliasMap.GetAlias(Column.Table), Column.ColumnName, constantValue);
                                        return;
                                    }
                                }
                                else
                                {
                                    // A zero mask cannot be tested with BITAND, so HasFlags falls
                                    // back to column = 0 and NotHasFlags to column <> 0. Op is
                                    // overwritten on the item, so any later render of this same
                                    // item uses Equals or NotEquals.
                                    if (Op == Operator.HasFlags)
                                    {
                                        co.Builder.Append(co.AliasMap.GetAlias(Column.Table)).Append(".").Append(Column.ColumnName).Append(" ");
                                        Op = Operator.Equals;
                                        columnAppended = true;
                                    }
                                    else if (Op == Operator.NotHasFlags)
                                    {
                                        co.Builder.Append(co.AliasMap.GetAlias(Column.Table)).Append(".").Append(Column.ColumnName).Append(" ");
                                        Op = Operator.NotEquals;
                                        columnAppended = true;
                                    }
                                }
                            }
                        }

                        // Default left side for all remaining cases: the aliased column followed
                        // by a space.
                        if (!columnAppended)
                        {
                            co.Builder.Append(co.AliasMap.GetAlias(Column.Table)).Append(".").Append(Column.ColumnName).Append(" ");
                        }
                    }
                }
            }

            // Null tests write no value and record no parameter.
            if (IsNull)
            {
                switch (Op)
                {

                    case Operator.Equals:
                        co.Builder.Append("IS NULL");
                        break;
                    case Operator.NotEquals:
                        co.Builder.Append("IS NOT NULL");
                        break;
                    default:
                        throw new InvalidOperationException("Null clause was not Equals or NotEquals: " + Op.ToString());
                }
            }
            else
            {
                // Non-Oracle bit-flag test, added after the bare column that was written above.
                // For mask 4, HasFlags yields "t.flags & 4 = 4 AND t.flags >= 4" and NotHasFlags
                // yields "t.flags & 4 <> 4".
                if ((Op == Operator.HasFlags || Op == Operator.NotHasFlags) &&
                    co.Database.Properties.DatabaseProvider != DatabaseProvider.Oracle)
                {
                    string constantValue;
                    if (IsConstant)
                    {
                        constantValue = DBUtils.GetSQLValue(co.Database.Properties, ColumnValue);
                    }
                    else
                    {
                        throw new ArgumentException("Bit columns must use constant values");
                    }

                    // A nonzero mask returns here for both operators, so no parameter is recorded;
                    // a zero mask writes the Equals or NotEquals operator and goes on to write the
                    // constant value like any other condition.
                    if (Convert.ToInt32(constantValue) != 0)
                    {
                        if (Op == Operator.HasFlags)
                        {
                            co.Builder.AppendFormat(" & {0} = {0} AND {1}.{2} >= {0} ", constantValue, co.AliasMap.GetAlias(Column.Table), Column.ColumnName);
                            return;
                        }
                        else if (Op == Operator.NotHasFlags)
                        {
                            co.Builder.AppendFormat(" & {0} <> {0} ", constantValue);
                        }
                        return;
                    }
                    else
                    {
                        if (Op == Operator.HasFlags)
                        {
                            co.Builder.Append(DBUtils.GetOperatorString(Operator.Equals));
                        }
                        else if (Op == Operator.NotHasFlags)
                        {
                            co.Builder.Append(DBUtils.GetOperatorString(Operator.NotEquals));
                        }
                    }
                }

                else
                {
                    co.Builder.Append(DBUtils.GetOperatorString(Op));
                }
                // An IsOneOf or IsNotOneOf string longer than 10 characters whose first 10, in
                // upper case, contain "SELECT " is taken as subquery text: it is appended without
                // its first character and no parameter is recorded.
                if (Op == Operator.IsOneOf || Op == Operator.IsNotOneOf)
                {
                    if (ColumnValue is string)
                    {
                        string factoryName = ColumnValue.ToString();
                        if (factoryName.Length > 10)
                        {
                            if (factoryName.Substring(0, 10).ToUpper(CultureInfo.InvariantCulture).Contains("SELECT "))
                            {
                                co.Builder.Append(" " + factoryName.Substring(1));
                                return;
                            }
                        }
                    }
                }
                // Constant values go inline; StartsWith and EndsWith get a quoted LIKE pattern
                // plus an optional escape character, and every other operator gets the value
                // converted for the column's data type.
                if (IsConstant)
                {
                    string valClause;
                    string escapeClause = null;
                    if (Op == Operator.StartsWith || Op == Operator.EndsWith)
                    {
                        DBUtils.GetLikeClauseFragments(co.Database.Properties, ColumnValue,
                                                       DBUtils.LikeClauseOptions.WrapWithSingleQuotes, out valClause,
                                                       out escapeClause);
                    }
                    else
                    {
                        valClause = DBUtils.ConvertToColumnValue(co.Database.Properties, Column.DataType, ColumnValue);
                    }
                    co.Builder.Append(" ");
                    // On Oracle string columns with NLS_UPPER set, the literal is wrapped in
                    // NLS_UPPER to match the column side written above.
                    if (co.Database.Properties.DatabaseProvider == DatabaseProvider.Oracle &&
                        UseOracleNLSUpper && Column.DataType == DataType.String)
                    {
                        co.Builder.Append("NLS_UPPER(" + valClause + ")");
                    }
                    else
                    {
                        co.Builder.Append(valClause);
                    }

                    // The escape clause is written only for LIKE patterns that produced one.
                    if (!string.IsNullOrEmpty(escapeClause))
                    {
                        co.Builder.Append(" escape '" + escapeClause + "'");
                    }
                }
                else
                {
                    // Non-constant values become placeholders; IsMultiValueIn takes precedence
                    // over the NLS_UPPER placeholder form.
                    if (IsMultiValueIn)
                    {
                        co.Builder.Append("@multiVal");
                    }
                    else
                    {
                        if (co.Database.Properties.DatabaseProvider == DatabaseProvider.Oracle &&
                            UseOracleNLSUpper && Column.DataType == DataType.String)
                        {
                            co.Builder.Append(" NLS_UPPER(?)");
                        }
                        else
                        {
                            co.Builder.Append(" ?");
                        }
                    }
                    // The value, operator and the column's type and length are handed to the
                    // context to be bound to the placeholder just written.
                    co.AddWhereValue(Op, Column.DataType, Column.ColumnLength, ColumnValue);
                }
            }
        }
    }


    /// <summary>
    /// Oracle-only variant that compares string and memo columns by upper-casing both sides; it is
    /// created by WorkViewCaseSensitiveJoinWhereClause.
    /// </summary>
    internal class WorkViewCaseSensitiveJoinWhereItem : JoinWhereItem
    {
        public override void AppendToWhereClause(QueryGenerationContext co, bool appendConnector)
        {
            // With no database, or any provider other than Oracle, rendering falls back to the
            // base class.
            if (co.Database == null ||
                (co.Database != null && co.Database.Properties.DatabaseProvider != DatabaseProvider.Oracle))
            {
                base.AppendToWhereClause(co, appendConnector);
                return;
            }

            // Unlike the base class, the connector always gets a leading space and no trailing
            // one, and Connector.None gets no special treatment.
            if (appendConnector)
            {
                co.Builder.Append(" ").Append(DBUtils.GetConnectorString(Connector));
            }

            co.Builder.Append(" ");
            // Set when a StartsWith or EndsWith left side has already been written, so the plain
            // column reference below is skipped.
            bool isStringLikeOp = false;
            if (Op == Operator.StartsWith || Op == Operator.EndsWith)
            {
                // Only a null value uses the trim query item here; an empty string goes on to the
                // right-trim check.
                if (ColumnValue == null)
                {
                    co.CompactStringAndAddQueryItem(new QueryTrimJoinColumnItem(Column));
                    isStringLikeOp = true;
                }

                else if (DBUtils.IsRightTrimNeeded(co.Database.Properties, ColumnValue.ToString()))
                {
                    // Produces "rtrim(NLS_UPPER(t.col))" for string and memo columns and
                    // "rtrim(t.col)" for any other type.
                    co.Builder.Append("rtrim(");
                    if (Column.DataType == DataType.String || Column.DataType == DataType.Memo)
                    {
                        co.Builder.Append("NLS_UPPER(").Append(co.AliasMap.GetAlias(Column.Table)).Append(".").Append(Column.ColumnName).Append(")");
                    }
                    else
                    {
                        co.Builder.Append(co.AliasMap.GetAlias(Column.Table)).Append(".").Append(Column.ColumnName);
                    }
                    co.Builder.Append(")");
                    isStringLikeOp = true;
                }
            }

            // Ordinary left side: string and memo columns are wrapped in NLS_UPPER, other types
            // are written as the bare aliased column.
            if (!isStringLikeOp)
            {
                co.Builder.Append(" ");
                if (Column.DataType == DataType.String || Column.DataType == DataType.Memo)
                {
                    co.Builder.Append("NLS_UPPER(").Append(co.AliasMap.GetAlias(Column.Table)).Append(".").Append(Column.ColumnName).Append(")");
                }
                else
                {
                    co.Builder.Append(co.AliasMap.GetAlias(Column.Table)).Append(".").Append(Column.ColumnName);
                }
            }

            co.Builder.Append(" ");
            // Null tests accept only Equals and NotEquals, as in the base class.
            if (IsNull)
            {
                switch (Op)
                {
                    case Operator.Equals:
                        co.Builder.Append("IS NULL");
                        break;
                    case Operator.NotEquals:
                        co.Builder.Append("IS NOT NULL");
                        break;
                    default:
                        throw new InvalidOperationException("Null clause was not Equals or NotEquals: " + Op.ToString());
                }
            }
            else
            {
                co.Builder.Append(DBUtils.GetOperatorString(Op));
                object val = ColumnValue;
                // Same subquery-text shortcut as the base class: the string is appended without
                // its first character and no parameter is recorded.
                if (Op == Operator.IsOneOf || Op == Operator.IsNotOneOf)
                {
                    if (val is string)
                    {
                        string factoryName = val.ToString();
                        if (factoryName.Length > 10)
                        {
                            if (factoryName.Substring(0, 10).ToUpper(CultureInfo.InvariantCulture).Contains("SELECT "))
                            {
                                co.Builder.Append(" " + factoryName.Substring(1));
                                return;
                            }
                        }
                    }
                }

                // Values are always bound as parameters here; IsConstant, IsMultiValueIn, the
                // document hint and the bit-flag operators are not used by this override.
                if (Column.DataType == DataType.String || Column.DataType == DataType.Memo)
                {
                    co.Builder.Append(" NLS_UPPER(?)");
                }
                else
                {
                    co.Builder.Append(" ?");
                }
                // The value is upper-cased with the current culture before binding, so a search
                // for "abc" binds "ABC" against NLS_UPPER(?); a null value stays null.
                if (Column.DataType == DataType.String || Column.DataType == DataType.Memo)
                {
                    val = ColumnValue?.ToString().ToUpper(CultureInfo.CurrentCulture);
                }
                co.AddWhereValue(Op, Column.DataType, Column.ColumnLength, val);
            }
        }
    }


    /// <summary>
    /// Ordered list of where items that renders itself and decides which items get a connector.
    /// </summary>
    internal class JoinWhereItemList : List<JoinWhereItem>
    {
        public JoinWhereItemList() : this(0)
        {
        }

        public JoinWhereItemList(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Example: for [A, Open, B, C, Close, D], A gets no connector, Open gets one and writes
        /// "(", B follows an Open and gets none, C gets one, Close gets none, and D gets one. For
        /// [A, Open, Close, B] both brackets are skipped, but B's previous item is still the
        /// skipped Close, so B gets a connector.
        /// </summary>
        public void AppendToWhereClause(QueryGenerationContext co)
        {
            bool appendConnector = false;
            bool firstIteration = true;
            for (var index = 0; index < Count; index++)
            {
                JoinWhereItem joinWhereItem = this[index];
                // Neighbours are looked up by position in the list, whether or not they themselves
                // are later skipped.
                JoinWhereItem nextJoinWhereItem = null;
                JoinWhereItem prevJoinWhereItem = null;

                if (index + 1 < Count)
                {
                    nextJoinWhereItem = this[index + 1];
                }

                if (index - 1 >= 0)
                {
                    prevJoinWhereItem = this[index - 1];
                }

                //Empty brackets are not appended:
                //skip an open bracket that is immediately followed by a close bracket.

                if (nextJoinWhereItem != null && joinWhereItem.ConstraintScope == ConstraintScope.Open
                    && nextJoinWhereItem.ConstraintScope == ConstraintScope.Close)
                {
                    // The skipped pair writes no brackets, no connectors and no conditions from
                    // either marker.
                    continue;
                }
                //skip a close bracket that immediately follows an open bracket.
                if (prevJoinWhereItem != null && joinWhereItem.ConstraintScope == ConstraintScope.Close
                    && prevJoinWhereItem.ConstraintScope == ConstraintScope.Open)
                {
                    continue;
                }

                // The first item actually written never gets a connector, even when earlier items
                // were skipped, so [Open, Close, A] renders A with no connector.
                if (firstIteration)
                {
                    appendConnector = false;
                    firstIteration = false;
                }
                else
                {
                    // No connector goes right after an open bracket or before a close bracket;
                    // everything else is joined by its own connector.
                    if (prevJoinWhereItem.ConstraintScope == ConstraintScope.Open)
                        appendConnector = false;
                    else if (joinWhereItem.ConstraintScope == ConstraintScope.Close)
                        appendConnector = false;
                    else
                        appendConnector = true;
                }


                this[index].AppendToWhereClause(co, appendConnector);
            }
        }
    }

     /// <summary>
     /// Wraps a whole JoinWhereClause as one item, so a group can be joined to its neighbours by a
     /// single connector.
     /// </summary>
     internal class NestedJoinWhereClause : JoinWhereItem
    {
        private JoinWhereClause _whereClause;
        public virtual JoinWhereClause WhereClause { get => _whereClause; set => _whereClause = value; }

        public override void AppendToWhereClause(QueryGenerationContext co, bool appendConnector)
        {
            // An empty nested clause writes nothing at all, not even its connector.
            if(WhereClause.IsEmpty)
                return;

            if (appendConnector)
            {
                co.Builder.Append(" ").Append(DBUtils.GetConnectorString(Connector));
            }
            co.Builder.Append(" (");
            // Rendered with isNested true, so the nested clause writes no WHERE keyword of its
            // own.
            WhereClause.AppendClause(co, true);
            co.Builder.Append(")");
        }
    }

    /// <summary>
    /// Nested item used by WorkViewCaseSensitiveJoinWhereClause; it holds its clause in a field of
    /// the case-sensitive type.
    /// </summary>
    internal class WorkViewCaseSensitiveNestedJoinWhereClause: NestedJoinWhereClause
    {
        private WorkViewCaseSensitiveJoinWhereClause _caseSensitiveJoinWhereClause;
        /// <summary>
        /// The setter casts, so assigning a plain JoinWhereClause throws InvalidCastException;
        /// nesting a non-case-sensitive clause inside a case-sensitive one fails here, while null
        /// is accepted.
        /// </summary>
        public override JoinWhereClause WhereClause { get => _caseSensitiveJoinWhereClause; set => _caseSensitiveJoinWhereClause = (WorkViewCaseSensitiveJoinWhereClause)value; }
    }

    [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
    public class JoinWhereClause
    {
        private JoinWhereItemList _list;

        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public JoinWhereClause() => _list = new JoinWhereItemList();

        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public bool IsEmpty
        {
            // True for a list with no items, or one whose items are all nested clauses that are
            // themselves empty, checked recursively. A bracket item counts as content, and the
            // loop stops at the first item with content.
            get
            {
                var ret = true;
                for (var i = 0; ret && i < _list.Count; i++)
                {
                    var nestedClause = _list[i] as NestedJoinWhereClause;
                    if (nestedClause == null)
                    {
                        ret = false;
                        continue;
                    }
                    ret = nestedClause.WhereClause.IsEmpty;
                }

                return ret;
            }
        }

        /// <summary>
        /// Returns a copy of the items as an array, unlike Items, which exposes the live list.
        /// </summary>
        internal IEnumerable<JoinWhereItem> WhereItems => _list.ToArray();

        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void AddNull(JoinColumn column) => AddNull(column, Connector.And);

        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void AddNull(JoinColumn column, Connector connector) => AddNull(column, connector, Operator.Equals);

        /// <summary>
        /// The item comes from the overridable factory, so a case-sensitive clause gets a
        /// case-sensitive null test.
        /// </summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void AddNull(JoinColumn column, Connector connector, Operator op)
        {
            if (op != Operator.Equals && op != Operator.NotEquals)
            {
                throw new ArgumentException("Null can only be Equal or NotEqual.");
            }
            var joinWhereItem = GetJoinWhereItem();
            joinWhereItem.Column = column;
            joinWhereItem.Connector = connector;
            joinWhereItem.Op = op;
            joinWhereItem.IsNull = true;
            _list.Add(joinWhereItem);
        }

        /// <summary>
        /// Factory for leaf items; subclasses override it to choose the item type that Add and
        /// AddNull create.
        /// </summary>
        internal virtual JoinWhereItem GetJoinWhereItem()
        {
            return new JoinWhereItem();
        }

        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinColumn column, object columnValue) => Add(column, columnValue, Operator.Equals, Connector.And);

        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinColumn column, object columnValue, Operator op) => Add(column, columnValue, op, Connector.And);

        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinColumn column, object columnValue, Connector connector) => Add(column, columnValue, Operator.Equals, connector);

        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinColumn column, object columnValue, Operator op, Connector connector) => Add(column, columnValue, op, connector, false);

        /// <summary>
        /// The six rejected operators can be reached only through the JoinWhereItemProperties
        /// overload. Values added here are never constant and never use the NLS_UPPER or
        /// document-hint options, so they are always bound as placeholders.
        /// </summary>
        internal void Add(JoinColumn column, object columnValue, Operator op, Connector connector, bool hasMultiValueIn)
        {
            if ((op == Operator.IsOneOf) || (op == Operator.IsNotOneOf) || (op == Operator.Exists) || (op == Operator.NotExists) || (op == Operator.HasFlags) || (op == Operator.NotHasFlags))
            {
                throw new InvalidOperationException("Operator is not supported with legacy API");
            }
            var joinWhereItemProps = new JoinWhereItemProperties()
            {
                Column = column,
                ColumnValue = columnValue,
                Operator = op,
                Connector = connector,
                IsMultiValueInClause = hasMultiValueIn,
                IsSubQuery = (columnValue is ISubQuery)
            };
            Add(joinWhereItemProps);
        }

        /// <summary>
        /// Copies every property onto a new item from the factory; unlike the other Add overloads,
        /// it applies no operator check.
        /// </summary>
        internal void Add(JoinWhereItemProperties props)
        {
            var joinWhereItem = GetJoinWhereItem();
            joinWhereItem.Column = props.Column;
            joinWhereItem.ColumnValue = props.ColumnValue;
            joinWhereItem.Connector = props.Connector;
            joinWhereItem.IsMultiValueIn = props.IsMultiValueInClause;
            joinWhereItem.IsSubQuery = props.IsSubQuery;
            joinWhereItem.UseDocumentQueryHint = props.UseDocumentQueryHint;
            joinWhereItem.Op = props.Operator;
            joinWhereItem.IsConstant = props.IsConstantValue;
            joinWhereItem.UseOracleNLSUpper = props.UseOracleNLSUpper;
            _list.Add(joinWhereItem);
        }

        /// <summary>
        /// Bracket markers are always plain JoinWhereItem instances, even in the case-sensitive
        /// clause, so the base class's bracket handling always renders them.
        /// </summary>
        internal void Add(ConstraintScope scope, Connector con)
        {
            var joinWhereItem = new JoinWhereItem();
            joinWhereItem.ConstraintScope = scope;
            joinWhereItem.Connector = con;
            _list.Add(joinWhereItem);
        }

        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinWhereClause whereClause) => Add(whereClause, Connector.And);

        /// <summary>
        /// The nested wrapper comes from the overridable factory, and its WhereClause setter may
        /// reject the given clause in the case-sensitive subclass.
        /// </summary>
        [Obsolete("This class has been deprecated.  Use corresponding functionality in DynaimcQuery or StaticQuery in Meldanix.Data")]
        public void Add(JoinWhereClause whereClause, Connector connector)
        {
            var nestedWhereClause = GetNestedJoinWhereClause();
            nestedWhereClause.WhereClause = whereClause;
            nestedWhereClause.Connector = connector;
            _list.Add(nestedWhereClause);
        }

        internal virtual NestedJoinWhereClause GetNestedJoinWhereClause()
        {
            return new NestedJoinWhereClause();
        }

        /// <summary>
        /// Live list, so items added or removed through it affect later rendering.
        /// </summary>
        internal List<JoinWhereItem> Items => _list;

        internal void AppendClause(QueryGenerationContext co) => AppendClause(co, false);

        /// <summary>
        /// The WHERE keyword is written only for a top-level clause that has content; the items are
        /// rendered either way, and for an empty clause that still writes nothing.
        /// </summary>
        internal void AppendClause(QueryGenerationContext co, bool isNested)
        {
            if ((!IsEmpty) && (!isNested))
            {
                co.Builder.Append("WHERE ");
            }
            _list.AppendToWhereClause(co);
       }
    }
    /// <summary>
    /// Where clause whose leaf items and nested groups are the Oracle case-sensitive variants; only
    /// the two factory methods differ from the base clause.
    /// </summary>
    [Obsolete]
    public class WorkViewCaseSensitiveJoinWhereClause : JoinWhereClause
    {
        [Obsolete]
        public WorkViewCaseSensitiveJoinWhereClause():base()
        {
        }

        /// <summary>
        /// Makes every Add and AddNull call on this clause create
        /// WorkViewCaseSensitiveJoinWhereItem instances.
        /// </summary>
        internal override JoinWhereItem GetJoinWhereItem()
        {
            return new WorkViewCaseSensitiveJoinWhereItem();
        }

        /// <summary>
        /// Nested groups added to this clause must themselves be
        /// WorkViewCaseSensitiveJoinWhereClause instances, because of the cast in the returned
        /// item's setter.
        /// </summary>
        internal override Legacy.NestedJoinWhereClause GetNestedJoinWhereClause()
        {
            return new WorkViewCaseSensitiveNestedJoinWhereClause();
        }
    }
}
