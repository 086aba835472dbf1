/*
 * A where condition that holds a select query to use as its subquery. Visitors dispatch on this
 * condition's type through either Accept overload. BuildSubQuery then lets the stored query
 * configure the SelectQueryBuilder it is given. Equality and hashing depend only on the stored
 * query, so two conditions wrapping equal queries are interchangeable.
 */
using System;

using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// A where item that checks if a record does not exist.
    /// </summary>
    public sealed class NotExistsCondition : IWhereCondition, IEquatable<NotExistsCondition>
    {
        /// <summary>
        /// Set only through the internal constructor, so only code in this assembly can create
        /// these conditions; the constructor stores the query exactly as given.
        /// </summary>
        internal ISelectQuery Query { get; }

        internal NotExistsCondition(ISelectQuery query)
        {
            Query = query;
        }

        /// <summary>
        /// Builds the query specified to select the rows that must exist.
        /// </summary>
        /// <param name="builder">The Select query to build.</param>
        public void BuildSubQuery(SelectQueryBuilder builder)
        {
            Guard.VerifyArgumentNotNull(builder, nameof(builder));

            // The query writes its own shape into the supplied builder; for example, a
            // HandRolledSQL query sets the builder's raw SQL text.
            Query.ConfigureSelectQuery(builder);
        }

        #region IWhereCondition Members

        /// <inheritdoc />
        public void Accept(IWhereConditionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

            visitor.Visit(this);
        }

        #endregion IWhereCondition Members

        #region IWhereItem Members

        /// <inheritdoc />
        public void Accept(IWhereItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

            visitor.Visit(this);
        }

        #endregion IWhereItem Members

        #region Equality Members

        /// <inheritdoc />
        public bool Equals(IWhereItem other)
        {
            return Equals(other as NotExistsCondition);
        }

        /// <inheritdoc />
        public bool Equals(NotExistsCondition other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Relies on the query's own equality; for example, two HandRolledSQL queries that
            // differ only in letter case make equal conditions.
            return Query.Equals(other.Query);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as NotExistsCondition);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Mixing in the type makes this hash likely to differ from other kinds of where item
            // built from an equal query.
            return HashCodeHelper.Combine(Query, GetType());
        }

        #endregion Equality Members
    }
}
