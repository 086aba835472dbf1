/*
 * Represents a LIKE test on one column whose comparison value is supplied later.
 * CopyWithConstantValue takes the next value from a shared queue and returns a
 * JoinColumnLikeValueCondition on the same column. Before binding, equality and hashing depend
 * only on the column and the type.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnLikeCondition : IJoinItemCondition, IEquatable<IJoinItem>, IDynamicJoinParameterCondition
    {
        public IJoinColumn Column { get; }

        public JoinColumnLikeCondition(IJoinColumn column)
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

        /// <summary>
        /// This typed Equals is reached through the IJoinItem and object overloads, which cast to
        /// this type first.
        /// </summary>
        public bool Equals(JoinColumnLikeCondition other)
        {
            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            return Column.Equals(other.Column);
        }

        public bool Equals(IJoinItem other)
        {
            return Equals(other as JoinColumnLikeCondition);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnLikeCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, typeof(JoinColumnLikeCondition));
        }

        /// <summary>
        /// One value is dequeued per call. For example, queue ["ab%"] gives a LIKE condition with
        /// "ab%" and empties the queue. A null or empty queue returns this.
        /// </summary>
        public IJoinItem CopyWithConstantValue(Queue<object> queue)
        {
            if (queue != null && queue.Count > 0)
            {
                return new JoinColumnLikeValueCondition(Column, queue.Dequeue());
            }

            return this;
        }
    }
}
