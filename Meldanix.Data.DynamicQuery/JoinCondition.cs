/*
 * Wraps a finished stand-alone join condition; Column starts building one, and MergeInto writes it
 * into a join clause when a join's Condition step receives it.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.DynamicQuery
{
	public sealed class JoinCondition
	{
		private readonly DynamicJoinConditionAPI _dynamicJoinCondition;

		internal JoinCondition(DynamicJoinConditionAPI dynamicJoinCondition)
		{
			_dynamicJoinCondition = dynamicJoinCondition;
		}
		
		public static IDynamicJoinCondOperator Column(DatabaseColumn column)
		{
			return new DynamicJoinConditionAPI(column);
		}

		internal void MergeInto(JoinClauseBuilder joinClauseBuilder)
		{
			_dynamicJoinCondition.MergeInto(joinClauseBuilder);
		}		
	}
}
