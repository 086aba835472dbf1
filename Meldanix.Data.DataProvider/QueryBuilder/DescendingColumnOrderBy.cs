using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// Orders data by a column in descending order.
    /// </summary>
    public class DescendingColumnOrderBy : IOrderByItem
    {

        /// <summary>
        /// Constructs the order by with the provided column.
        /// </summary>
        /// <param name="orderBycolumn">The column to provide descending order by.</param>
        public DescendingColumnOrderBy(IProjectedColumn orderBycolumn)
        {
            // The column is set once and never changes; equality and hash code depend on it alone.
            OrderByColumn = orderBycolumn;
        }

        /// <summary>
        /// Gets the column that the data will ordered by.
        /// </summary>
        public IProjectedColumn OrderByColumn { get; }

        /// <summary>
        /// Dispatches the current object to the visitor provided.
        /// </summary>
        /// <param name="visitor">The visitor that will visit the current concrete item.</param>
        public void Accept(IOrderByItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, "visitor");
            visitor.Visit(this);
        }

        /// <inheritdoc/>
        public bool Equals(IOrderByItem other)
        {
            // Direction is carried by the type: an ascending item on the same column fails this
            // cast and is never equal.
            return Equals(other as DescendingColumnOrderBy);
        }

        /// <inheritdoc/>
        public bool Equals(DescendingColumnOrderBy other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only the column is compared, because the type already fixes the descending
            // direction.
            return OrderByColumn.Equals(other.OrderByColumn);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as DescendingColumnOrderBy);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The type is mixed in so descending and ascending items on one column hash apart, in
            // line with Equals.
            return HashCodeHelper.Combine(
                OrderByColumn,
                typeof(DescendingColumnOrderBy)
            );
        }
    }
}
