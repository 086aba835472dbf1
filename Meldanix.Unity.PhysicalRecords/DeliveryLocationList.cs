using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.PhysicalRecords
{
    /// <summary>
    /// A list of Delivery Locations.
    /// </summary>
    public class DeliveryLocationList : SearchableIndexedList<DeliveryLocation>
    {
        /// <summary>
        /// Application associated with this list.
        /// </summary>
        internal Application _application;

        /// <summary>
        /// Constructs an empty instance of DeliveryLocationList
        /// </summary>
        internal DeliveryLocationList() : base()
        {
        }

        /// <summary>
        /// Constructs an empty instance of DeliveryLocationList from the app definition.
        /// </summary>
        /// <param name="application">Application associated with this Delivery Location list.</param>
        internal DeliveryLocationList(Application application) : base()
        {
            // Every lookup in the lazy subclass goes through this application, so it must not be
            // null.
            _application = application;
        }
    }

    /// <summary>
    /// Implements a lazily loaded Delivery Location List.
    /// </summary>
    internal class DeliveryLocationListImplementation : DeliveryLocationList, IEnumerable
    {
        /// <summary>
        /// Constructs a new lazily loaded list of Delivery Locations.
        /// </summary>
        /// <param name="application">The application definition.</param>
        internal DeliveryLocationListImplementation(Application application) : base(application) { }

        /// <inheritdoc />
        public override DeliveryLocation this[int index]
        {
            // Each read fetches the whole list from the cache, or from the service if it is not
            // cached.
            get
            {
                return GetDeliveryLocationList()[index];
            }
        }

        /// <inheritdoc />
        public override int Count
        {
            get
            {
                return GetDeliveryLocationList().Count;
            }
        }

        /// <inheritdoc />
        /// <remarks>
        /// This call will check the cache for the item first.
        /// If the item exists in the cache already, then it is compared with the cached instance;
        /// otherwise the full list of Delivery Locations is searched.
        /// </remarks>
        public override bool Contains(DeliveryLocation item)
        {
            // Null is never contained in the list.
            if (item == null) return false;

            DeliveryLocation fromCache;
            // A cached item with the same ID settles the answer by equality with that instance,
            // with no fallback to the full list.
            if (_application.TryGetUserItem(item.ID, out fromCache)) return EqualityComparer<DeliveryLocation>.Default.Equals(item, fromCache);
            return GetDeliveryLocationList().Contains(item);
        }

        /// <inheritdoc />
        public override void CopyTo(DeliveryLocation[] array, int arrayIndex)
        {
            if (null == array)
                throw new ArgumentNullException(nameof(array));

            if (arrayIndex < 0)
                throw new ArgumentOutOfRangeException(nameof(arrayIndex));

            // An index equal to array.Length gets through this check; the copy below then decides
            // the outcome.
            if (arrayIndex > array.Length)
                throw new ArgumentException(nameof(arrayIndex));

            GetDeliveryLocationList().CopyTo(array, arrayIndex);
        }

        /// <inheritdoc />
        public override DeliveryLocation Find(long id)
        {
            // IDs of zero or below are treated as absent, with no service call.
            if (id <= 0) return null;

            DeliveryLocation fromCache;
            if (_application.TryGetUserItem(id, out fromCache))
            {
                return fromCache;
            }

            var deliveryLocationsByIdsOrNames =
                _application.CoreContext.PhysicalRecordsServiceAccess.GetDeliveryLocationsByIdsOrNames(new List<long>() { id }, null);
            // Only the returned list's match is taken; when there is none, a null is passed to the
            // cache.
            fromCache = deliveryLocationsByIdsOrNames?.Find(id);
            _application.AddItemToCache(fromCache);
            return fromCache;
        }

        /// <inheritdoc />
        public override DeliveryLocation Find(string name)
        {
            // A null or empty name returns null without asking the service.
            if (String.IsNullOrEmpty(name)) return null;

            DeliveryLocation fromCache;
            if (_application.TryGetUserItem(name, out fromCache))
            {
                return fromCache;
            }

            var deliveryLocationsByIdsOrNames =
                _application.CoreContext.PhysicalRecordsServiceAccess.GetDeliveryLocationsByIdsOrNames(null, new List<string>() { name });
            fromCache = deliveryLocationsByIdsOrNames?.Find(name);
            _application.AddItemToCache(fromCache);
            return fromCache;
        }

        /// <inheritdoc />
        public override IEnumerator<DeliveryLocation> GetEnumerator()
        {
            return GetDeliveryLocationList().GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets the actual enumerable list of Delivery Locations.
        /// </summary>
        /// <returns>an enumerable list of Delivery Locations.</returns>
        public IList<DeliveryLocation> GetDeliveryLocationList()
        {
            IList<DeliveryLocation> fromCache;

            // On a cache miss, every location is fetched once and cached for later calls.
            if (!_application.TryGetUserList(out fromCache))
            {
                fromCache = _application.CoreContext.PhysicalRecordsServiceAccess.GetDeliveryLocations();
                _application.AddUserListToCache(fromCache);
            }

            return fromCache;
        }
    }
}
