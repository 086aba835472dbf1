/*
 * Collects the parts of a SELECT statement through chained setters and turns them into a
 * SelectQuery when built. Build and BuildCountQuery get a top-level table map from the factory
 * plus a loader-information builder, and return the query and the loader information together.
 * BuildSubQuery instead gets a map chained to the caller's map and uses the empty loader builder.
 * All three go through the private build step, which resolves the FROM source, registers joins,
 * aliases the select list, and only then builds the where, group by, having and order by parts
 * against that map. CopyWithConstantValues yields a shallow copy whose parameterised parts are
 * rebuilt from one shared queue of values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.DataOperation;
using Meldanix.Data.Query;
using Meldanix.Data.Query.Expressions;
using Meldanix.Data.Query.Functions;
using Meldanix.Data.Tables.Comparers;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
	/// <summary>
	/// Used to construct a SELECT query.
	/// </summary>
	internal class SelectBuilder : ISubQueryBuilder
	{
		private IEnumerable<DatabaseColumn> _projectedColumns;
		private readonly TableMapFactory _tableMapFactory;
		private DataObject _table;
		private string _alias;
		private int? _maxRowCount;
		private WhereClauseBuilder _whereClauseBuilder;
		private bool _isDistinct;
		private OrderByClauseBuilder _orderByClauseBuilder;
		private List<JoinClauseBuilder> _joinClauses;
		private List<UnionBuilder> _unionClauses;
		private InlineViewBuilder _inlineView;
		private GroupByClauseBuilder _groupByBuilder;
		private HavingClauseBuilder _havingBuilder;
		/// <summary>
		/// Two select-list entries count as the same only if they match on every one of these
		/// properties, including SQL function and table aliases; processSelectList uses this to
		/// reject a repeated column.
		/// </summary>
		private static readonly ColumnComparerWithOptions _comparer = new ColumnComparerWithOptions(ColumnComparerWithOptions.ColumnCompareOption.Name |
		                                                                                            ColumnComparerWithOptions.ColumnCompareOption.TableName |
		                                                                                            ColumnComparerWithOptions.ColumnCompareOption.SQLFunction |
		                                                                                            ColumnComparerWithOptions.ColumnCompareOption.TableAlias |
		                                                                                            ColumnComparerWithOptions.ColumnCompareOption.DataType |
		                                                                                            ColumnComparerWithOptions.ColumnCompareOption.UseDefaultTableAlias | 
		                                                                                            ColumnComparerWithOptions.ColumnCompareOption.IsLegacyVirtualColumn);

		protected SelectBuilder() { }

		internal SelectBuilder(TableMapFactory tableMapFactory)
		{
			_tableMapFactory = tableMapFactory;
		}

		/// <summary>
		/// Sets a table as the FROM source. Setting both this and an inline view makes build throw.
		/// </summary>
		internal SelectBuilder AddTable(DataObject table, string alias)
		{
			_table = table;
			_alias = alias;
			return this;
		}

		/// <summary>
		/// Join builders are kept in call order, and that order is used both when their aliases are
		/// assigned and when their clauses are built.
		/// </summary>
		internal SelectBuilder AddJoinClause(JoinClauseBuilder joinClauseBuilder)
		{
			if (_joinClauses == null)
			{
				_joinClauses = new List<JoinClauseBuilder>();
			}

			_joinClauses.Add(joinClauseBuilder);
			return this;
		}

		internal SelectBuilder AddUnion(UnionBuilder unionBuilder)
		{
			if (_unionClauses == null)
			{
				_unionClauses = new List<UnionBuilder>();
			}

			_unionClauses.Add(unionBuilder);
			return this;
		}

		/// <summary>
		/// Replaces any earlier list instead of appending to it. The sequence is stored as given
		/// and is enumerated several times during a build.
		/// </summary>
		internal SelectBuilder AddProjectedColumns(IEnumerable<DatabaseColumn> projectedColumns)
		{
			_projectedColumns = projectedColumns;
			return this;
		}

		/// <summary>
		/// Only one call is allowed, and a second call throws even with the same value. Zero or
		/// negative values are accepted here and rejected only when the query is built.
		/// </summary>
		internal SelectBuilder AddMaxRowCount(int maxRowCount)
		{
			if (_maxRowCount != null)
			{
				throw new QueryBuildingException("Value for MAXROWCOUNT is already set");
			}
			_maxRowCount = maxRowCount;
			return this;
		}

		internal SelectBuilder SetIsDistinct()
		{
			_isDistinct = true;
			return this;
		}

		/// <summary>
		/// This setter and the three clause setters after it each replace a previously added
		/// builder rather than merging with it.
		/// </summary>
		internal SelectBuilder AddWhereClause(WhereClauseBuilder whereClauseBuilder)
		{
			_whereClauseBuilder = whereClauseBuilder;
			return this;
		}
        
		internal SelectBuilder AddOrderByClause(OrderByClauseBuilder orderByClauseBuilder)
		{
			_orderByClauseBuilder = orderByClauseBuilder;
			return this;
		}


		internal SelectBuilder AddGroupByClause(GroupByClauseBuilder groupByBuilder)
		{
			_groupByBuilder = groupByBuilder;
			return this;
		}

		internal SelectBuilder AddHavingClause(HavingClauseBuilder havingBuilder)
		{
			_havingBuilder = havingBuilder;
			return this;
		}

		/// <summary>
		/// C# evaluates the arguments left to right, so build fills the loader builder before
		/// builder.Build reads it.
		/// </summary>
		internal virtual SelectQueryData Build()
		{
			OuterTableMap tableMap = _tableMapFactory.Create();
			LoaderInformationBuilder builder = new LoaderInformationBuilder(tableMap);
			return new SelectQueryData(build(builder, tableMap, _projectedColumns, _isDistinct), builder.Build());
		}

		internal SelectQueryData BuildCountQuery()
		{
			if (_projectedColumns == null || _projectedColumns.Any() == false)
			{
				throw new QueryBuildingException("Cannot generate a count query with no projected columns defined.");
			}
			// Counts over the first projected column only. The distinct flag goes to the count
			// function, while the outer query is always built with distinct off. The function's
			// alias is cleared.
			CountFunction countFunction = new CountFunction(_projectedColumns.First(), _isDistinct){Alias = null};
			OuterTableMap tableMap = _tableMapFactory.Create();
			LoaderInformationBuilder builder = new LoaderInformationBuilder(tableMap);
			return new SelectQueryData(build(builder, tableMap, new List<DatabaseColumn>{countFunction}, false), builder.Build());
		}

		/// <summary>
		/// A subquery resolves names through a map chained to the caller's map and contributes no
		/// loader information.
		/// </summary>
		public ISelectQuery BuildSubQuery(TableMap outerTableMap)
		{
			TableMap tableMap = _tableMapFactory.Create(outerTableMap);
			// The null-conditional call yields null when no order-by builder is set, so only a
			// non-empty ORDER BY brings in the row-count requirement.
			if (_orderByClauseBuilder?.Any() == true)
			{
				if (!_maxRowCount.HasValue)
				{
					throw new QueryBuildingException("The ORDER BY clause is invalid in subqueries without a TOP clause.");
				}
			}
            
			return build(LoaderInformationBuilder.Empty, tableMap, _projectedColumns, _isDistinct);
		}
        
		/// <summary>
		/// This is the other FROM source besides AddTable. Exactly one of the two must be set by
		/// the time build runs.
		/// </summary>
		internal void SetInlineView(InlineViewBuilder inlineView)
		{
			_inlineView = inlineView;
		}

		/// <summary>
		/// The order of steps matters. The FROM strategy registers its table in the map before join
		/// aliases are assigned, and joins are in the map before the select list is aliased,
		/// because aliasing looks tables up in that map. The where, having and order-by parts are
		/// built last, against the complete map.
		/// </summary>
		private SelectQuery build(ILoaderInformationBuilder builder, TableMap tableMap, IEnumerable<DatabaseColumn> columns, bool isDistinct)
		{
			IEnumerable<DatabaseColumn> projectedColumns = columns;
			IFromClauseStrategy fromClauseStrategy;
			InlineView inlineView = null;

			if (_table != null && _inlineView != null)
			{
				throw new QueryBuildingException("Only a table or an inline view can be configured for the FROM clause.");
			}

			if (_table != null)
			{
				builder.SetTable(_table);
				fromClauseStrategy = new FromTableStrategy(_table, _alias);
			}
			else if (_inlineView != null)
			{
				inlineView = _inlineView.Build();
				// For an inline view, the loader builder receives the view's alias in place of a
				// table.
				builder.SetInlineViewAlias(inlineView.AliasedTable.Alias);
				InlineViewStrategy strategy = new InlineViewStrategy(inlineView);
				// With an inline view and no explicit columns, the select list defaults to the
				// columns the strategy derives from the view.
				if (projectedColumns == null || projectedColumns.Any() == false)
				{
					projectedColumns = strategy.CreateProjectedColumns();
				}
				fromClauseStrategy = strategy;
			}
			else
			{
				throw new QueryBuildingException("FROM clause cannot be processed because it is missing required metadata.");
			}

			// The select list is checked after that default is applied, so an inline view may
			// supply the columns itself.
			validateProjectedColumns(projectedColumns);
			validateMaxRowCount();

			builder.SetFromClauseStrategy(fromClauseStrategy);
			fromClauseStrategy.UpdateTableMap(tableMap);

			List<JoinClause> joinClauses = generateJoinClauses(tableMap);
			builder.SetJoinClauses(joinClauses);

			List<IProjectedColumn> projectableColumns = new List<IProjectedColumn>();
			List<DatabaseColumn> aliasedColumns = new List<DatabaseColumn>();
			processSelectList(projectedColumns, tableMap, projectableColumns, builder, aliasedColumns);

			IEnumerable<IDatabaseColumn> groupByColumns = getGroupByColumns(projectableColumns, aliasedColumns, tableMap);
			// Unions are checked against the select list before processing, not against the
			// aliased columns.
			IEnumerable<UnionClause> unionClauses = getUnionClauses(projectedColumns);

			// An unset max row count is passed as 0. Validation ensures that any value that was
			// set is at least 1, so 0 only ever means none was set. Table is null when an inline
			// view is the source.
			return new SelectQuery
			{
				ProjectedColumns = projectableColumns,
				Table = _table?.GetTableDefinition(),
				Alias = fromClauseStrategy.GetAlias(),
				MaxRowCount = _maxRowCount.HasValue ? _maxRowCount.Value : 0,
				IsDistinct = isDistinct,
				WhereClause = _whereClauseBuilder?.Build(tableMap),
				GroupByColumns = groupByColumns,
				HavingClause = _havingBuilder?.Build(tableMap),
				OrderByItems = _orderByClauseBuilder?.Build(tableMap, projectedColumns.ToList()),
				JoinClauses = joinClauses,
				InlineView = inlineView,
				UnionClauses = unionClauses
			};
		}

		/// <summary>
		/// Returns null rather than an empty list when no union was added. Each union is built and
		/// validated against this query's select list.
		/// </summary>
		private IEnumerable<UnionClause> getUnionClauses(IEnumerable<DatabaseColumn> projectedDatabaseColumns)
		{
			List<UnionClause> unions = null;
			if (_unionClauses != null)
			{
				unions = new List<UnionClause>();
				foreach (UnionBuilder union in _unionClauses)
				{
					unions.Add(union.Build(projectedDatabaseColumns));
				}
			}
			return unions;
		}

		/// <summary>
		/// Aliases each column through the table map, fills the two output lists in the same order,
		/// and reports each column to the loader builder. Columns whose header occurs two or more
		/// times use the duplicate-aware aliasing; for example, two columns both headed Id take
		/// that path while a lone Name column does not. The comparer set then throws if two
		/// processed columns still match on every compared property.
		/// </summary>
		private static void processSelectList(IEnumerable<DatabaseColumn> columns, TableMap tableMap, List<IProjectedColumn> projectedColumns, ILoaderInformationBuilder builder, List<DatabaseColumn> aliasedColumns)
		{
			HashSet<DatabaseColumn> comparer = new HashSet<DatabaseColumn>(_comparer);

			//find the duplicate columns
			List<string> duplicates = columns.GroupBy(z => z.Header).Where(grp => grp.Count() > 1).Select(s => s.Key).ToList();

			foreach (DatabaseColumn column in columns)
			{
				DatabaseColumn processedColumn = duplicates.Contains(column.Header) ? tableMap.GetAliasedProjectedDuplicateColumn(column) : tableMap.GetAliasedProjectedColumn(column);
				if (comparer.Add(processedColumn) == false)
				{
					throw new InvalidOperationException(StringFormatter.Invariant("Column '{0}.{1}' with alias '{2}' appears in select list multiple times", processedColumn.TableDefinition.TableName, processedColumn.Name, processedColumn.Alias ?? "<null>"));
				}

				// Case statements also have the columns inside their branches aliased against the
				// same map.
				if (processedColumn is CaseStatement statement)
				{
					statement.AliasColumns(new CaseExpressionAliasVisitor(tableMap));
				}

				if (processedColumn is IProjectedColumn projectedColumn)
				{
					projectedColumns.Add(projectedColumn);
					aliasedColumns.Add(processedColumn);

					builder.AddProjectedColumn(processedColumn);
				}
				else
				{
					throw new InvalidOperationException("Column of type " + processedColumn.GetType().Name + " does not implement IProjectedColumn");
				}
			}
		}

		private static void validateProjectedColumns(IEnumerable<DatabaseColumn> projectedColumns)
		{
			if (projectedColumns == null || projectedColumns.Any() == false) throw new ArgumentException("At least one column must be projected");
		}

		private void validateMaxRowCount()
		{
			if (_maxRowCount <= 0)
				throw new ArgumentException("MaxRowCount must be a positive number.");
		}

		private List<JoinClause> generateJoinClauses(TableMap tableMap)
		{
			// Stays null when no joins were added. Otherwise every builder updates its alias
			// before any of them is built.
			List<JoinClause> joinClauses = null;
			if (_joinClauses != null)
			{
				joinClauses = new List<JoinClause>();
				foreach (JoinClauseBuilder builder in _joinClauses)
				{
					builder.UpdateTableAlias(tableMap);
				}

				// we do this two step process of aliases first, then dependent tables and join clauses in order to know what would
				// possibly be an alias in the select list and update the table accordingly.
				foreach (JoinClauseBuilder builder in _joinClauses)
				{
					joinClauses.Add(builder.Build(tableMap));
				}
			}
			return joinClauses;
		}

		/// <summary>
		/// An explicit GROUP BY builder takes precedence; otherwise a grouping is inferred from the
		/// projected columns.
		/// </summary>
		private IEnumerable<IDatabaseColumn> getGroupByColumns(IEnumerable<IProjectedColumn> projectedColumns, IEnumerable<DatabaseColumn> selectList, TableMap tableMap)
		{
			if (_groupByBuilder != null)
			{
				return _groupByBuilder.Build(tableMap, selectList);
			}
			return generateImplicitGroupByClause(projectedColumns);
		}

		/// <summary>
		/// The visitor walks every projected column. When it reports no function columns the result
		/// is null, meaning no GROUP BY; otherwise its collected grouping columns are returned.
		/// </summary>
		private static IEnumerable<IDatabaseColumn> generateImplicitGroupByClause(IEnumerable<IProjectedColumn> projectedColumns)
		{
			GroupByColumnVisitor visitor = new GroupByColumnVisitor();
			foreach (IProjectedColumn projectedColumn in projectedColumns)
			{
				projectedColumn.Accept(visitor);
			}

			if (!visitor.ContainsFunctionColumns)
			{
				return null;
			}
			return visitor.GroupByColumns;
		}

		/// <summary>
		/// An empty queue returns this same instance. Otherwise MemberwiseClone shares every field
		/// with the original, so each part that holds parameters gets its own copy. The parts take
		/// values from the one queue in a fixed order: select list, inline view, joins in order,
		/// where, then having. Changing this order changes which value lands where.
		/// </summary>
		internal SelectBuilder CopyWithConstantValues(Queue<object> dynamicParameters)
		{
			if (dynamicParameters.Count == 0) return this;

			SelectBuilder copy = (SelectBuilder)this.MemberwiseClone();

			processSelectListWithDynamicParameters(dynamicParameters, copy);

			if (_inlineView != null)
			{
				copy._inlineView = _inlineView.CopyWithConstantValues(dynamicParameters);
			}

			if (_joinClauses != null && _joinClauses.Count > 0)
			{
				List<JoinClauseBuilder> joinClauses = new List<JoinClauseBuilder>();
				foreach (JoinClauseBuilder joinClauseBuilder in _joinClauses)
				{
					joinClauses.Add(joinClauseBuilder.CopyWithConstantValues(dynamicParameters));
				}
				copy._joinClauses = joinClauses;
			}

			if (_whereClauseBuilder != null)
			{
				copy._whereClauseBuilder = _whereClauseBuilder.CopyWithConstantValues(dynamicParameters);
			}

			if (_havingBuilder != null)
			{
				copy._havingBuilder = _havingBuilder.CopyWithConstantValues(dynamicParameters);
			}

			return copy;
		}

		ISubQueryBuilder ISubQueryBuilder.CopyWithConstantValues(Queue<object> dynamicParameters)
		{
			return CopyWithConstantValues(dynamicParameters);
		}

		private void processSelectListWithDynamicParameters(Queue<object> dynamicParameters, SelectBuilder copy)
		{
			// The list is rebuilt only when at least one simple or searched case statement is
			// present. All other columns keep their original objects and positions.
			if (_projectedColumns != null && _projectedColumns.Any(z => z is SimpleCaseStatement || z is SearchedCaseStatement))
			{
				List<DatabaseColumn> projectedList = new List<DatabaseColumn>();
				foreach (DatabaseColumn projectedColumn in _projectedColumns)
				{
					if (projectedColumn is SimpleCaseStatement simpleCase)
					{
						projectedList.Add((DatabaseColumn)simpleCase.CopyWithConstantValues(dynamicParameters));
						continue;
					}
					if (projectedColumn is SearchedCaseStatement searchedCase)
					{
						projectedList.Add((DatabaseColumn)searchedCase.CopyWithConstantValues(dynamicParameters));
						continue;
					}
					projectedList.Add(projectedColumn);
				}
				copy._projectedColumns = projectedList;
			}
		}
	}
}
