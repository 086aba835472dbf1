/*
 * Marks that the where items on either side are joined by OR. It carries no data, so one shared
 * instance is exposed and every OrConnector equals every other. It has two Accept overloads, so
 * both connector visitors and general item visitors can dispatch to it.
 */
using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// A <see cref="IWhereItem"/> that specifies that the items before and after this one are to
    /// be connected by an or operator.
    /// </summary>
    public sealed class OrConnector : IWhereConnector, IEquatable<OrConnector>
    {
        /// <summary>
        /// A single shared instance works because the connector holds no state.
        /// </summary>
        internal static OrConnector Instance { get; } = new OrConnector();

        internal OrConnector()
        {
        }

        #region IWhereConnector Members

        /// <inheritdoc />
        public void Accept(IWhereConnectorVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

            visitor.Visit(this);
        }

        #endregion IWhereConnector Members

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
            return Equals(other as OrConnector);
        }

        /// <inheritdoc />
        public bool Equals(OrConnector other)
        {
            if (other == null)
            {
                return false;
            }
            // With no fields to compare, any non-null OrConnector is equal to this one, including
            // separately constructed instances.
            return true;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as OrConnector);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash depends only on the type, matching Equals, so every instance hashes the
            // same.
            return HashCodeHelper.Combine(GetType());
        }

        #endregion Equality Members
    }
}
