using System;
using System.Collections.Generic;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// Compares a database column to a parameter value that is provided later
    /// </summary>
    public class JoinColumnNotLikeCondition : IJoinItemCondition, IDynamicJoinParameterCondition
    {
        /// <summary>
        /// Holds only the column; the pattern to compare against arrives later through
        /// CopyWithConstantValue.
        /// </summary>
        readonly IJoinColumn m_column;

        /// <summary>
        /// Construct a join condition with the column provided
        /// </summary>
        /// <param name="column">The column to compare using the value provided later</param>
        public JoinColumnNotLikeCondition(IJoinColumn column)
        {
            m_column = column;
        }

        /// <inheritdoc />
        public IJoinColumn Column
        {
            get { return m_column; }
        }

        /// <summary>
        /// Dispatches the current object to the visitor provided
        /// </summary>
        /// <param name="visitor">The visitor that will visit the current concrete item</param>
        public void Accept(IJoinItemConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, "visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// Dispatches the current object to the visitor provided
        /// </summary>
        /// <param name="visitor">The visitor that will visit the current concrete item</param>
        public void Accept(IJoinItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, "visitor");
            visitor.Visit(this);
        }

        /// <inheritdoc cref="System.IEquatable{T}.Equals(T)"/>
        public bool Equals(JoinColumnNotLikeCondition other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Two conditions on the same column are equal whatever value each will later receive.
            return m_column.Equals(other.m_column);
        }

        /// <inheritdoc cref="System.IEquatable{T}.Equals(T)"/>
        public bool Equals(IJoinItem other)
        {
            return this.Equals(other as JoinColumnNotLikeCondition);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return this.Equals(obj as JoinColumnNotLikeCondition);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The type is included so this hash agrees with Equals, which rejects a not-equals
            // condition on the same column.
            return HashCodeHelper.Combine(
                   m_column,
                   typeof(JoinColumnNotLikeCondition)
               );
        }

        /// <inheritdoc/>
        public IJoinItem CopyWithConstantValue(Queue<object> queue)
        {
            // Consumes one value from the front of the queue, so conditions must be copied in the
            // order their values were queued. A null or empty queue returns this same instance.
            if (queue != null && queue.Count > 0)
            {
                // The dequeued value is stored unchanged, including null, in the filled-in form of
                // this condition.
                return new JoinColumnNotLikeValueCondition(this.Column, queue.Dequeue());
            }
            return this;
        }
    }
}
