using System.Collections.Generic;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// A query item representing the GreaterThanEquals operator
    /// </summary>
    public sealed class HavingColumnGreaterThanEqualsCondition : IHavingCondition, IDynamicHavingParameterCondition
    {
        /// <summary>
        /// Gets the left column to filter on.
        /// </summary>
        /// <value>
        /// The column.
        /// </value>
        public IHavingColumn Column { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HavingColumnGreaterThanEqualsCondition"/> class.
        /// </summary>
        /// <param name="IHavingColumn">The left column.</param>
        public HavingColumnGreaterThanEqualsCondition(IHavingColumn IHavingColumn)
        {
            // Holds only a column; CopyWithConstantValue turns this into a greater-than-or-equal
            // value condition once a value is supplied.
            Column = IHavingColumn;
        }

        /// <summary>
        /// Accepts the specified operator visitor.
        /// </summary>
        /// <param name="visitor">The operator visitor.</param>
        /// <exception cref="System.ArgumentNullException">visitor</exception>
        public void Accept(IHavingConditionVisitor visitor)
        {
            // Checked first so that a null visitor fails here, naming the visitor parameter,
            // before dispatch.
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

            // Dispatches to the Visit overload for the open greater-than-or-equal condition, not
            // the one for its value form.
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the specified operator visitor.
        /// </summary>
        /// <param name="visitor">The operator visitor.</param>
        /// <exception cref="System.ArgumentNullException">visitor</exception>
        public void Accept(IHavingItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

            visitor.Visit(this);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        ///   <c>true</c> if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(IHavingItem other)
        {
            // The cast yields null for other types, so the strict greater-than condition on the
            // same column never equals this one.
            return Equals(other as HavingColumnGreaterThanEqualsCondition);
        }

        /// <inheritdoc cref="Equals(Meldanix.Data.DataProvider.QueryBuilder.IHavingItem)" />
        public bool Equals(HavingColumnGreaterThanEqualsCondition other)
        {
            if (other == null)
            {
                return false;
            }

            // Shortcut for the same instance; after it, equality rests on the column alone, since
            // no value is held.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Column.Equals(other.Column);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as HavingColumnGreaterThanEqualsCondition);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // The type is mixed into the hash, which keeps this apart from the strict greater-than
            // condition on the same column.
            return HashCodeHelper.Combine(Column, typeof(HavingColumnGreaterThanEqualsCondition));
        }

        /// <inheritdoc cref="IDynamicHavingParameterCondition.CopyWithConstantValue(Queue{object})" />
        public IHavingItem CopyWithConstantValue(Queue<object> queue)
        {
            // With a null or empty queue, nothing is taken and this same open instance comes back
            // unchanged.
            if (queue != null && queue.Count > 0)
            {
                // Takes exactly one value from the front, null included. A queue holding 7 then 3
                // gives Column >= 7 here and leaves 3 for the next open condition filled.
                return new HavingColumnGreaterThanEqualsValueCondition(Column, queue.Dequeue());
            }
            return this;
        }
    }
}
