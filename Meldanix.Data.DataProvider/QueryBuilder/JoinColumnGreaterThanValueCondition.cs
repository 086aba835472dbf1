/*
 * Holds a greater-than test between one column and a constant value, created when
 * JoinColumnGreaterThanCondition.CopyWithConstantValue binds a queued value. Equality needs the
 * same column and an equal value. The hash uses the column, the value and the type.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnGreaterThanValueCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnGreaterThanValueCondition>
    {
        public IJoinColumn Column { get; }
        public object Value { get; }

        public JoinColumnGreaterThanValueCondition(IJoinColumn column, object value)
        {
            Column = column;
            // Value is kept as passed, null included, and does not change afterwards.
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
            return Equals(other as JoinColumnGreaterThanValueCondition);
        }

        public bool Equals(JoinColumnGreaterThanValueCondition other)
        {
            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // The column is compared first. object.Equals then treats two null values as equal and
            // a null against a non-null value as unequal.
            return
                Column.Equals(other.Column) &&
                object.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnGreaterThanValueCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, Value, typeof(JoinColumnGreaterThanValueCondition));
        }
    }
}
