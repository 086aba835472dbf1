using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// A query item representing the GreaterThanEquals operator
    /// </summary>
    public sealed class HavingColumnGreaterThanEqualsValueCondition : IHavingCondition
    {
        /// <summary>
        /// Gets the left column to filter on.
        /// </summary>
        /// <value>
        /// The column.
        /// </value>
        public IHavingColumn Column { get; }

        /// <summary>
        /// Gets the value of the conditional statement
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public object Value { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HavingColumnGreaterThanEqualsValueCondition" /> class.
        /// </summary>
        /// <param name="leftColumn">The left column.</param>
        /// <param name="argumentValue">The argument value.</param>
        public HavingColumnGreaterThanEqualsValueCondition(IHavingColumn leftColumn, object argumentValue)
        {
            // Both arguments are stored as given; this form is what CopyWithConstantValue on the
            // open greater-than-or-equal condition produces.
            Column = leftColumn;
            Value = argumentValue;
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

            // Dispatches to the Visit overload for the greater-than-or-equal value form, which
            // exposes Value to the visitor.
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
            // The cast yields null for the open condition and for the strict greater-than value
            // form, so neither equals this one.
            return Equals(other as HavingColumnGreaterThanEqualsValueCondition);
        }

        /// <inheritdoc cref="Equals(Meldanix.Data.DataProvider.QueryBuilder.IHavingItem)" />
        public bool Equals(HavingColumnGreaterThanEqualsValueCondition other)
        {
            if (other == null)
            {
                return false;
            }

            // Shortcut for the same instance, which skips comparing the column and the value.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both the column and the value must match. object.Equals uses the runtime type's
            // equality, so a boxed int 5 and a boxed long 5 compare unequal.
            return Column.Equals(other.Column)
                && object.Equals(Value, other.Value);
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
            return Equals(obj as HavingColumnGreaterThanEqualsValueCondition);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // The value is included in the hash, as it is in equality, along with the column and
            // this type.
            return HashCodeHelper.Combine(Column, Value, typeof(HavingColumnGreaterThanEqualsValueCondition));
        }
    }
}
