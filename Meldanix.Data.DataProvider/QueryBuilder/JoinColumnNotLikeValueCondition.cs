using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// Compares a database column to a parameter value that is known at creation
    /// </summary>
    public class JoinColumnNotLikeValueCondition : IJoinItemCondition
    {
        /// <summary>
        /// Column and value are set once here; equality and hash code depend on both.
        /// </summary>
        readonly IJoinColumn m_column;
        readonly object m_value;

        /// <summary>
        /// Construct a join condition with the value and column provided
        /// </summary>
        /// <param name="column">The column to compare using the value provided</param>
        /// <param name="value">The value to compare to the column</param>
        public JoinColumnNotLikeValueCondition(IJoinColumn column, object value)
        {
            m_column = column;
            // This is the filled-in form built by JoinColumnNotLikeCondition.CopyWithConstantValue
            // from a queued value.
            m_value = value;
        }

        /// <inheritdoc />
        public IJoinColumn Column
        {
            get { return m_column; }
        }

        /// <inheritdoc />
        public object Value
        {
            get { return m_value; }
        }

        /// <summary>
        /// Dispatches the current object to the visitor provided
        /// </summary>
        /// <param name="visitor">The visitor that will visit the current concrete item</param>
        public void Accept(IJoinItemConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, "visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// Dispatches the current object to the visitor provided
        /// </summary>
        /// <param name="visitor">The visitor that will visit the current concrete item</param>
        public void Accept(IJoinItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, "visitor");
            visitor.Visit(this);
        }

        /// <inheritdoc cref="System.IEquatable{T}.Equals(T)"/>
        public bool Equals(IJoinItem other)
        {
            // Any item of another kind gives null from the cast and so compares unequal.
            return this.Equals(other as JoinColumnNotLikeValueCondition);
        }

        /// <inheritdoc cref="System.IEquatable{T}.Equals(T)"/>
        public bool Equals(JoinColumnNotLikeValueCondition other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Values compare with their own Equals, so the strings "a%" and "A%" differ, as do a
            // boxed int 1 and a boxed long 1L.
            return
                this.m_column.Equals(other.m_column) &&
                object.Equals(this.m_value, other.m_value);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return this.Equals(obj as JoinColumnNotLikeValueCondition);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The type keeps this hash in step with Equals, which never matches a not-equals
            // condition with the same column and value.
            return HashCodeHelper.Combine(
                   m_column,
                   m_value,
                   typeof(JoinColumnNotLikeValueCondition)
               );
        }
    }
}
