/*
 * Models a join condition requiring the left column to be less than the right column. Equals
 * compares the two columns by position after a reference check. GetHashCode combines both columns
 * with the type, so equal conditions hash alike. Accept sends the condition to a condition visitor
 * or to a general join-item visitor.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnLessThanColumnCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnLessThanColumnCondition>
    {
        public IJoinColumn LeftColumn { get; }
        public IJoinColumn RightColumn { get; }

        public JoinColumnLessThanColumnCondition(IJoinColumn leftColumn, IJoinColumn rightColumn)
        {
            LeftColumn = leftColumn;
            RightColumn = rightColumn;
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

        public bool Equals(JoinColumnLessThanColumnCondition other)
        {
            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Position matters: the same columns swapped form the reverse test, so that condition
            // is not equal here unless the columns compare equal crosswise.
            return
                LeftColumn.Equals(other.LeftColumn) &&
                RightColumn.Equals(other.RightColumn);
        }

        public bool Equals(IJoinItem other)
        {
            return Equals(other as JoinColumnLessThanColumnCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(LeftColumn, RightColumn, typeof(JoinColumnLessThanColumnCondition));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnLessThanColumnCondition);
        }
    }
}
