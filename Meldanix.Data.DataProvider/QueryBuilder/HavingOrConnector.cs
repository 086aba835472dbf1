using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// A query item representing the OR operator
    /// </summary>
    public sealed class HavingOrConnector : IHavingConnector, IEquatable<HavingOrConnector>
    {
        /// <summary>
        /// A singleton instance of OR
        /// </summary>
        internal static HavingOrConnector Instance { get; } = new HavingOrConnector();

        /// <summary>
        /// Accepts the specified operator visitor.
        /// </summary>
        /// <param name="visitor">The operator visitor.</param>
        /// <exception cref="System.ArgumentNullException">visitor</exception>
        public void Accept(IHavingConnectorVisitor visitor)
        {
            // Checked first so that a null visitor fails here, naming the visitor parameter,
            // before any dispatch happens.
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

            // The overload of Visit is chosen at compile time by the static type of this, so the
            // visitor receives the OR connector itself.
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the specified operator visitor.
        /// </summary>
        /// <param name="visitor">The operator visitor.</param>
        /// <exception cref="System.ArgumentNullException">visitor</exception>
        public void Accept(IHavingItemVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

            // The visitor sees the same OR item whether it is reached as a connector or as a
            // general having item.
            visitor.Visit(this);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        ///   <c>true</c> if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(IHavingItem other)
        {
            // The cast yields null for every other item type, including the AND connector, so
            // those always compare unequal.
            return Equals(other as HavingOrConnector);
        }

        /// <inheritdoc cref="Equals(Meldanix.Data.DataProvider.QueryBuilder.IHavingItem)" />
        public bool Equals(HavingOrConnector other)
        {
            // OR holds no state, so any two non-null instances are equal, whether that is the
            // shared Instance or a newly built one.
            if (other == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as HavingOrConnector);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Only the type feeds the hash, so every OR instance hashes alike, matching the
            // stateless equality above.
            return HashCodeHelper.Combine(typeof(HavingOrConnector));
        }
    }
}
