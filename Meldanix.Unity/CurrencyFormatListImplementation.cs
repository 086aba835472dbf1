/*
 * Serves currency formats on demand from the Application's caches and falls back to the core
 * service. Count, the indexer, CopyTo, enumeration and the fallback in Contains all go through
 * GetCurrencyFormatList. That method fetches every format once and stores the list in the
 * Application's user-list cache. Find by ID or by name first checks the per-item cache, then asks
 * the service for just that one key and adds the result to the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    internal sealed class CurrencyFormatListImplementation : CurrencyFormatList, IEnumerable
    {
        public override int Count
        {
            get { return GetCurrencyFormatList().Count; }
        }

        public override CurrencyFormat this[int index]
        {
            get { return GetCurrencyFormatList()[index]; }
        }

        internal CurrencyFormatListImplementation(Application application)
            : base(application)
        {
        }

        public override bool Contains(CurrencyFormat item)
        {
            // A null item is reported as absent rather than rejected with an exception.
            if (item == null)
            {
                return false;
            }

            CurrencyFormat existingItem;
            // When a cached item has the same ID, the answer rests on Equals against that cached
            // instance and the full list is not consulted. For example, a format with ID 7 that
            // does not equal the cached ID 7 yields false.
            if (Application.TryGetUserItem(item.ID, out existingItem))
            {
                return item.Equals(existingItem);
            }

            return GetCurrencyFormatList().Contains(item);
        }

        public override void CopyTo(CurrencyFormat[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }

            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(arrayIndex));
            }

            GetCurrencyFormatList().CopyTo(array, arrayIndex);
        }

        public override CurrencyFormat Find(long id)
        {
            // IDs of zero or below return null without touching the caches or the service.
            if (id <= 0)
            {
                return null;
            }

            CurrencyFormat item;
            if (Application.TryGetUserItem(id, out item))
            {
                return item;
            }

            var coreAccess = Application.CoreContext.CoreServiceAccess;
            // The service takes an ID list and a name list, so passing only a one-element ID list
            // with names null asks for a single format by ID.
            var ids = new List<long> { id };
            var currencyFormats = coreAccess.GetCurrencyFormatsByIdsOrNames(ids, null);
            // The null-conditional gives a null item when the service returns no list.
            item = currencyFormats?.Find(id);

            Application.AddItemToCache(item);

            return item;
        }

        public override CurrencyFormat Find(string name)
        {
            // Null or empty names return null at once, before any cache or service lookup.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            CurrencyFormat item;
            if (Application.TryGetUserItem(name, out item))
            {
                return item;
            }

            var coreAccess = Application.CoreContext.CoreServiceAccess;
            var names = new List<string> { name };
            var currencyFormats = coreAccess.GetCurrencyFormatsByIdsOrNames(null, names);
            item = currencyFormats?.Find(name);

            Application.AddItemToCache(item);

            return item;
        }

        public override IEnumerator<CurrencyFormat> GetEnumerator()
        {
            return GetCurrencyFormatList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IList<CurrencyFormat> GetCurrencyFormatList()
        {
            IList<CurrencyFormat> currencyFormats;
            // Every call re-checks the cache, so the service is only asked when no list has been
            // cached yet.
            if (!Application.TryGetUserList(out currencyFormats))
            {
                currencyFormats = Application.CoreContext.CoreServiceAccess.GetCurrencyFormats();
                Application.AddUserListToCache(currencyFormats);
            }

            return currencyFormats;
        }
    }
}
