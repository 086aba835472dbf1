/*
 * Holds an equality condition on one column whose value is not yet known. CopyWithConstantValue
 * fills the value in later: it takes the next value from a shared queue and builds a
 * JoinColumnEqualsValueCondition for the same column. Callers that walk several such conditions
 * therefore hand out values in queue order.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnEqualsCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnEqualsCondition>, IDynamicJoinParameterCondition
    {
        public IJoinColumn Column { get; }

        public JoinColumnEqualsCondition(IJoinColumn column)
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
            return Equals(other as JoinColumnEqualsCondition);
        }

        public bool Equals(JoinColumnEqualsCondition other)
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

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, typeof(JoinColumnEqualsCondition));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnEqualsCondition);
        }

        /// <summary>
        /// Consumes exactly one queued value per call. For example, with queue [7, "x"] the result
        /// compares Column with 7, and the queue keeps ["x"] for the next dynamic condition. A null
        /// or empty queue returns this instance unchanged.
        /// </summary>
        public IJoinItem CopyWithConstantValue(Queue<object> queue)
        {
            if (queue != null && queue.Count > 0)
            {
                return new JoinColumnEqualsValueCondition(Column, queue.Dequeue());
            }

            return this;
        }
    }
}
