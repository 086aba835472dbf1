/*
 * Builds one JOIN clause of a query and the loader information that goes with the query's
 * projected columns. JoinClauseBuilder does not resolve join conditions when they are added. It
 * stores each condition as a factory that takes a TableMap, and runs every factory only in Build,
 * after UpdateTableAlias has registered the joined table or inline view in that map.
 * LoaderInformationBuilder collects the projected columns, the main table, the inline view alias,
 * the join clauses and a from-clause strategy through its setters, then reads them all in Build.
 * Build creates an aggregate data object only when no projected column comes from an inline view.
 */
using Meldanix.Data.DataOperation;
using Meldanix.Data.Query;
using Meldanix.Data.Query.Functions;
using Meldanix.Data.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// Query builder for a JOIN query
    /// </summary>
    public abstract class JoinQueryBuilder
    {
        /// <summary>
        /// Set the table that will be joined to the main DataObject to query.
        /// </summary>
        /// <param name="table">The table that will be joined.</param>
        /// <param name="tableAlias">The alias given to the table.</param>
        /// <returns>A JoinQueryBuilder</returns>
        public abstract JoinQueryBuilder SetTable(TableDefinition table, string tableAlias);

        /// <summary>
        /// Set a list of IJoinItems on the JoinQueryBuilder.
        /// </summary>
        /// <param name="joinItems">A list of IJoinItems.</param>
        /// <returns>A JoinQueryBuilder</returns>
        public abstract JoinQueryBuilder SetIJoinItems(IEnumerable<IJoinItem> joinItems);

        /// <summary>
        /// Set the inline view that will be joined to the main DataObject to query.
        /// </summary>
        /// <param name="subQueryBuilder">Select Query that represents the subquery that will be joined.</param>
        /// <param name="tableAlias">The alias given to the subquery.</param>
        /// <returns>A JoinQueryBuilder</returns>
        public abstract JoinQueryBuilder SetInlineView(SelectQueryBuilder subQueryBuilder, string tableAlias);
    }

    /// <summary>
    /// Joins either a DataObject or an InlineView. Only the constructor that was used sets its
    /// source, and the other source stays null.
    /// </summary>
    internal class JoinClauseBuilder
    {
        private InternalJoinType _internalJoinType;
        private string _tableAlias;
        /// <summary>
        /// Remembers whether the caller supplied an alias, because UpdateTableAlias overwrites
        /// _tableAlias and the original value is then no longer distinguishable from a generated
        /// one.
        /// </summary>
        private bool _hasUserDefinedAlias;
        private DataObject _table;
        private InlineView _inlineView;
        private Logger _logger;
        /// <summary>
        /// Build compares only the two totals of begin and end scopes, so these counters must be
        /// incremented together with the matching scope item.
        /// </summary>
        private int _leftParenthesisCount;
        private int _rightParenthesisCount;
        /// <summary>
        /// Set only on copies made by CopyWithConstantValues. When it holds values, Build swaps
        /// dynamic conditions for constant-value versions.
        /// </summary>
        private Queue<object> _dynamicParameters;

        /// <summary>
        /// Each entry builds one join item from the TableMap that is passed to Build, so column
        /// mapping and validation wait until every table alias is known. Entries run in the order
        /// they were added.
        /// </summary>
        private readonly List<Func<TableMap, IJoinItem>> _joinItems = new List<Func<TableMap, IJoinItem>>();

        internal JoinClauseBuilder(DataObject dataObject, string tableAlias, InternalJoinType internalJoinType, Logger logger)
        {
            _table = dataObject;
            _tableAlias = tableAlias;
            _hasUserDefinedAlias = tableAlias != null;
            _internalJoinType = internalJoinType;
            _logger = logger;
        }

        internal JoinClauseBuilder(InlineView inlineView, string tableAlias, InternalJoinType internalJoinType, Logger logger)
        {
            _inlineView = inlineView;
            _tableAlias = tableAlias;
            _hasUserDefinedAlias = tableAlias != null;
            _internalJoinType = internalJoinType;
            _logger = logger;
        }

        /// <summary>
        /// Registers the joined source in the map and adopts the alias that the map's entry ends up
        /// with. A DataObject gets a new AliasedTable on each call, while an inline view reuses its
        /// own AliasedTable. The alias is read after tableMap.Add, so it reflects whatever Add
        /// leaves on the object.
        /// </summary>
        internal void UpdateTableAlias(TableMap tableMap)
        {
            AliasedTable aliasedTable = null;
            if (_table != null)
            {
                aliasedTable = createAliasedTable();
            }
            else
            {
                aliasedTable = _inlineView.AliasedTable;
            }
            
            tableMap.Add(aliasedTable);
            _tableAlias = aliasedTable.Alias;
        }

        /// <summary>
        /// A user alias such as "o" gives an AliasedTable with Alias "o". Without a user alias, the
        /// Alias is null and is left for the map to fill.
        /// </summary>
        private AliasedTable createAliasedTable()
        {
            string alias = _hasUserDefinedAlias ? _tableAlias : null;
            return new AliasedTable(_table.GetTableDefinition()) { Alias = alias };
        }

        /// <summary>
        /// Scope markers are singletons that ignore the map. For example, Begin, condition, Or,
        /// condition, End leaves both counters at 1, so Build accepts it.
        /// </summary>
        internal void AddBeginScope()
        {
            _leftParenthesisCount++;
            _joinItems.Add(tableMap => JoinBeginScope.Instance);
        }

        internal void AddEndScope()
        {
            _rightParenthesisCount++;
            _joinItems.Add(tableMap => JoinEndScope.Instance);
        }

        /// <summary>
        /// Connectors need no mapping, so the factory returns the shared instance.
        /// </summary>
        internal void AddAndConnector()
        {
            _joinItems.Add(tableMap => JoinAndConnector.Instance);
        }

        internal void AddOrConnector()
        {
            _joinItems.Add(tableMap => JoinOrConnector.Instance);
        }

        /// <summary>
        /// Only the null check runs now. The column is mapped and validated when Build invokes the
        /// factory, so an unmapped or aliased column fails at Build time, not here.
        /// </summary>
        internal void AddEqualsCondition(DatabaseColumn databaseColumn)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            _joinItems.Add(tableMap => new JoinColumnEqualsCondition(validateColumnForJoinClause(databaseColumn, tableMap)));
        }

        internal void AddGreaterThanCondition(DatabaseColumn databaseColumn)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            _joinItems.Add(tableMap => new JoinColumnGreaterThanCondition(validateColumnForJoinClause(databaseColumn, tableMap)));
        }

        internal void AddGreaterThanOrEqualsCondition(DatabaseColumn databaseColumn)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            _joinItems.Add(tableMap => new JoinColumnGreaterThanEqualsCondition(validateColumnForJoinClause(databaseColumn, tableMap)));
        }

        internal void AddLessThanCondition(DatabaseColumn databaseColumn)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            _joinItems.Add(tableMap => new JoinColumnLessThanCondition(validateColumnForJoinClause(databaseColumn, tableMap)));
        }

        internal void AddLessThanOrEqualsCondition(DatabaseColumn databaseColumn)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            _joinItems.Add(tableMap => new JoinColumnLessThanEqualsCondition(validateColumnForJoinClause(databaseColumn, tableMap)));
        }

        internal void AddLikeCondition(DatabaseColumn databaseColumn)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            _joinItems.Add(tableMap => new JoinColumnLikeCondition(validateColumnForJoinClause(databaseColumn, tableMap)));
        }

        internal void AddNotEqualsCondition(DatabaseColumn databaseColumn)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            _joinItems.Add(tableMap => new JoinColumnNotEqualsCondition(validateColumnForJoinClause(databaseColumn, tableMap)));
        }

        internal void AddNotLikeCondition(DatabaseColumn databaseColumn)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            _joinItems.Add(tableMap => new JoinColumnNotLikeCondition(validateColumnForJoinClause(databaseColumn, tableMap)));
        }

        /// <summary>
        /// This method does not null-check the value up front, unlike the other value conditions. A
        /// null or DBNull value is rejected only when Build runs the factory, as a
        /// QueryBuildingException.
        /// </summary>
        internal void AddEqualsValueCondition(DatabaseColumn databaseColumn, object argumentValue)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            _joinItems.Add(tableMap =>
            {
                // The column is validated before the value, so when both are bad the column error
                // is the one reported.
                var joinColumn = validateColumnForJoinClause(databaseColumn, tableMap);
                validateArgumentValue(argumentValue);
                return new JoinColumnEqualsValueCondition(joinColumn, argumentValue);
            });
        }

        /// <summary>
        /// A null value is rejected here by the Guard. A DBNull passes the Guard and is rejected
        /// later, in Build, by validateArgumentValue.
        /// </summary>
        internal void AddGreaterThanValueCondition(DatabaseColumn databaseColumn, object argumentValue)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            Guard.VerifyArgumentNotNull(argumentValue, "argumentValue");
            _joinItems.Add(tableMap =>
            {
                var joinColumn = validateColumnForJoinClause(databaseColumn, tableMap);
                validateArgumentValue(argumentValue);
                return new JoinColumnGreaterThanValueCondition(joinColumn, argumentValue);
            });
        }

        internal void AddGreaterThanOrEqualsValueCondition(DatabaseColumn databaseColumn, object argumentValue)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            Guard.VerifyArgumentNotNull(argumentValue, "argumentValue");
            _joinItems.Add(tableMap => 
            {
                var joinColumn = validateColumnForJoinClause(databaseColumn, tableMap);
                validateArgumentValue(argumentValue);
                return new JoinColumnGreaterThanEqualsValueCondition(joinColumn, argumentValue);
            });
        }

        internal void AddLessThanValueCondition(DatabaseColumn databaseColumn, object argumentValue)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            Guard.VerifyArgumentNotNull(argumentValue, "argumentValue");
            _joinItems.Add(tableMap => 
            {
                var joinColumn = validateColumnForJoinClause(databaseColumn, tableMap);
                validateArgumentValue(argumentValue);
                return new JoinColumnLessThanValueCondition(joinColumn, argumentValue);
            });
        }

        internal void AddLessThanOrEqualsValueCondition(DatabaseColumn databaseColumn, object argumentValue)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            Guard.VerifyArgumentNotNull(argumentValue, "argumentValue");
            _joinItems.Add(tableMap =>
            {
                var joinColumn = validateColumnForJoinClause(databaseColumn, tableMap);
                validateArgumentValue(argumentValue);
                return new JoinColumnLessThanEqualsValueCondition(joinColumn, argumentValue);
            });
        }

        internal void AddLikeValueCondition(DatabaseColumn databaseColumn, object argumentValue)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            Guard.VerifyArgumentNotNull(argumentValue, "argumentValue");
            _joinItems.Add(tableMap =>
            {
                var joinColumn = validateColumnForJoinClause(databaseColumn, tableMap);
                validateArgumentValue(argumentValue);
                return new JoinColumnLikeValueCondition(joinColumn, argumentValue);
            });
        }

        internal void AddNotEqualsValueCondition(DatabaseColumn databaseColumn, object argumentValue)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            Guard.VerifyArgumentNotNull(argumentValue, "argumentValue");
            _joinItems.Add(tableMap =>
            {
                var joinColumn = validateColumnForJoinClause(databaseColumn, tableMap);
                validateArgumentValue(argumentValue);
                return new JoinColumnNotEqualsValueCondition(joinColumn, argumentValue);
            });
        }

        internal void AddNotLikeValueCondition(DatabaseColumn databaseColumn, object argumentValue)
        {
            Guard.VerifyArgumentNotNull(databaseColumn, "databaseColumn");
            Guard.VerifyArgumentNotNull(argumentValue, "argumentValue");
            _joinItems.Add(tableMap =>
            {
                var joinColumn = validateColumnForJoinClause(databaseColumn, tableMap);
                validateArgumentValue(argumentValue);
                return new JoinColumnNotLikeValueCondition(joinColumn, argumentValue);
            });
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the copy shares the _joinItems list, the
        /// parenthesis counts, the table and the inline view with the original. Items added to
        /// either builder after copying appear in both, and only _dynamicParameters differs.
        /// </summary>
        internal JoinClauseBuilder CopyWithConstantValues(Queue<object> dynamicParameters)
        {
            var copiedLeftJoinBuilder = (JoinClauseBuilder)MemberwiseClone();
            copiedLeftJoinBuilder._dynamicParameters = dynamicParameters;
            return copiedLeftJoinBuilder;
        }

        /// <summary>
        /// Both sides are mapped through the same TableMap. The data-type check compares the
        /// original, unmapped columns.
        /// </summary>
        internal void AddEqualsColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn)
        {
            Guard.VerifyArgumentNotNull(lhsDatabaseColumn, "lhsDatabaseColumn");
            Guard.VerifyArgumentNotNull(rhsDatabaseColumn, "rhsDatabaseColumn");
            _joinItems.Add(tableMap =>
            {
                var mappedLhsJoinColumn = validateColumnForJoinClause(lhsDatabaseColumn, tableMap);
                var mappedRhsJoinColumn = validateColumnForJoinClause(rhsDatabaseColumn, tableMap);
                // A type mismatch is only logged at debug level. The condition is still built.
                validateColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);
                return new JoinColumnEqualsColumnCondition(mappedLhsJoinColumn, mappedRhsJoinColumn);
            });
        }

        internal void AddGreaterThanColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn)
        {
            Guard.VerifyArgumentNotNull(lhsDatabaseColumn, "lhsDatabaseColumn");
            Guard.VerifyArgumentNotNull(rhsDatabaseColumn, "rhsDatabaseColumn");
            _joinItems.Add(tableMap =>
            {
                var mappedLhsJoinColumn = validateColumnForJoinClause(lhsDatabaseColumn, tableMap);
                var mappedRhsJoinColumn = validateColumnForJoinClause(rhsDatabaseColumn, tableMap);
                validateColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);
                return new JoinColumnGreaterThanColumnCondition(mappedLhsJoinColumn, mappedRhsJoinColumn);
            });
        }

        internal void AddGreaterThanOrEqualsColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn)
        {
            Guard.VerifyArgumentNotNull(lhsDatabaseColumn, "lhsDatabaseColumn");
            Guard.VerifyArgumentNotNull(rhsDatabaseColumn, "rhsDatabaseColumn");
            _joinItems.Add(tableMap =>
            {
                var mappedLhsJoinColumn = validateColumnForJoinClause(lhsDatabaseColumn, tableMap);
                var mappedRhsJoinColumn = validateColumnForJoinClause(rhsDatabaseColumn, tableMap);
                validateColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);
                return new JoinColumnGreaterThanEqualsColumnCondition(mappedLhsJoinColumn, mappedRhsJoinColumn);
            });
        }

        internal void AddLessThanColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn)
        {
            Guard.VerifyArgumentNotNull(lhsDatabaseColumn, "lhsDatabaseColumn");
            Guard.VerifyArgumentNotNull(rhsDatabaseColumn, "rhsDatabaseColumn");
            _joinItems.Add(tableMap =>
            {
                var mappedLhsJoinColumn = validateColumnForJoinClause(lhsDatabaseColumn, tableMap);
                var mappedRhsJoinColumn = validateColumnForJoinClause(rhsDatabaseColumn, tableMap);
                validateColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);
                return new JoinColumnLessThanColumnCondition(mappedLhsJoinColumn, mappedRhsJoinColumn);
            });
        }

        internal void AddLessThanOrEqualsColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn)
        {
            Guard.VerifyArgumentNotNull(lhsDatabaseColumn, "lhsDatabaseColumn");
            Guard.VerifyArgumentNotNull(rhsDatabaseColumn, "rhsDatabaseColumn");
            _joinItems.Add(tableMap =>
            {
                var mappedLhsJoinColumn = validateColumnForJoinClause(lhsDatabaseColumn, tableMap);
                var mappedRhsJoinColumn = validateColumnForJoinClause(rhsDatabaseColumn, tableMap);
                validateColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);
                return new JoinColumnLessThanEqualsColumnCondition(mappedLhsJoinColumn, mappedRhsJoinColumn);
            });
        }

        internal void AddNotEqualsColumnCondition(DatabaseColumn lhsDatabaseColumn, DatabaseColumn rhsDatabaseColumn)
        {
            Guard.VerifyArgumentNotNull(lhsDatabaseColumn, "lhsDatabaseColumn");
            Guard.VerifyArgumentNotNull(rhsDatabaseColumn, "rhsDatabaseColumn");
            _joinItems.Add(tableMap =>
            {
                var mappedLhsJoinColumn = validateColumnForJoinClause(lhsDatabaseColumn, tableMap);
                var mappedRhsJoinColumn = validateColumnForJoinClause(rhsDatabaseColumn, tableMap);
                validateColumnDataTypes(lhsDatabaseColumn, rhsDatabaseColumn);
                return new JoinColumnNotEqualsColumnCondition(mappedLhsJoinColumn, mappedRhsJoinColumn);
            });
        }

        /// <summary>
        /// Compares the DataType values with !=, so any difference triggers the warning. The method
        /// never throws.
        /// </summary>
        private void validateColumnDataTypes(DatabaseColumn databaseColumn, DatabaseColumn otherColumn)
        {
            if (databaseColumn.DataType != otherColumn.DataType)
            {
                _logger.LogDebug($"WARNING: The data type for {databaseColumn.Name} is different than for {otherColumn.Name}. " +
                    "Implicit conversions may have unexpected results, failures, and performance issues.");
            }
        }

        /// <summary>
        /// The checks run in a fixed order. The alias must be set, either by the user or by
        /// UpdateTableAlias. A source must exist, there must be at least one item, the scopes must
        /// balance and the join type must be Inner, Left or Right. Only then is any factory run, so
        /// column errors surface after these structural errors.
        /// </summary>
        internal JoinClause Build(TableMap tableMap)
        {
            Guard.VerifyArgumentNotNull(_tableAlias, "_tableAlias");
            if (_table == null && _inlineView == null)
            {
                throw new QueryBuildingException("A Join clause must contain a DataObject or an InlineView.");
            }
            if (!_joinItems.Any())
            {
                throw new QueryBuildingException("A Join clause must contain at least one join item.");
            }
            if (_leftParenthesisCount != _rightParenthesisCount)
            {
                throw new QueryBuildingException("Parentheses in the query do not match.");
            }
            switch (_internalJoinType)
            {
                case InternalJoinType.Inner:
                case InternalJoinType.Left:
                case InternalJoinType.Right:
                    break;
                default:
                    throw new QueryBuildingException(string.Format("Join of type {0} is not supported.", _internalJoinType));
            }
            List<IJoinItem> mappedJoinItems = new List<IJoinItem>();
            // A null queue gives null == true, which is false, and an empty queue gives false. In
            // both cases the items are kept exactly as their factories produce them.
            bool isValueParameterBindingEnabled = _dynamicParameters?.Any() == true;

            foreach (var getMappedJoinItem in _joinItems)
            {
                // Each factory runs once per Build with the caller's map, so building twice with
                // different maps can resolve columns differently.
                var mappedJoinItem = getMappedJoinItem.Invoke(tableMap);
                if (isValueParameterBindingEnabled)
                {
                    // Only conditions that implement the dynamic interface are replaced. Scopes,
                    // connectors and column-to-column conditions pass through unchanged. The same
                    // queue instance is handed to each such condition in the order the items were
                    // added.
                    if (mappedJoinItem is IDynamicJoinParameterCondition joinParameterCondition)
                    {
                        mappedJoinItem = joinParameterCondition.CopyWithConstantValue(_dynamicParameters);
                    }
                }
                mappedJoinItems.Add(mappedJoinItem);
            }

            // _table and _inlineView are passed on as stored, so exactly one of them is non-null
            // for a builder that reached this point.
            return new JoinClause()
            {
                JoinItems = mappedJoinItems,
                Table = _table,
                InternalJoinType = _internalJoinType,
                TableAlias = _tableAlias,
                InlineView = _inlineView
            };
        }

        /// <summary>
        /// Maps the column to its aliased form from the map and casts it to IJoinColumn. The cast
        /// happens before the alias check.
        /// </summary>
        private static IJoinColumn validateColumnForJoinClause(DatabaseColumn databaseColumn, TableMap tableMap)
        {
            DatabaseColumn aliasedDatabaseColumn = tableMap.GetAliasedDatabaseColumn(databaseColumn);
            IJoinColumn joinColumn = Guard.CastDatabaseColumnTo<IJoinColumn>(aliasedDatabaseColumn, "Cast Join column to IJoinColumn");

            // A column that carries its own alias is rejected. Only the table alias may qualify a
            // join column.
            if (aliasedDatabaseColumn.Alias != null)
            {
                throw new QueryBuildingException("Columns cannot be aliased in a JOIN condition unless referenced by an inline view");
            }

            return joinColumn;
        }

        /// <summary>
        /// Both null and DBNull count as missing. This keeps null comparisons out of join
        /// conditions, which must use the separate null operator.
        /// </summary>
        private static void validateArgumentValue(object argumentValue)
        {
            if (argumentValue == null || argumentValue is DBNull)
            {
                throw new QueryBuildingException("A column value cannot be equal to null; see operator 'Is.Null' if this was the intention.");
            }
        }
    }
    /// <summary>
    /// Has a working implementation and a no-op one, Empty. The setters only record state, and
    /// Build reads all of it at once.
    /// </summary>
    internal interface ILoaderInformationBuilder
    {
        /// <summary>
        /// Adds a projected column to list of already added columns
        /// </summary>
        /// <param name="aliasedColumn"></param>
        void AddProjectedColumn(DatabaseColumn aliasedColumn);
        /// <summary>
        /// Sets the DataObject for where the query will be executed.
        /// </summary>
        /// <param name="table"></param>
        /// <remarks>Used when not adding an inline view to the query</remarks>
        void SetTable(DataObject table);
        /// <summary>
        /// Adds an inline view to query
        /// </summary>
        /// <param name="inlineViewAlias"></param>
        /// <remarks>Used when adding an inline view to the query</remarks>
        void SetInlineViewAlias(string inlineViewAlias);
        /// <summary>
        /// Sets the aliased join clauses of the query
        /// </summary>
        /// <remarks>Used when adding a JOIN to the query</remarks>
        void SetJoinClauses(List<JoinClause> aliasedJoinClauses);
        /// <summary>
        /// Sets the strategy used to create the from clause
        /// </summary>
        /// <param name="fromClauseStrategy"></param>
        void SetFromClauseStrategy(IFromClauseStrategy fromClauseStrategy);
        /// <summary>
        /// Creates a LoaderInformation object
        /// </summary>
        /// <returns>LoaderInformation of the class' current set state</returns>
        LoaderInformation Build();
    }
    /// <summary>
    /// Gathers query state through the setters and AddProjectedColumn, then turns it into a
    /// LoaderInformation in Build. SetFromClauseStrategy must be called before Build whenever a
    /// function column was projected, because the strategy is used without a null check.
    /// </summary>
    internal class LoaderInformationBuilder : ILoaderInformationBuilder
    {
        /// <summary>
        /// Supplies the mapped aliases that Build uses to pair table aliases with DataObjects.
        /// </summary>
        private readonly OuterTableMap _tableMap;
        private string _inlineViewAlias;
        private DataObject _table;
        private IFromClauseStrategy _fromClauseStrategy;
        private List<JoinClause> _aliasedJoinClauses;
        /// <summary>
        /// Stays null until the first function column arrives. Build uses that null to skip
        /// function assignment entirely.
        /// </summary>
        private List<SQLFunction> _functions;
        /// <summary>
        /// Keeps insertion order. This list is handed to LoaderInformation as is, and its table
        /// aliases decide which tables enter the aggregate.
        /// </summary>
        private readonly List<DatabaseColumn> _projectedDatabaseColumns = new List<DatabaseColumn>();

        internal LoaderInformationBuilder(OuterTableMap tableMap)
        {
            _tableMap = tableMap;
        }

        /// <summary>
        /// Every column goes into the projected list. A SQLFunction is also recorded in _functions,
        /// so it appears in both lists.
        /// </summary>
        public void AddProjectedColumn(DatabaseColumn aliasedColumn)
        {
            _projectedDatabaseColumns.Add(aliasedColumn);
            if (aliasedColumn is SQLFunction sqlFunction)
            {
                if (_functions == null)
                {
                    _functions = new List<SQLFunction>();
                }
                _functions.Add(sqlFunction);
            }
        }

        public void SetTable(DataObject table)
        {
            _table = table;
        }

        public void SetInlineViewAlias(string inlineViewAlias)
        {
            _inlineViewAlias = inlineViewAlias;
        }

        public void SetJoinClauses(List<JoinClause> aliasedJoinClauses)
        {
            _aliasedJoinClauses = aliasedJoinClauses;
        }

        public void SetFromClauseStrategy(IFromClauseStrategy fromClauseStrategy)
        {
            _fromClauseStrategy = fromClauseStrategy;
        }

        /// <summary>
        /// When any projected column belongs to the main inline view or to a joined inline view, no
        /// aggregate is created and LoaderInformation receives null. Otherwise, functions are
        /// assigned first, so the joined tables already carry their function columns when the
        /// aggregate is built.
        /// </summary>
        public LoaderInformation Build()
        {
            ProvidersAggregateDataObject aggregateDataObject = null;
            if (!doesProjectedColumnsContainInlineView())
            {
                if (_functions != null)
                {
                    setFunctionOnTable();
                }
                aggregateDataObject = CreateProvidersAggregateDataObject(_tableMap, _aliasedJoinClauses);
            }
            return new LoaderInformation(_projectedDatabaseColumns, aggregateDataObject);
        }

        /// <summary>
        /// For example, with inline view alias "v", a projected column whose TableAlias is "v"
        /// returns true. When there is no main inline view, Equals(null) is false and only the
        /// joined inline-view aliases are checked.
        /// </summary>
        private bool doesProjectedColumnsContainInlineView()
        {
            IEnumerable<string> joinInlineAliases = getJoinInlineAliases();
            if (_inlineViewAlias != null || joinInlineAliases != null)
            {
                foreach (var projectedColumn in _projectedDatabaseColumns)
                {
                    if (projectedColumn.TableAlias.Equals(_inlineViewAlias)
                        || joinInlineAliases != null && joinInlineAliases.Contains(projectedColumn.TableAlias))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null rather than an empty list when no join uses an inline view. The caller
        /// relies on that null to skip the per-column membership test.
        /// </summary>
        private IEnumerable<string> getJoinInlineAliases()
        {
            IEnumerable<string> joinInlineAliases = null;
            if (_aliasedJoinClauses != null)
            {
                if (_aliasedJoinClauses.Any(joinClause => joinClause.InlineView != null))
                {
                    joinInlineAliases = _aliasedJoinClauses
                        .Where(joinClause => joinClause.InlineView != null)
                        .Select(joinClause => joinClause.InlineView.AliasedTable.Alias)
                        .ToList();
                }
            }
            return joinInlineAliases;
        }

        /// <summary>
        /// Pairs mapped aliases with tables by position. The first alias goes with _table, and each
        /// later alias with the Table of the next join clause, so this depends on the map
        /// enumerating the main table first and then the joins in order. For example, with aliases
        /// a, b, c, joins J1 and J2, and columns projected from a and c, a gets _table and c gets
        /// J2.Table, while b is skipped.
        /// </summary>
        internal ProvidersAggregateDataObject CreateProvidersAggregateDataObject(OuterTableMap tableMap, List<JoinClause> aliasedJoinClauses)
        {
            List<AliasedTable> aliasedTables = new List<AliasedTable>();
            // The set of table aliases that projected columns actually use. Tables whose alias is
            // not in it are left out of the aggregate.
            HashSet<string> projectedTableAliases = new HashSet<string>(_projectedDatabaseColumns.Select(column => column.TableAlias).Distinct());
            DataObject currentTable = _table;
            int joinClauseIndex = 0;
            IReadOnlyDictionary<string, AliasedTable> mappedAliases = tableMap.GetMapppedAliases();
            DataObjectDictionary dataObjects = new DataObjectDictionary(mappedAliases.Count);
            foreach (var mappedAlias in mappedAliases)
            {
                // Membership is tested on the map key, but the entry is stored under the
                // AliasedTable's own Alias.
                if (projectedTableAliases.Contains(mappedAlias.Key))
                {
                    dataObjects.Add(mappedAlias.Value.Alias, currentTable);
                    aliasedTables.Add(mappedAlias.Value);
                }
                // The index advances for every alias, whether or not it was projected, so skipped
                // aliases still consume their join clause. It stops advancing once the join
                // clauses run out.
                if (aliasedJoinClauses != null && aliasedJoinClauses.Any() && aliasedJoinClauses.Count > joinClauseIndex)
                {
                    currentTable = aliasedJoinClauses[joinClauseIndex++].Table;
                }
            }
            return new ProvidersAggregateDataObject(dataObjects, aliasedTables);
        }

        /// <summary>
        /// Hands every function to the from-clause strategy. Each function is then attached to at
        /// most one joined DataObject: the first one that matches, because the break ends the
        /// search. Joins to inline views have a null Table and are skipped.
        /// </summary>
        private void setFunctionOnTable()
        {
            bool hasJoinClauses = _aliasedJoinClauses != null && _aliasedJoinClauses.Any();
            foreach (var sqlFunction in _functions)
            {
                _fromClauseStrategy.AssignSqlFunctionToFromClause(sqlFunction);
                if (hasJoinClauses)
                {
                    foreach (var joinClause in _aliasedJoinClauses)
                    {
                        if (joinClause.Table != null && AddFunctionToTable(sqlFunction, joinClause.Table))
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A match needs two things: a column whose name equals the function's Name, using
        /// string.Equals with an ordinal, case-sensitive comparison, and a table definition equal
        /// to the function's own. The method returns true at the first hit, after adding the
        /// function column to the table.
        /// </summary>
        private static bool AddFunctionToTable(SQLFunction sqlFunction, DataObject table)
        {
            foreach (ColumnDefinition columnDefinition in table.GetTableDefinition().Columns)
            {
                if (string.Equals(sqlFunction.Name, columnDefinition.ColumnName)
                    && table.GetTableDefinition().Equals(sqlFunction.TableDefinition))
                {
                    table.AddFunctionColumn(sqlFunction);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A shared, stateless instance. The setters ignore their input, and Build throws
        /// InvalidOperationException, so this fits only paths where loader information is never
        /// built.
        /// </summary>
        internal static ILoaderInformationBuilder Empty { get; } = new EmptyLoaderInformationBuilder();

        private class EmptyLoaderInformationBuilder : ILoaderInformationBuilder
        {
            public void AddProjectedColumn(DatabaseColumn aliasedColumn)
            {
                return;
            }

            public LoaderInformation Build()
            {
                throw new InvalidOperationException($"{nameof(EmptyLoaderInformationBuilder)} cannot be used to create {nameof(LoaderInformation)} object");
            }

            public void SetFromClauseStrategy(IFromClauseStrategy fromClauseStrategy)
            {
                return;
            }

            public void SetInlineViewAlias(string inlineViewAlias)
            {
                return;
            }

            public void SetJoinClauses(List<JoinClause> aliasedJoinClauses)
            {
                return;
            }

            public void SetTable(DataObject table)
            {
                return;
            }
        }
    }
}
