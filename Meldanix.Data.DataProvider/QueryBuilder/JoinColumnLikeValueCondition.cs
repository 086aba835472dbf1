/*
 * Holds a LIKE test between one column and a constant value, the bound form created by
 * JoinColumnLikeCondition.CopyWithConstantValue. Equals needs an equal column and an equal value.
 * GetHashCode mixes column, value and type, so equal conditions hash alike.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnLikeValueCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnLikeValueCondition>
    {
        public IJoinColumn Column { get; }
        public object Value { get; }

        public JoinColumnLikeValueCondition(IJoinColumn column, object value)
        {
            Column = column;
            // Value is kept exactly as passed.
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
            return Equals(other as JoinColumnLikeValueCondition);
        }

        public bool Equals(JoinColumnLikeValueCondition other)
        {
            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // object.Equals matches two null values and rejects null against non-null. Otherwise
            // it defers to the value's own Equals, so two strings match only with identical
            // characters, case included.
            return
                Column.Equals(other.Column) &&
                object.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnLikeValueCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, Value, typeof(JoinColumnLikeValueCondition));
        }
    }
}
