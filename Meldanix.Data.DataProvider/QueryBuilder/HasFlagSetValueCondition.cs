using System;

using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// A query parameter that represents an expression comparing whether the bits that are set
    /// on a column to determine if the bits that have been passed to this query parameter
    /// are also set in the value contained in the column.
    /// <para/>
    /// This can be used in queries that are executed against SQL Server, Oracle, and PostgreSQL
    /// databases.
    /// </summary>
    public sealed class HasFlagSetValueCondition : IWhereCondition, IEquatable<HasFlagSetValueCondition>
    {
        /// <summary>
        /// The column whose value will be evaluated for the bits set in <see cref="Value"/>.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// The value whose bits will be used to determine if the bits in <see cref="Column" />
        /// are set on this query parameter at run-time.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Constructs the condition.
        /// </summary>
        /// <param name="leftColumn">
        ///     The column whose value will be evaluated for the bits set in
        ///     <paramref name="argumentValue"/>.
        /// </param>
        /// <param name="argumentValue">
        ///     The value whose bits will be used to determine if the bits in
        ///     <paramref name="leftColumn"/> are set on this query parameter at run-time.
        /// </param>
        public HasFlagSetValueCondition(IWhereColumn leftColumn, object argumentValue)
        {
            // Value is an object, and its type is not checked here. Whatever is passed reaches the
            // visitor as it is.
            Column = leftColumn;
            Value = argumentValue;
        }

        #region IWhereCondition Members

        /// <inheritdoc />
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

            // Visit(this) binds to the HasFlagSetValueCondition overload at compile time.
            visitor.Visit(this);
        }

        #endregion IWhereCondition Members

        #region IWhereItem Members

        /// <inheritdoc />
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

            visitor.Visit(this);
        }

        #endregion IWhereItem Members

        #region Equality Members

        /// <inheritdoc />
        public bool Equals(IWhereItem other)
        {
            return Equals(other as HasFlagSetValueCondition);
        }

        /// <inheritdoc />
        public bool Equals(HasFlagSetValueCondition other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Value.Equals on boxed numbers is type-sensitive. A boxed int 4 and a boxed long 4
            // are not equal, so two conditions on the same column match only when their values
            // share a type.
            return Column.Equals(other.Column)
                && object.Equals(Value, other.Value);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as HasFlagSetValueCondition);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // GetType keeps this apart in hashing from a FlagNotSetValueCondition with the same
            // column and value.
            return HashCodeHelper.Combine(Column, Value, GetType());
        }

        #endregion Equality Members
    }
}
