/*
 * Holds an equality condition between one column and a constant value, the form produced by
 * JoinColumnEqualsCondition.CopyWithConstantValue. Equals requires the same column and a matching
 * value. The hash combines column, value and type, so it agrees with Equals.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnEqualsValueCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnEqualsValueCondition>
    {
        public IJoinColumn Column { get; }
        public object Value { get; }

        public JoinColumnEqualsValueCondition(IJoinColumn column, object value)
        {
            Column = column;
            // Value is stored as given, including null.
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
            return Equals(other as JoinColumnEqualsValueCondition);
        }

        public bool Equals(JoinColumnEqualsValueCondition other)
        {
            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // object.Equals handles a null Value on either side: two nulls match, and null against
            // a non-null value does not. Otherwise boxed values compare by their own Equals, so 5
            // as int and 5 as long do not match.
            return
                Column.Equals(other.Column) &&
                object.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnEqualsValueCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, Value, typeof(JoinColumnEqualsValueCondition));
        }
    }
}
