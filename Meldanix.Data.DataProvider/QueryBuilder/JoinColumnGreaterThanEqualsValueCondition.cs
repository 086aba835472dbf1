/*
 * Holds a greater-than-or-equal test between a column and a constant, the bound form produced from
 * JoinColumnGreaterThanEqualsCondition. Column and value both take part in Equals and GetHashCode,
 * together with the type, so the two stay consistent.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnGreaterThanEqualsValueCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnGreaterThanEqualsValueCondition>
    {
        public IJoinColumn Column { get; }
        public object Value { get; }

        public JoinColumnGreaterThanEqualsValueCondition(IJoinColumn column, object value)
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
            return Equals(other as JoinColumnGreaterThanEqualsValueCondition);
        }

        public bool Equals(JoinColumnGreaterThanEqualsValueCondition other)
        {
            if (other is null)
            {
                return false;
            }

            // The same instance is equal without comparing fields.
            if (this == other)
            {
                return true;
            }

            // object.Equals lets a null Value match only another null. Otherwise it compares boxed
            // values by their own Equals, so int 5 and long 5 are not equal.
            return
                Column.Equals(other.Column) &&
                object.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnGreaterThanEqualsValueCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(Column, Value, typeof(JoinColumnGreaterThanEqualsValueCondition));
        }
    }
}
