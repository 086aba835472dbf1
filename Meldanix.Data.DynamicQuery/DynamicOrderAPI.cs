/*
 * Builds one ORDER BY item: the direction is fixed at construction, Column or ColumnNumber picks
 * what to sort by, and End builds the item into a new clause builder wrapped in an Order.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.DynamicQuery
{
	internal class DynamicOrderAPI : IDynamicJoinColumn<IDynamicPostSort>,
		IDynamicPostSort,
		IEndOrderBy,
		IDynamicSort
	{
		private FluentOrderByItemBuilder _fluentOrderByBuilder;

		internal DynamicOrderAPI(OrderType orderType)
		{
			_fluentOrderByBuilder = new FluentOrderByItemBuilder(orderType);
		}

		public IDynamicPostSort Column(DatabaseColumn column)
		{
			_fluentOrderByBuilder.SetDatabaseColumn(column);
			return this;
		}

		public IDynamicPostSort Column(string tableAlias, DatabaseColumn column)
		{
			DatabaseColumn col = DatabaseColumn.Create(tableAlias, column);
			_fluentOrderByBuilder.SetDatabaseColumn(col);
			return this;
		}

		/// <summary>
		/// Sorts by column position instead of a named column.
		/// </summary>
		public IDynamicPostSort ColumnNumber(int index)
		{
			_fluentOrderByBuilder.SetOrdinal(index);
			return this;
		}

		public Order End
		{
			get
			{
				// Each read of End builds a fresh clause, so reading it twice gives two separate
				// Order objects.
				var orderByClauseBuilder = new OrderByClauseBuilder();
				_fluentOrderByBuilder.Build(orderByClauseBuilder);
				return new Order(orderByClauseBuilder);
			}
		}
	}
}
