/*
 * Describes a less-than-or-equal test on a single column whose value is bound later from a queue.
 * CopyWithConstantValue produces a JoinColumnLessThanEqualsValueCondition for the same column.
 * Until then, equality and hashing use only the column and the type.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnLessThanEqualsCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnLessThanEqualsCondition>, IDynamicJoinParameterCondition
    {
        public IJoinColumn Column { get; }

        public JoinColumnLessThanEqualsCondition(IJoinColumn column)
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

        public bool Equals(IJoinItem other)
        {
            return Equals(other as JoinColumnLessThanEqualsCondition);
        }

        public bool Equals(JoinColumnLessThanEqualsCondition other)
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

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnLessThanEqualsCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, typeof(JoinColumnLessThanEqualsCondition));
        }

        /// <summary>
        /// Each call dequeues one value, so the order of calls decides which value each condition
        /// gets. For example, queue [100, 200] yields Column &lt;= 100 and leaves [200] for the
        /// next condition. A null or empty queue returns this unchanged.
        /// </summary>
        public IJoinItem CopyWithConstantValue(Queue<object> queue)
        {
            if (queue != null && queue.Count > 0)
            {
                return new JoinColumnLessThanEqualsValueCondition(Column, queue.Dequeue());
            }

            return this;
        }
    }
}
