/*
 * Builds one join condition apart from any join: the constructor fixes the left column, Equals
 * records the operator, Column or ConstantValue sets the right side, and End wraps this object in
 * a JoinCondition. Nothing is written to a join clause until MergeInto runs, which happens when
 * the condition is passed to a join's Condition step.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DynamicQuery
{
	internal class DynamicJoinConditionAPI : IDynamicJoinCondOperator, IDynamicPostRHSJoinCond, IEndJoinCondition, IDynamicJoinColumn<IDynamicPostRHSJoinCond>, IDynamicRHSJoinCond
	{
		private FluentJoinClauseBuilder _fluentBuilder;

		internal DynamicJoinConditionAPI(DatabaseColumn databaseColumn)
		{
			_fluentBuilder = new FluentJoinClauseBuilder(databaseColumn);
		}

		#region IDynamicJoinCondOperator Implementation
		IDynamicRHSJoinCond IDynamicJoinCondOperator.Equals
		{
			get
			{
				_fluentBuilder.AddOperator(Operator.Equal);
				return this;
			}
		}
		#endregion IDynamicJoinCondOperator Implementation

		#region IDynamicJoinColumn Implementation
		public IDynamicPostRHSJoinCond Column(DatabaseColumn databaseColumn)
		{
			_fluentBuilder.SetColumn(databaseColumn);
			return this;
		}

		public IDynamicPostRHSJoinCond Column(string tableAlias, DatabaseColumn databaseColumn)
		{
			_fluentBuilder.SetColumn(DatabaseColumn.Create(tableAlias, databaseColumn));
			return this;
		}
		#endregion IDynamicJoinColumn Implementation

		#region IDynamicRHSJoinCond Implementation
		public IDynamicPostRHSJoinCond ConstantValue(object constval)
		{
			_fluentBuilder.SetConstantValue(constval);
			return this;
		}
		#endregion IDynamicRHSJoinCond Implementation

		#region IDynamicPostRHSJoinCond Implementation
		/// <summary>
		/// Sets nothing; the right side stays whatever Column or ConstantValue set.
		/// </summary>
		public IDynamicPostRHSJoinCond Value
		{
			get
			{
				return this;
			}
		}

		#endregion IDynamicPostRHSJoinCond Implementation

		#region IEndJoinCondition Implementation
		public JoinCondition End
		{ 
			get
			{
				// The JoinCondition keeps a reference to this object, so later calls on the chain
				// still change what is merged.
				return new JoinCondition(this);
			}
		}
		#endregion IEndJoinCondition Implementation

		internal void MergeInto(JoinClauseBuilder joinClauseBuilder)
		{
			_fluentBuilder.Build(joinClauseBuilder);
		}
	}
}
