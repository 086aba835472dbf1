/*
 * Models a join condition that compares two columns for equality. Both columns are fixed at
 * construction, and Equals compares them pairwise in order. The hash is built from both columns
 * plus the type, which keeps it consistent with Equals. Accept passes the condition to a condition
 * visitor or to a general item visitor.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnEqualsColumnCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnEqualsColumnCondition>
    {
        public IJoinColumn LeftColumn { get; }
        public IJoinColumn RightColumn { get; }

        public JoinColumnEqualsColumnCondition(IJoinColumn leftColumn, IJoinColumn rightColumn)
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

        public bool Equals(JoinColumnEqualsColumnCondition other)
        {
            if (other is null)
            {
                return false;
            }

            // With no operator overload on this class, == compares references, so the same
            // instance skips the column comparison.
            if (this == other)
            {
                return true;
            }

            // Columns are compared position by position, so a condition with left and right
            // swapped matches only if those columns are themselves equal.
            return
                LeftColumn.Equals(other.LeftColumn) &&
                RightColumn.Equals(other.RightColumn);
        }

        public bool Equals(IJoinItem other)
        {
            return Equals(other as JoinColumnEqualsColumnCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(LeftColumn, RightColumn, typeof(JoinColumnEqualsColumnCondition));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnEqualsColumnCondition);
        }
    }
}
