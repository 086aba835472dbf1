/*
 * Builds one JOIN clause through a fluent chain in which each step returns this same object, typed
 * as the interface allowed next. A first Column call starts a condition for the left side, an
 * operator step records the comparison, and a Value, ConstantValue or right-side Column step
 * writes the finished condition into the shared JoinClauseBuilder; And, Or and scope steps write
 * straight into that builder. Joining a dual-table keyword object adds a second, implicit join
 * clause. ConfigureOnSelect hands both clauses to a SelectBuilder when the dynamic query compiles.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;
using System;
using System.Collections.Generic;

namespace Meldanix.Data.DynamicQuery
{
	internal class DynamicJoinAPI : Join,
		IDynamicJoin,
		IDynamicStartJoinCondition,
		IDynamicJoinColumn<IDynamicJoinOperator>,
		IDynamicRHSJoin,
		IDynamicJoinColumn<IDynamicPostRHSJoin>,
		IDynamicJoinOperator,
		IDynamicPostRHSJoin,
		IDynamicJoinConnector,
		IEndJoin,
		IDynamicJoinEndScopedConstraint,
		IDynamicJoinCondition,
		IDynamicJoinBeginScope,
		IDynamicJoinBeginScopedConstraint
	{
		/// <summary>
		/// Holds the condition being chained, so operator and right-side steps need an earlier
		/// left-side Column call; End sets it back to null.
		/// </summary>
		private FluentJoinClauseBuilder _fluentJoinClauseBuilder;
		private JoinClauseBuilder _joinClauseBuilder;

		/// <summary>
		/// Stays null unless the joined object is a dual-table keyword object; ConfigureOnSelect
		/// adds it after the main join.
		/// </summary>
		private JoinClauseBuilder _implicitJoinBuilder;

		/// <summary>
		/// Set by the first AddParameters call; when present, the join clause is added as a copy
		/// built with these values as its constants.
		/// </summary>
		private object[] _dynamicParameters;

		internal DynamicJoinAPI(InlineView inlineView, InternalJoinType internalJoinType, string tableAlias = null)
		{
			_joinClauseBuilder = new JoinClauseBuilder(inlineView, tableAlias, internalJoinType, Logger.Instance);
		}

		internal DynamicJoinAPI(DataObject dataObject, InternalJoinType internalJoinType, string alias)
		{
			_joinClauseBuilder = new JoinClauseBuilder(dataObject, alias, internalJoinType, Logger.Instance);
			_implicitJoinBuilder = GetImplicitJoinClause(dataObject, internalJoinType, alias);
		}

		/// <summary>
		/// Returns null for any object that is not a dual-table keyword object. Otherwise joins its
		/// keyword table under a generated alias, equating the object's second column, under the
		/// caller's alias, with the keyword table's first column.
		/// </summary>
		internal static JoinClauseBuilder GetImplicitJoinClause(DataObject dataObject, InternalJoinType internalJoinType, string alias)
		{
			JoinClauseBuilder rtn = null;
			IDynamicKeywordObject keywordObject = dataObject as IDynamicKeywordObject;
			if (keywordObject != null && keywordObject.IsDualTable)
			{				
				DynamicDualTableObject dualTable = keywordObject.KeywordTable;
				string actualAlias = generateKeyTableAlias(alias, keywordObject);
				DatabaseColumn lhs = DatabaseColumn.Create(actualAlias,
							DatabaseColumn.Create(dualTable.TableDefinition.Columns[0].ColumnName, dualTable.TableDefinition));
				DatabaseColumn rhs = DatabaseColumn.Create(alias,
							DatabaseColumn.Create(keywordObject.TableDefinition.Columns[1].ColumnName, keywordObject.TableDefinition));
				rtn = new JoinClauseBuilder(dualTable, actualAlias, internalJoinType, Logger.Instance);
				rtn.AddEqualsColumnCondition(rhs, lhs);
			}
			
			return rtn;
		}

		/// <summary>
		/// A trailing digit is kept as an index only when the alias contains an underscore:
		/// instance 42 with alias "kw_3" gives "kt42_3", while "kw3" gives "kt42". A null alias
		/// gives null.
		/// </summary>
		private static string generateKeyTableAlias(string alias, IDynamicKeywordObject dynamicKeywordTable)
		{
			string alias2 = null;

			if (alias != null)
			{
				long instanceId = dynamicKeywordTable.InstanceID;

				string idxSuffix = String.Empty;

				if (alias.Contains("_"))
				{
					char lastChar = alias[alias.Length - 1];

					if (Char.IsDigit(lastChar))
					{
						// Only the last character is kept, so "kw_12" yields "_2", not "_12".
						idxSuffix = "_" + lastChar;
					}
				}

				//We need to construct a new unique instance of a dual table each time we join against it.  Build alias based upon the instanceID 
				alias2 = String.Concat("kt", instanceId, idxSuffix);
			}

			return alias2;
		}

		#region IDynamicJoinColumn<IDynamicJoinOperator> Implementation

		/// <summary>
		/// Replaces any condition left from earlier in the chain with a new one whose left side is
		/// this column.
		/// </summary>
		IDynamicJoinOperator IDynamicJoinColumn<IDynamicJoinOperator>.Column(DatabaseColumn column)
		{
			Guard.VerifyArgumentNotNull(column);

			_fluentJoinClauseBuilder = new FluentJoinClauseBuilder(column);
			return this;
		}

		IDynamicJoinOperator IDynamicJoinColumn<IDynamicJoinOperator>.Column(string tableAlias, DatabaseColumn column)
		{
			return ((IDynamicJoinColumn<IDynamicJoinOperator>)this).Column(DatabaseColumn.Create(tableAlias, column));
		}

		#endregion IDynamicJoinColumn<IDynamicJoinOperator> Implementation

		IDynamicJoinBeginScope IDynamicStartJoinCondition.On
		{
			get { return this; }
		}

		#region IDynamicRHSJoin Implementation

		/// <summary>
		/// Completes the pending condition from what its builder already holds, with no right-side
		/// argument.
		/// </summary>
		IDynamicPostRHSJoin IDynamicRHSJoin.Value
		{
			get
			{
				_fluentJoinClauseBuilder.Build(_joinClauseBuilder);
				return this;
			}
		}

		IDynamicPostRHSJoin IDynamicRHSJoin.ConstantValue(object constval)
		{
			Guard.VerifyArgumentNotNull(constval);

			_fluentJoinClauseBuilder.Build(constval, _joinClauseBuilder);
			return this;
		}
		#endregion IDynamicRHSJoin Implementation

		#region IDynamicPostRHSJoin Implementation

		/// <summary>
		/// Right-side column: turns the pending left column and operator into a column-to-column
		/// condition in the join clause.
		/// </summary>
		IDynamicPostRHSJoin IDynamicJoinColumn<IDynamicPostRHSJoin>.Column(DatabaseColumn column)
		{
			_fluentJoinClauseBuilder.Build(column, _joinClauseBuilder);
			return this;
		}

		IDynamicPostRHSJoin IDynamicJoinColumn<IDynamicPostRHSJoin>.Column(string tableAlias, DatabaseColumn column)
		{
			return ((IDynamicJoinColumn<IDynamicPostRHSJoin>)this).Column(DatabaseColumn.Create(tableAlias, column));
		}
		#endregion IDynamicPostRHSJoin Implementation

		#region IDynamicJoinOperator Implementation

		/// <summary>
		/// Each operator only records its comparison; nothing reaches the join clause until a right
		/// side is given.
		/// </summary>
		IDynamicRHSJoin IDynamicJoinOperator.Equals
		{
			get
			{
				_fluentJoinClauseBuilder.AddOperator(Operator.Equal);
				return this;
			}
		}

		IDynamicRHSJoin IDynamicJoinOperator.GreaterThanEquals
		{
			get
			{
				_fluentJoinClauseBuilder.AddOperator(Operator.GreaterThanEqual);
				return this;
			}
		}

		IDynamicRHSJoin IDynamicJoinOperator.LessThanEquals
		{
			get
			{
				_fluentJoinClauseBuilder.AddOperator(Operator.LessThanEqual);
				return this;
			}
		}

		IDynamicRHSJoin IDynamicJoinOperator.LessThan
		{
			get
			{
				_fluentJoinClauseBuilder.AddOperator(Operator.LessThan);
				return this;
			}
		}

		IDynamicRHSJoin IDynamicJoinOperator.GreaterThan
		{
			get
			{
				_fluentJoinClauseBuilder.AddOperator(Operator.GreaterThan);
				return this;
			}
		}

		IDynamicRHSJoin IDynamicJoinOperator.NotEquals
		{
			get
			{
				_fluentJoinClauseBuilder.AddOperator(Operator.NotEqual);
				return this;
			}
		}

		IDynamicRHSJoin IDynamicJoinOperator.Like
		{
			get
			{
				_fluentJoinClauseBuilder.AddOperator(Operator.Like);
				return this;
			}
		}
		#endregion IDynamicJoinOperator Implementation

		#region IEndJoin Implementation

		/// <summary>
		/// Clears the pending condition; what was written to the join clause builder stays.
		/// </summary>
		Join IEndJoin.End
		{
			get { _fluentJoinClauseBuilder = null; return this; }
		}

		#endregion IEndJoin Implementation

		#region IDynamicJoinConnector Implementation
		/// <summary>
		/// Connectors and scope markers are written in the order the chain calls them, between the
		/// conditions around them.
		/// </summary>
		IDynamicJoinBeginScope IDynamicJoinConnector.And
		{
			get
			{
				_joinClauseBuilder.AddAndConnector();
				return this;
			}
		}

		IDynamicJoinBeginScope IDynamicJoinConnector.Or
		{
			get
			{
				_joinClauseBuilder.AddOrConnector();
				return this;
			}
		}
		#endregion IDynamicJoinConnector Implementation

		#region IDynamicJoinBeginScopedConstraint Implementation
		IDynamicJoinBeginScope IDynamicJoinBeginScopedConstraint.BeginScope
		{
			get
			{
				_joinClauseBuilder.AddBeginScope();
				return this;
			}
		}
		#endregion IDynamicJoinBeginScopedConstraint Implementation

		IDynamicPostRHSJoin IDynamicJoinEndScopedConstraint.EndScope
		{
			get
			{
				_joinClauseBuilder.AddEndScope();
				return this;
			}
		}

		#region IDynamicJoinCondition Implementation
		/// <summary>
		/// Writes a separately built condition into this join's clause without touching the pending
		/// one.
		/// </summary>
		IDynamicPostRHSJoin IDynamicJoinCondition.Condition(JoinCondition cond)
		{
			Guard.VerifyArgumentNotNull(cond);

			cond.MergeInto(_joinClauseBuilder);
			return this;
		}

		#endregion IDynamicJoinCondition Impemenation

		/// <summary>
		/// The main join is added before the implicit dual-table join, so the keyword table joins
		/// after the object it links to.
		/// </summary>
		internal void ConfigureOnSelect(SelectBuilder selectBuilder)
		{
			if (_dynamicParameters != null)
			{
				selectBuilder.AddJoinClause(_joinClauseBuilder.CopyWithConstantValues(new Queue<object>(_dynamicParameters)));
			}
			else
			{
				selectBuilder.AddJoinClause(_joinClauseBuilder);
			}
			if (_implicitJoinBuilder != null)
			{
				selectBuilder.AddJoinClause(_implicitJoinBuilder);
			}
		}

		/// <summary>
		/// Only the first call takes effect; later calls are ignored once values are stored.
		/// </summary>
		public override void AddParameters(params object[] parameters)
		{
			if (_dynamicParameters == null)
			{
				_dynamicParameters = parameters;
			}
		}
	}
}
