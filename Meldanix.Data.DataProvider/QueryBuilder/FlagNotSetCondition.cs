using System;
using System.Collections.Generic;

using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// A query parameter that represents an expression comparing whether the bits that are set
    /// on a column to determine if the bits that have NOT been passed to this query parameter
    /// are also set in the value contained in the column.
    /// </summary>
    public sealed class FlagNotSetCondition : IWhereCondition, IEquatable<FlagNotSetCondition>, IDynamicWhereParameterCondition
    {
        /// <summary>
        /// The column whose value will be evaluated for the bits set of which the value must
        /// NOT have.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Constructs the condition.
        /// </summary>
        /// <param name="IWhereColumn">
        ///     The column whose value will be evaluated for the bits set of which the value must
        ///     NOT have.
        /// </param>
        public FlagNotSetCondition(IWhereColumn IWhereColumn)
        {
            // This form holds no value. CopyWithConstantValue later swaps it for a
            // FlagNotSetValueCondition that carries one.
            Column = IWhereColumn;
        }

        #region IWhereCondition Members

        /// <inheritdoc />
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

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
            return Equals(other as FlagNotSetCondition);
        }

        /// <inheritdoc />
        public bool Equals(FlagNotSetCondition other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only the column takes part in equality, because no value exists yet.
            return Column.Equals(other.Column);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as FlagNotSetCondition);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, GetType());
        }

        #endregion Equality Members

        #region IDynamicWhereParameterCondition Members

        /// <inheritdoc />
        public IWhereItem CopyWithConstantValue(Queue<object> queue)
        {
            // A null or empty queue leaves this instance in use, so the condition stays without a
            // value.
            if (queue != null
                && queue.Count > 0)
            {
                // One value is dequeued per call. With a queue of 2 then 16, the first copy gets 2
                // and the next gets 16.
                return new FlagNotSetValueCondition(Column, queue.Dequeue());
            }

            return this;
        }

        #endregion IDynamicWhereParameterCondition Members
    }
}
