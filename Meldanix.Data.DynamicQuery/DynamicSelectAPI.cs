/*
 * Builds the SELECT part of a dynamic query: the constructor creates the select builder,
 * optionally marked DISTINCT, and holds the requested columns until a From step adds a table or
 * inline view. From projects the held columns and then clears them, and End wraps the builder in a
 * Select.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Utils;
using System.Collections.Generic;

namespace Meldanix.Data.DynamicQuery
{
	internal class DynamicSelectAPI : IEndSelect, IDynamicSpecificColumns
	{
		private SelectBuilder _selectBuilder;
		/// <summary>
		/// Kept only until the first From call projects them.
		/// </summary>
		private IEnumerable<DatabaseColumn> _projectColumns;

		internal DynamicSelectAPI(bool isDistinct = false)
		{
			_selectBuilder = new SelectBuilder(new TableMapFactory(Logger.Instance));
			if (isDistinct)
			{
				_selectBuilder.SetIsDistinct();				
			}
		}

		internal DynamicSelectAPI(IEnumerable<DatabaseColumn> projectedColumns, bool isDistinct)
			: this(isDistinct)
		{
			_projectColumns = projectedColumns;
		}

		public Select End
		{
			get
			{
				return new Select(_selectBuilder);
			}
		}

		public IEndSelect From<T>(string alias = null) where T : DataObject, new()
		{
			var dataObject = new T();

			_selectBuilder.AddTable(dataObject, alias: alias);

			AddColumnsAndJoins(dataObject);

			return this;
		}

		public IEndSelect From(DataObject dataObject, string alias = null)
		{		
			_selectBuilder.AddTable(dataObject, alias: alias);

			AddColumnsAndJoins(dataObject);			

			return this;
		}

		/// <summary>
		/// The query must be a SelectAPI for the cast to succeed; the held columns are projected as
		/// given, with no dual-table handling.
		/// </summary>
		public IEndSelect From(IQuery query, string tableAlias)
		{
			var q = (SelectAPI)query;
			var inlineViewBldr = new InlineViewBuilder();
			inlineViewBldr.SetQuery(q.SelectBuilder)
						  .SetAlias(tableAlias);

			_selectBuilder.SetInlineView(inlineViewBldr);
			_selectBuilder.AddProjectedColumns(_projectColumns);
			_projectColumns = null;
			return this;
		}
		
		/// <summary>
		/// For a dual-table keyword object, adds keyword value columns and an inner join equating
		/// the keyword table's first column with the object's second column. The case-sensitive
		/// column is added too only when case-sensitive search is off and the data is mixed case.
		/// </summary>
		internal void AddColumnsAndJoins(DataObject dataObject)
		{
			//If we are a dual table, we need to add columns and append the join
			IEnumerable<DatabaseColumn> columns = _projectColumns;

			var dynamicKeywordTable = dataObject as IDynamicKeywordObject;

			if (dynamicKeywordTable != null && dynamicKeywordTable.IsDualTable)
			{
				// A new list, so adding the keyword columns leaves the caller's collection
				// unchanged.
				var lcol = new List<DatabaseColumn>(_projectColumns);
				bool csEnabled = dynamicKeywordTable.CaseSensitiveSearchEnabled;
				bool isMixedCase = dynamicKeywordTable.IsMixedCase;
				var dualTable = dynamicKeywordTable.KeywordTable;
				if (csEnabled || !isMixedCase)
				{
					lcol.Add(DatabaseColumn.Create("keyvaluechar", dualTable.TableDefinition));
				}
				else
				{
					lcol.Add(DatabaseColumn.Create("keyvaluechar", dualTable.TableDefinition));
					lcol.Add(DatabaseColumn.Create("keyvaluecharcs", dualTable.TableDefinition));
				}
				columns = lcol;

				DatabaseColumn lhs = DatabaseColumn.Create(dualTable.TableDefinition.Columns[0].ColumnName, dualTable.TableDefinition);
				DatabaseColumn rhs = DatabaseColumn.Create(dynamicKeywordTable.TableDefinition.Columns[1].ColumnName,  dynamicKeywordTable.TableDefinition);
				// Unlike the join in DynamicJoinAPI, this one has no alias and is always inner.
				JoinClauseBuilder jb = new JoinClauseBuilder(dualTable, null, InternalJoinType.Inner, Logger.Instance);
				jb.AddEqualsColumnCondition(lhs, rhs);
				_selectBuilder.AddJoinClause(jb);
			}

			_selectBuilder.AddProjectedColumns(columns);
			_projectColumns = null;
		}
	}
}
