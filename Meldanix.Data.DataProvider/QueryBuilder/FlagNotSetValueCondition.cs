using System;

using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// A query parameter that represents an expression comparing whether the bits that are set
    /// on a column to determine if the bits that have NOT been passed to this query parameter
    /// are also set in the value contained in the column.
    /// <para/>
    /// This can be used in queries that are executed against SQL Server, Oracle, and PostgreSQL
    /// databases.
    /// </summary>
    public sealed class FlagNotSetValueCondition : IWhereCondition, IEquatable<FlagNotSetValueCondition>
    {
        /// <summary>
        /// The column whose value will be evaluated for the bits set of which the value must
        /// NOT have.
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
        ///     The column whose value will be evaluated for the bits set of which the value must
        ///     NOT have.
        /// </param>
        /// <param name="argumentValue">
        ///     The value whose bits will be used to determine if the bits in
        ///     <paramref name="leftColumn"/> are set on this query parameter at run-time.
        /// </param>
        public FlagNotSetValueCondition(IWhereColumn leftColumn, object argumentValue)
        {
            // The value is held as an object with no type check. The column is the one whose bits
            // must not include it.
            Column = leftColumn;
            Value = argumentValue;
        }

        #region IWhereCondition Members

        /// <inheritdoc />
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

            // Visit(this) binds to the FlagNotSetValueCondition overload at compile time.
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
            return Equals(other as FlagNotSetValueCondition);
        }

        /// <inheritdoc />
        public bool Equals(FlagNotSetValueCondition other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Boxed values compare by type as well as number. A boxed short 1 does not equal a
            // boxed int 1, so such conditions differ even on the same column.
            return Column.Equals(other.Column)
                && object.Equals(Value, other.Value);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as FlagNotSetValueCondition);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // GetType keeps this apart in hashing from a HasFlagSetValueCondition with the same
            // column and value.
            return HashCodeHelper.Combine(Column, Value, GetType());
        }

        #endregion Equality Members
    }
}
