/*
 * Describes a greater-than-or-equal test on a single column whose right-hand value is bound later.
 * CopyWithConstantValue turns it into a JoinColumnGreaterThanEqualsValueCondition using the next
 * queued value. Before that, two instances are equal when their columns are equal.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnGreaterThanEqualsCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnGreaterThanEqualsCondition>, IDynamicJoinParameterCondition
    {
        public IJoinColumn Column { get; }

        public JoinColumnGreaterThanEqualsCondition(IJoinColumn column)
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
            return Equals(other as JoinColumnGreaterThanEqualsCondition);
        }

        public bool Equals(JoinColumnGreaterThanEqualsCondition other)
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
            return Equals(obj as JoinColumnGreaterThanEqualsCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, typeof(JoinColumnGreaterThanEqualsCondition));
        }

        /// <summary>
        /// One value is dequeued per call, and the column is carried over unchanged. For example,
        /// queue [3] yields Column &gt;= 3 and empties the queue, so the next dynamic condition
        /// receives nothing and returns itself. A null queue also returns this.
        /// </summary>
        public IJoinItem CopyWithConstantValue(Queue<object> queue)
        {
            if (queue != null && queue.Count > 0)
            {
                return new JoinColumnGreaterThanEqualsValueCondition(Column, queue.Dequeue());
            }

            return this;
        }
    }
}
