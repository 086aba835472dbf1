/*
 * Holds a less-than-or-equal test between one column and a constant value, the bound form of
 * JoinColumnLessThanEqualsCondition. Equals requires an equal column and an equal value.
 * GetHashCode combines column, value and type to stay consistent with it.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnLessThanEqualsValueCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnLessThanEqualsValueCondition>
    {
        public IJoinColumn Column { get; }
        public object Value { get; }

        public JoinColumnLessThanEqualsValueCondition(IJoinColumn column, object value)
        {
            Column = column;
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
            return Equals(other as JoinColumnLessThanEqualsValueCondition);
        }

        public bool Equals(JoinColumnLessThanEqualsValueCondition other)
        {
            if (other is null)
            {
                return false;
            }

            // The same reference is equal without comparing fields.
            if (this == other)
            {
                return true;
            }

            // object.Equals copes with a null Value on either side. Otherwise it compares boxed
            // values by their own Equals, so 1 as int and 1 as double are not equal.
            return
                Column.Equals(other.Column) &&
                object.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnLessThanEqualsValueCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, Value, typeof(JoinColumnLessThanEqualsValueCondition));
        }
    }
}
