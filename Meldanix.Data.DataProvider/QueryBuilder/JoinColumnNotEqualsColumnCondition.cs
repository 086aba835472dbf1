using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// Compares two database columns where the values are joined to two tables
    /// </summary>
    public class JoinColumnNotEqualsColumnCondition : IJoinItemCondition
    {
        /// <summary>
        /// Both columns are set once here and never change, so equality and hash code stay stable
        /// while an instance is held in a set or dictionary.
        /// </summary>
        readonly IJoinColumn m_leftColumn;
        readonly IJoinColumn m_rightColumn;

        /// <summary>
        /// Construct a join condition with the two provided columns
        /// </summary>
        /// <param name="leftColumn">The left column in the condition</param>
        /// <param name="rightColumn">The right column in the condition</param>
        public JoinColumnNotEqualsColumnCondition(IJoinColumn leftColumn, IJoinColumn rightColumn)
        {
            m_leftColumn = leftColumn;
            m_rightColumn = rightColumn;
        }

        /// <inheritdoc />
        public IJoinColumn LeftColumn
        {
            get { return m_leftColumn; }
        }

        /// <inheritdoc />
        public IJoinColumn RightColumn
        {
            get { return m_rightColumn; }
        }

        /// <summary>
        /// Dispatched the current object to the visitor provided
        /// </summary>
        /// <param name="visitor">The visitor that will visit the current concrete item</param>
        public void Accept(IJoinItemConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, "visitor");
            // The Visit overload is chosen at compile time for this concrete type, so the visitor
            // must offer one taking JoinColumnNotEqualsColumnCondition.
            visitor.Visit(this);
        }

        /// <summary>
        /// Dispatched the current object to the visitor provided
        /// </summary>
        /// <param name="visitor">The visitor that will visit the current concrete item</param>
        public void Accept(IJoinItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, "visitor");
            visitor.Visit(this);
        }

        /// <inheritdoc cref="System.IEquatable{T}.Equals(T)"/>
        public bool Equals(JoinColumnNotEqualsColumnCondition other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Column order matters: a condition with its left and right columns swapped is not
            // equal to this one.
            return this.m_leftColumn.Equals(other.m_leftColumn) &&
                this.m_rightColumn.Equals(other.m_rightColumn);
        }

        /// <inheritdoc cref="System.IEquatable{T}.Equals(T)"/>
        public bool Equals(IJoinItem other)
        {
            // Any item that is not this type gives null from the cast and so compares unequal.
            return Equals(other as JoinColumnNotEqualsColumnCondition);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The type is part of the hash, matching Equals, which never treats another item kind
            // on the same columns as equal.
            return HashCodeHelper.Combine(
                   m_leftColumn,
                   m_rightColumn,
                   typeof(JoinColumnNotEqualsColumnCondition)
               );
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as JoinColumnNotEqualsColumnCondition);
        }
    }
}
