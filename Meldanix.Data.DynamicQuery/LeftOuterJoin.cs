/*
 * Supplies the left outer join entry points, matching the inner-join ones but passing the left
 * outer join type.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Data.DynamicQuery
{
	public static class LeftOuterJoin
	{
		public static IDynamicStartJoinCondition With<T>(string alias = null) where T : DataObject, new()
		{
			return new DynamicJoinAPI(new T(), InternalJoinType.LeftOuter, alias);
		}

		/// <summary>
		/// Unlike the inner-join overload, the data object is not checked for null here.
		/// </summary>
		public static IDynamicStartJoinCondition With(DataObject dataObject, string alias = null)
		{
			return new DynamicJoinAPI(dataObject, InternalJoinType.LeftOuter, alias);
		}

		public static IDynamicStartJoinCondition With(IQuery query, string tableAlias)
		{
			Guard.VerifyArgumentNotNull(query);
			Guard.StringIsNotNullOrEmpty(tableAlias, nameof(tableAlias));

			// The query must be a SelectAPI; it becomes an inline view whose alias is also the
			// join's alias.
			return new DynamicJoinAPI(new InlineViewBuilder()
											.SetQuery(((SelectAPI)query).SelectBuilder)
											.SetAlias(tableAlias)
											.Build(),
									  InternalJoinType.LeftOuter,
									  tableAlias);
		}
	}
}
