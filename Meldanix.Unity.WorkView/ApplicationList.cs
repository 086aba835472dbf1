using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Represents a list of readonly WorkView applications.
    /// </summary>
    public class ApplicationList : SearchableIndexedList<Application>
    {
        /// <summary>
        /// This field holds the owning session, which gives access to the cache and the server; it
        /// is null when the parameterless constructor is used.
        /// </summary>
        internal Unity.Application Application;

        /// <summary>
        /// An instance built this way has no session, so the implementation class cannot use it.
        /// </summary>
        internal ApplicationList() { }

        /// <summary>
        /// The session is stored without a null check.
        /// </summary>
        internal ApplicationList(Unity.Application application)
        {
            Application = application;
        }

    }

    /// <summary>
    /// This class answers every call from the session cache, fetching from the server when needed,
    /// instead of keeping its own items.
    /// </summary>
    internal class ApplicationListImplementation : ApplicationList, IEnumerable
    {
        public ApplicationListImplementation(Unity.Application application) : base(application)
        {
        }

        /// <summary>
        /// Determines if the application is in the list.
        /// </summary>
        /// <param name="item">The application to locate in the application list.</param>
        /// <returns>True if application is in the list, otherwise false.</returns>
        public override bool Contains(Application item)
        {
            // A null item is treated as absent rather than raising an exception.
            if (item == null) return false;
            // When the ID is cached, the cached instance decides the answer, and the full list is
            // not loaded.
            if (Application.TryGetUserItem(item.ID, out Application userItem))
                return EqualityComparer<Application>.Default.Equals(item, userItem);
            // The full list is loaded only when the item's ID is not in the cache.
            return GetApplications().Contains(item);
        }

        /// <summary>
        /// Reading Count loads and caches the full list on first use.
        /// </summary>
        public override int Count => GetApplications().Count;
        public override Application this[int index]
        {
            get
            {
                // A negative index is rejected here; an index that is too large fails inside the
                // list.
                if (index < 0) throw new ArgumentOutOfRangeException(nameof(index));
                return GetApplications()[index];
            }
        }
        /// <summary>
        /// Copy to the target array, starting at the specified arrayIndex, all application in the list.
        /// </summary>
        /// <param name="array">The target array.</param>
        /// <param name="arrayIndex">The index of the target array to begin copying from.</param>
        public override void CopyTo(Application[] array, int arrayIndex)
        {
            if (array == null) throw new ArgumentNullException(nameof(array));
            // A negative start index is rejected before any copying.
            if (arrayIndex < 0) throw new ArgumentOutOfRangeException(nameof(arrayIndex));
            // An index equal to the array length is accepted here, and overflow past the end is
            // left to the inner CopyTo.
            if (arrayIndex > array.Length) throw new ArgumentException(nameof(arrayIndex));
            GetApplications().CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Finds the application in the application list by id.
        /// </summary>
        /// <remarks>
        /// If the application is not in the cache, it will be requested from the server.
        /// </remarks>
        /// <param name="id">The ID of the application to locate in the application list.</param>
        /// <returns>The application if found, otherwise null.</returns>
        public override Application Find(long id)
        {
            // A cached item is returned without contacting the server.
            if (Application.TryGetUserItem(id, out Application application)) return application;
            var items = Application.CoreContext.WorkViewServiceAccess.GetApplicationsByIdsOrNames(
                new List<long> { id },
                null);
            
            // The server's result is searched again, so an empty or null result gives null.
            application = items?.Find(id);
            // A null application is also passed to the cache.
            Application.AddItemToCache(application);
            return application;
        }

        /// <summary>
        /// Finds the application in the application list by name.
        /// </summary>
        /// <remarks>
        /// If the application is not in the cache, it will be requested from the server.
        /// </remarks>
        /// <param name="name">The name of the application to locate in the application list.</param>
        /// <returns>The application if found, otherwise null.</returns>
        public override Application Find(string name)
        {
            // A null or empty name returns null without any cache or server lookup.
            if (string.IsNullOrEmpty(name)) return null;
            Application application = null;
            if (!Application.TryGetUserItem(name, out application))
            {
                // Only the name list is sent; the ID list is null.
                var items = Application.CoreContext.WorkViewServiceAccess.GetApplicationsByIdsOrNames(
                    null,
                    new List<string> { name });
                // A null response, or no match in it, leaves the result null.
                application = items?.Find(name);
                // A null result is still passed to the cache.
                Application.AddItemToCache(application);
            }

            // The result comes either from the cache or from the server; it is null when the name
            // is not found.
            return application;

        }

        /// <summary>
        /// Returns an enumerable list of applications.
        /// </summary>
        /// <remarks>
        /// If the list of applications does not exist in the cache, it will be requested from the server.
        /// </remarks>
        /// <returns>An immutable list of applications.</returns>
        public override IEnumerator<Application> GetEnumerator()
        {
            // Enumeration uses the cached list once it has been loaded.
            return GetApplications().GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator forwards to the generic one, so both read the same cached
        /// list.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The full list is fetched from the server once per cache miss and then reused from the
        /// cache.
        /// </summary>
        private IList<Application> GetApplications()
        {
            if (!Application.TryGetUserList(out IList<Application> apps))
            {
                // No null check follows, so a null result from the service is cached as it is.
                apps = Application.CoreContext.WorkViewServiceAccess.GetApplications();
                Application.AddUserListToCache(apps);
            }
            return apps;
        }
    }
}
