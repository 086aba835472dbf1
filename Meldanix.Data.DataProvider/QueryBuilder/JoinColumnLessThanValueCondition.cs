/*
 * Holds a less-than test between one column and a constant, produced when
 * JoinColumnLessThanCondition.CopyWithConstantValue binds a queued value. Two instances are equal
 * when both their columns and their values are equal. The hash draws on column, value and type.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnLessThanValueCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnLessThanValueCondition>
    {
        public IJoinColumn Column { get; }
        public object Value { get; }

        public JoinColumnLessThanValueCondition(IJoinColumn column, object value)
        {
            Column = column;
            // Value is stored as passed, null included.
            Value = value;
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
            return Equals(other as JoinColumnLessThanValueCondition);
        }

        public bool Equals(JoinColumnLessThanValueCondition other)
        {
            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Column equality is checked first. object.Equals then matches two nulls and rejects a
            // null against a non-null value without throwing.
            return
                Column.Equals(other.Column) &&
                object.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnLessThanValueCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, Value, typeof(JoinColumnLessThanValueCondition));
        }
    }
}
