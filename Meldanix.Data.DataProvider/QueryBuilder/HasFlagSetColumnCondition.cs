using System;

using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// A query parameter that represents an expression comparing two columns to each other to
    /// determine if the bits that are set on the right hand column are also set on the left
    /// hand column.
    /// <para/>
    /// This can be used in queries that are executed against SQL Server, Oracle, and PostgreSQL
    /// databases.
    /// </summary>
    public sealed class HasFlagSetColumnCondition : IWhereCondition, IEquatable<HasFlagSetColumnCondition>
    {
        /// <summary>
        /// The column whose value will be evaluated for the bits set in <see cref="RightColumn"/>.
        /// </summary>
        public IWhereColumn LeftColumn { get; }

        /// <summary>
        /// The column whose value will be used for evaluating the bits that should be set on the
        /// <see cref="LeftColumn"/> value.
        /// </summary>
        public IWhereColumn RightColumn { get; }

        /// <summary>
        /// Constructs the condition.
        /// </summary>
        /// <param name="leftColumn">
        ///     The column whose value will be evaluated for the bits set in
        ///     <paramref name="rightColumn"/>.
        /// </param>
        /// <param name="rightColumn">
        ///     The column whose value will be used for evaluating the bits that should be set on
        ///     the <paramref name="leftColumn"/> value.
        /// </param>
        public HasFlagSetColumnCondition(IWhereColumn leftColumn, IWhereColumn rightColumn)
        {
            // Both columns are stored as given. The left column is the one tested, and the right
            // supplies the bits. Equals calls methods on both columns, so they are expected to be
            // non-null.
            LeftColumn = leftColumn;
            RightColumn = rightColumn;
        }

        #region IWhereCondition Members

        /// <inheritdoc />
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

            // Visit(this) binds to the HasFlagSetColumnCondition overload at compile time, which
            // is how the visitor tells this condition apart from the others.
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
            // An item of any other kind becomes null through the cast, so it compares unequal.
            return Equals(other as HasFlagSetColumnCondition);
        }

        /// <inheritdoc />
        public bool Equals(HasFlagSetColumnCondition other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Column order matters: a condition built from (A, B) does not equal one built from
            // (B, A), because the two test different bits.
            return LeftColumn.Equals(other.LeftColumn) && RightColumn.Equals(other.RightColumn);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as HasFlagSetColumnCondition);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // GetType is mixed in so that a FlagNotSetColumnCondition over the same two columns
            // hashes from different inputs.
            return HashCodeHelper.Combine(LeftColumn, RightColumn, GetType());
        }

        #endregion Equality Members
    }
}
