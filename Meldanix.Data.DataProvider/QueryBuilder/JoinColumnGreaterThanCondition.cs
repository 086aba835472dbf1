/*
 * Stands for a greater-than test on one column whose comparison value is supplied later.
 * CopyWithConstantValue pulls that value from a queue and returns a
 * JoinColumnGreaterThanValueCondition on the same column. Until then, equality and hashing rely on
 * the column and the type alone.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnGreaterThanCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnGreaterThanCondition>, IDynamicJoinParameterCondition
    {
        public IJoinColumn Column { get; }

        public JoinColumnGreaterThanCondition(IJoinColumn column)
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

        public bool Equals(JoinColumnGreaterThanCondition other)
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
            return Equals(other as JoinColumnGreaterThanCondition);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnGreaterThanCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, typeof(JoinColumnGreaterThanCondition));
        }

        /// <summary>
        /// Each call removes one value from the queue, so the order of calls across dynamic
        /// conditions decides which value each one receives. For example, queue [10, 20] gives
        /// Column &gt; 10 here and leaves [20]. With a null or empty queue, this object is returned
        /// as is.
        /// </summary>
        public IJoinItem CopyWithConstantValue(Queue<object> queue)
        {
            if (queue != null && queue.Count > 0)
            {
                return new JoinColumnGreaterThanValueCondition(Column, queue.Dequeue());
            }

            return this;
        }
    }
}
