/*
 * Gives every dynamic join a common base and supplies the inner-join entry points. Each With
 * overload creates a DynamicJoinAPI for a data object type, a data object or a query used as an
 * inline view, and returns it at the step where the ON condition starts.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Data.DynamicQuery
{
	public abstract class Join : IDynamicJoin
	{
		/// <summary>
		/// Does nothing here; DynamicJoinAPI overrides it to store constant values.
		/// </summary>
		public virtual void AddParameters(params object[] parameters)
		{
		}
	}

	public static class InnerJoin
	{
		public static IDynamicStartJoinCondition With<T>(string alias = null) where T : DataObject, new()
		{
			return new DynamicJoinAPI(new T(), InternalJoinType.Inner, alias);
		}

		public static IDynamicStartJoinCondition With(DataObject dataObject, string alias = null)
		{
			Guard.VerifyArgumentNotNull(dataObject);
			return new DynamicJoinAPI(dataObject, InternalJoinType.Inner, alias);
		}

		public static IDynamicStartJoinCondition With(IQuery query, string tableAlias)
		{
			Guard.VerifyArgumentNotNull(query);
			Guard.StringIsNotNullOrEmpty(tableAlias, nameof(tableAlias));

			// The query must be a SelectAPI; its select builder becomes an inline view named by
			// the alias, which is also the join's alias.
			return new DynamicJoinAPI(new InlineViewBuilder()
											.SetQuery(((SelectAPI)query).SelectBuilder)
											.SetAlias(tableAlias)
											.Build(), InternalJoinType.Inner, tableAlias);
		}
	}
}
