/*
 * Represents a less-than test on one column whose comparison value arrives later.
 * CopyWithConstantValue binds it by dequeuing the next value and building a
 * JoinColumnLessThanValueCondition for the same column, leaving this object untouched.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnLessThanCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnLessThanCondition>, IDynamicJoinParameterCondition
    {
        public IJoinColumn Column { get; }

        public JoinColumnLessThanCondition(IJoinColumn column)
        {
            Column = column;
        }

        public void Accept(IJoinItemConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public void Accept(IJoinItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
            visitor.Visit(this);
        }

        public bool Equals(JoinColumnLessThanCondition other)
        {
            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Only the column decides equality, since no value is held yet.
            return Column.Equals(other.Column);
        }

        public bool Equals(IJoinItem other)
        {
            return Equals(other as JoinColumnLessThanCondition);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnLessThanCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, typeof(JoinColumnLessThanCondition));
        }

        /// <summary>
        /// Shares the queue with other dynamic conditions, so each call takes exactly one value in
        /// turn. For example, queue ["a", "b"] gives Column &lt; "a" and leaves ["b"]. If the queue
        /// is null or empty, no value is bound and this instance is returned.
        /// </summary>
        public IJoinItem CopyWithConstantValue(Queue<object> queue)
        {
            if (queue != null && queue.Count > 0)
            {
                return new JoinColumnLessThanValueCondition(Column, queue.Dequeue());
            }

            return this;
        }
    }
}
