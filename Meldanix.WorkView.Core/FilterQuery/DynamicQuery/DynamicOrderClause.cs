/*
 * Holds the sort direction of one ordered item in a dynamic query. The direction is fixed by the
 * constructor and only read afterwards, while the table, column and alias come from DynamicClass.
 */
using Meldanix.Data;
using Meldanix.WorkView.FilterQuery.DynamicQuery;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal abstract class DynamicOrderClause
        : DynamicClass, IDynamicOrderClause
    {
        /// <summary>
        /// Order type
        /// </summary>
        private OrderType _order;

        public DynamicOrderClause(OrderType order)
        {
            this._order = order;
        }

        /// <summary>
        /// order type
        /// </summary>
        public OrderType OrderType
        {
            get
            {
                return _order;
            }
        }
    }
}
