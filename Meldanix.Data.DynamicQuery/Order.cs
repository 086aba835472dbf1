/*
 * Holds one finished ORDER BY clause; AscendingBy and DescendingBy each return a new sort builder
 * whose End produces an Order, and a dynamic query merges several in the order they were added.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.DynamicQuery
{
	public sealed class Order
	{
		internal OrderByClauseBuilder OrderByClauseBuilder { get; }

		public static IDynamicSort AscendingBy
		{
			get { return new DynamicOrderAPI(OrderType.Ascending); }
		}

		public static IDynamicSort DescendingBy
		{
			get { return new DynamicOrderAPI(OrderType.Descending); }
		}

		internal Order(OrderByClauseBuilder orderByBuilder)
		{
			OrderByClauseBuilder = orderByBuilder;
		}
	}
}
