/*
 * Models a join condition where the left column must be less than or equal to the right column.
 * Both columns are read-only after construction, and equality checks them pairwise by position.
 * The hash combines the columns with the type to match Equals. Accept routes the condition to a
 * condition visitor or to a general join-item visitor.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnLessThanEqualsColumnCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnLessThanEqualsColumnCondition>
    {
        public IJoinColumn LeftColumn { get; }
        public IJoinColumn RightColumn { get; }

        public JoinColumnLessThanEqualsColumnCondition(IJoinColumn leftColumn, IJoinColumn rightColumn)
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

        public bool Equals(JoinColumnLessThanEqualsColumnCondition other)
        {
            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Left is matched to left and right to right. Swapping the columns reverses the test,
            // so such a pair is not equal unless the columns match crosswise.
            return
                LeftColumn.Equals(other.LeftColumn) &&
                RightColumn.Equals(other.RightColumn);
        }

        public bool Equals(IJoinItem other)
        {
            return Equals(other as JoinColumnLessThanEqualsColumnCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(LeftColumn, RightColumn, typeof(JoinColumnLessThanEqualsColumnCondition));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnLessThanEqualsColumnCondition);
        }
    }
}
