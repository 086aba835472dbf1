/*
 * A list of Keysets that holds an Application reference and, through two internal subclasses,
 * answers every query from that Application's cache, falling back to CoreServiceAccess when the
 * cache misses. The global subclass reads through TryGetGlobalItem and TryGetGlobalList, and the
 * user subclass through TryGetUserItem and TryGetUserList. Count, the indexer, enumeration, CopyTo
 * and the list scan in Contains all go through one private helper that returns the cached list or
 * fetches both the keysets and the attempted keysets and caches them together. Find by ID or name
 * checks the item cache first and caches whatever a fetch turns up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Meldanix.Unity.Diagnostics;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity
{
    /// <summary>
    /// A collection of <see cref="Keyset"/> objects.
    /// </summary>
    public class KeysetList : SearchableIndexedList<Keyset>
    {
        /// <summary>
        /// The <see cref="Application"/> that contains all <see cref="Keyset"/>s.
        /// </summary>
        internal Application Application;

        /// <summary>
        /// Constructs a new <see cref="Keyset"/> collection.
        /// </summary>
        internal KeysetList() { }

        /// <summary>
        /// Constructs a new <see cref="Keyset"/> collection from the given
        /// <see cref="Application"/>.
        /// </summary>
        internal KeysetList(Application application)
        {
            // Every override in the subclasses dereferences this field, so the parameterless
            // constructor leaves a list that cannot serve lookups.
            this.Application = application;
        }
    }

    /// <summary>
    /// Global variant: each member delegates to GetGlobalKeysets or the Application's global item
    /// cache rather than to items stored in the list itself.
    /// </summary>
    internal class GlobalKeysetListImplementation : KeysetList, IEnumerable
    {
        internal GlobalKeysetListImplementation(Application app)
            : base(app)
        { }

        #region Overrides of KeysetList
        /// <inheritdoc/>
        public override int Count
        {
            get
            {
                // Nothing is stored, so every read of Count goes back to the cache and fetches the
                // list from the service if the cache is empty.
                return this.GetGlobalKeysets().Count;
            }
        }

        #region Contains
        /// <inheritdoc/>
        public override bool Contains(Keyset item)
        {
            if (item == null)
            {
                return false;
            }

            // When the ID is cached, the answer is whether the cached keyset equals the given one;
            // the full list is scanned only when the ID is not cached.
            if (this.Application.TryGetGlobalItem(item.ID, out Keyset result))
            {
                return EqualityComparer<Keyset>.Default.Equals(item, result);
            }

            return this.GetGlobalKeysets().Contains(item);
        }
        #endregion Contains

        #region CopyTo
        /// <inheritdoc/>
        public override void CopyTo(Keyset[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }
            // An arrayIndex equal to array.Length passes this check, since copying an empty list
            // to the end is valid; whether the items fit is left to the list's own CopyTo.
            if (arrayIndex < 0 || arrayIndex > array.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(arrayIndex));
            }

            this.GetGlobalKeysets().CopyTo(array, arrayIndex);
        }
        #endregion CopyTo

        #region Find
        /// <inheritdoc/>
        public override Keyset Find(long id)
        {
            // IDs of zero or below, such as 0 or -5, return null without touching the cache or the
            // service.
            if (id <= 0)
            {
                return null;
            }

            if (!this.Application.TryGetGlobalItem(id, out Keyset result))
            {
                KeysetList attemptedItems;
                // A single-ID request; the service also reports, through attemptedItems, the
                // keysets it tried to resolve.
                var fetchedItems = this.Application.CoreContext.CoreServiceAccess.GetKeysetsByIdsOrNames(new List<long> { id }, null, out attemptedItems);

                // A match in the attempted list takes precedence over one in the fetched list.
                result = attemptedItems?.Find(id) ??
                         fetchedItems?.Find(id);

                // Both matches are cached, the attempted one with the second argument set to true,
                // so the next Find for this ID can hit the cache.
                this.Application.AddItemToCache(fetchedItems?.Find(id));
                this.Application.AddItemToCache(attemptedItems?.Find(id), true);
            }

            return result;
        }

        /// <inheritdoc/>
        public override Keyset Find(string name)
        {
            // A null or empty name returns null without a lookup.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (!this.Application.TryGetGlobalItem(name, out Keyset result))
            {
                KeysetList attemptedItems;
                var fetchedItems = this.Application.CoreContext.CoreServiceAccess.GetKeysetsByIdsOrNames(null, new List<string> { name }, out attemptedItems);

                result = attemptedItems?.Find(name) ??
                         fetchedItems?.Find(name);

                this.Application.AddItemToCache(fetchedItems?.Find(name));
                this.Application.AddItemToCache(attemptedItems?.Find(name), true);
            }

            return result;
        }
        #endregion Find

        #region GetEnumerator
        /// <inheritdoc/>
        public override IEnumerator<Keyset> GetEnumerator()
        {
            return GetGlobalKeysets().GetEnumerator();
        }

        /// <summary>
        /// Non-generic enumeration is routed to the generic override so both paths read the same
        /// backing list.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion GetEnumerator

        #region Indexers
        /// <inheritdoc/>
        public override Keyset this[int index] => this.GetGlobalKeysets()[index];
        #endregion Indexers

        #endregion Overrides of KeysetList

        private IList<Keyset> GetGlobalKeysets()
        {
            KeysetList attemptedKeysets = null;
            // A cache hit returns the cached list as is; a miss fetches from the service and
            // caches both returned lists in one call.
            if (!this.Application.TryGetGlobalList(out IList<Keyset> keysets))
            {
                keysets = this.Application.CoreContext.CoreServiceAccess.GetKeysets(out attemptedKeysets);

                this.Application.AddListsToCache(keysets, attemptedKeysets);

                return attemptedKeysets;
            }

            return keysets;
        }
    }

    /// <summary>
    /// User variant: same structure as the global list, but reads and writes the Application's user
    /// item and list caches.
    /// </summary>
    internal class KeysetListImplementation : KeysetList, IEnumerable
    {
        internal KeysetListImplementation(Application app)
            : base(app)
        { }

        #region Overrides of KeysetList
        /// <inheritdoc/>
        public override int Count
        {
            get
            {
                return this.GetKeysets().Count;
            }
        }

        #region Contains
        /// <inheritdoc/>
        public override bool Contains(Keyset item)
        {
            if (item == null)
            {
                return false;
            }

            // Same rule as the global Contains: a cached ID decides the result by equality with
            // the cached keyset, without scanning the list.
            if (this.Application.TryGetUserItem(item.ID, out Keyset result))
            {
                return EqualityComparer<Keyset>.Default.Equals(item, result);
            }

            return this.GetKeysets().Contains(item);
        }
        #endregion Contains

        #region CopyTo
        /// <inheritdoc/>
        public override void CopyTo(Keyset[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }
            if (arrayIndex < 0 || arrayIndex > array.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(arrayIndex));
            }

            this.GetKeysets().CopyTo(array, arrayIndex);
        }
        #endregion CopyTo

        #region Find
        /// <inheritdoc/>
        public override Keyset Find(long id)
        {
            if (id <= 0)
            {
                return null;
            }

            if (!this.Application.TryGetUserItem(id, out Keyset result))
            {
                // Only the fetched list is searched for the result here; the attempted match is
                // cached with the flag but not returned.
                result = this.Application.CoreContext.CoreServiceAccess.GetKeysetsByIdsOrNames(new List<long> { id }, null, out KeysetList attemptedItems)?.Find(id);
                this.Application.AddItemToCache(result);
                this.Application.AddItemToCache(attemptedItems?.Find(id), true);
            }

            return result;
        }

        /// <inheritdoc/>
        public override Keyset Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (!this.Application.TryGetUserItem(name, out Keyset result))
            {
                // A name miss is resolved by the service with a single-name request, and the
                // result and attempted match are cached as in Find by ID.
                result = this.Application.CoreContext.CoreServiceAccess.GetKeysetsByIdsOrNames(null, new List<string> { name }, out KeysetList attemptedItems)?.Find(name);
                this.Application.AddItemToCache(result);
                this.Application.AddItemToCache(attemptedItems?.Find(name), true);
            }

            return result;
        }
        #endregion Find

        #region GetEnumerator
        /// <inheritdoc/>
        public override IEnumerator<Keyset> GetEnumerator()
        {
            return this.GetKeysets().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion GetEnumerator

        #region Indexers
        /// <inheritdoc/>
        public override Keyset this[int index] => this.GetKeysets()[index];
        #endregion Indexers

        #endregion Overrides of KeysetList

        private IList<Keyset> GetKeysets()
        {
            if (!this.Application.TryGetUserList(out IList<Keyset> keysets))
            {
                // On a miss, the fetched list is returned after both it and the attempted list
                // have been added to the cache.
                keysets = this.Application.CoreContext.CoreServiceAccess.GetKeysets(out KeysetList attemptedKeysets);
                this.Application.AddListsToCache(keysets, attemptedKeysets);
            }

            return keysets;
        }
    }
}
