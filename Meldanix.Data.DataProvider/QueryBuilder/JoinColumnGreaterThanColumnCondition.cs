/*
 * Models a join condition requiring the left column to be greater than the right column. Equality
 * compares both columns by position, and the hash mixes both columns with the type so it stays in
 * step with Equals. The two Accept overloads let either a condition visitor or a general join-item
 * visitor process it.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    public class JoinColumnGreaterThanColumnCondition : IJoinItemCondition, IEquatable<IJoinItem>, IEquatable<JoinColumnGreaterThanColumnCondition>
    {
        public IJoinColumn LeftColumn { get; }
        public IJoinColumn RightColumn { get; }

        public JoinColumnGreaterThanColumnCondition(IJoinColumn leftColumn, IJoinColumn rightColumn)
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

        public bool Equals(JoinColumnGreaterThanColumnCondition other)
        {
            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Greater-than is not symmetric, so keeping left and right in position matters here:
            // swapping them describes the opposite comparison.
            return
                LeftColumn.Equals(other.LeftColumn) &&
                RightColumn.Equals(other.RightColumn);
        }

        public bool Equals(IJoinItem other)
        {
            return Equals(other as JoinColumnGreaterThanColumnCondition);
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(LeftColumn, RightColumn, typeof(JoinColumnGreaterThanColumnCondition));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnGreaterThanColumnCondition);
        }
    }
}
