using System;
using System.Collections.Generic;

using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// A query parameter that represents an expression comparing whether the bits that are set
    /// on a column to determine if the bits that have been passed to this query parameter
    /// are also set in the value contained in the column.
    /// </summary>
    public sealed class HasFlagSetCondition : IWhereCondition, IEquatable<HasFlagSetCondition>, IDynamicWhereParameterCondition
    {
        /// <summary>
        /// The column whose value will be evaluated for the bits set in the argument value.
        /// </summary>
        public IWhereColumn Column { get; }

        /// <summary>
        /// Constructs the condition.
        /// </summary>
        /// <param name="IWhereColumn">
        ///     The column whose value will be evaluated for the bits set in the argument value.
        /// </param>
        public HasFlagSetCondition(IWhereColumn IWhereColumn)
        {
            // This form holds no value. The value is supplied later through CopyWithConstantValue,
            // which returns a HasFlagSetValueCondition in its place.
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
            return Equals(other as HasFlagSetCondition);
        }

        /// <inheritdoc />
        public bool Equals(HasFlagSetCondition other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality and the hash rest on the column alone, since no value is held.
            return Column.Equals(other.Column);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as HasFlagSetCondition);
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
            // A null or empty queue returns this same instance unchanged, so the caller still
            // holds a condition without a value.
            if (queue != null
                && queue.Count > 0)
            {
                // Each call takes one value off the queue, so conditions receive values in the
                // order they are copied. For example, two copies against a queue of 4 then 8 get 4
                // and then 8.
                return new HasFlagSetValueCondition(Column, queue.Dequeue());
            }

            return this;
        }

        #endregion IDynamicWhereParameterCondition Members
    }
}
