using System;

using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// A query parameter that represents an expression comparing two columns to each other to
    /// determine if the bits that are set on the right hand column are NOT set on the left
    /// hand column.
    /// <para/>
    /// This can be used in queries that are executed against SQL Server, Oracle, and PostgreSQL
    /// databases.
    /// </summary>
    public sealed class FlagNotSetColumnCondition : IWhereCondition, IEquatable<FlagNotSetColumnCondition>
    {
        /// <summary>
        /// The column whose value will be evaluated for the bits set in <see cref="RightColumn"/>.
        /// </summary>
        public IWhereColumn LeftColumn { get; }

        /// <summary>
        /// The column whose value will be used for evaluating the bits that should NOT be set in
        /// the <see cref="LeftColumn"/> value.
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
        ///     The column whose value will be used for evaluating the bits that should NOT be set
        ///     in the <paramref name="leftColumn"/> value.
        /// </param>
        public FlagNotSetColumnCondition(IWhereColumn leftColumn, IWhereColumn rightColumn)
        {
            // Both columns are stored as given. The left column is tested, and the right supplies
            // the bits that must be clear. Equals calls methods on both columns.
            LeftColumn = leftColumn;
            RightColumn = rightColumn;
        }

        #region IWhereCondition Members

        /// <inheritdoc />
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

            // Visit(this) binds to the FlagNotSetColumnCondition overload at compile time, so the
            // visitor can render the negated test.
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
            // A HasFlagSetColumnCondition over the same columns fails this cast and compares
            // unequal.
            return Equals(other as FlagNotSetColumnCondition);
        }

        /// <inheritdoc />
        public bool Equals(FlagNotSetColumnCondition other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Column order matters: (A, B) and (B, A) test different bits and are not equal.
            return LeftColumn.Equals(other.LeftColumn) && RightColumn.Equals(other.RightColumn);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as FlagNotSetColumnCondition);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // GetType separates the hash from a HasFlagSetColumnCondition built over the same pair
            // of columns.
            return HashCodeHelper.Combine(LeftColumn, RightColumn, GetType());
        }

        #endregion Equality Members
    }
}
