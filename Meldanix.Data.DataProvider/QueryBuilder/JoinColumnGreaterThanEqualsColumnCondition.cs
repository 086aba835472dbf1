/*
 * Models a join condition where the left column must be greater than or equal to the right column.
 * Both columns are set once in the constructor and never change, which keeps the hash built from
 * them stable. Accept hands the condition to a condition visitor or to a general join-item
 * visitor.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnGreaterThanEqualsColumnCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnGreaterThanEqualsColumnCondition>
    {
        public IJoinColumn LeftColumn { get; }
        public IJoinColumn RightColumn { get; }

        public JoinColumnGreaterThanEqualsColumnCondition(IJoinColumn leftColumn, IJoinColumn rightColumn)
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

        public bool Equals(JoinColumnGreaterThanEqualsColumnCondition other)
        {
            if (other is null)
            {
                return false;
            }

            // The same reference short-circuits before any column comparison.
            if (this == other)
            {
                return true;
            }

            // Columns compare by position. Swapping them flips the direction of the test, so
            // swapped conditions are not treated as equal unless the columns themselves match.
            return
                LeftColumn.Equals(other.LeftColumn) &&
                RightColumn.Equals(other.RightColumn);
        }

        public bool Equals(IJoinItem other)
        {
            return Equals(other as JoinColumnGreaterThanEqualsColumnCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(LeftColumn, RightColumn, typeof(JoinColumnGreaterThanEqualsColumnCondition));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnGreaterThanEqualsColumnCondition);
        }
    }
}
