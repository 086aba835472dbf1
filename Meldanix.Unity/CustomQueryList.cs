using System.Collections.Generic;

using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// A List type for CustomQueries.
    /// </summary>
    public class CustomQueryList : SearchableIndexedList<CustomQuery>
    {
        internal Application Application;

        #region Constructors
        internal CustomQueryList()
        { }

        internal CustomQueryList(Application application)
        {
            Application = application;
        }

        #endregion
    }

    /// <summary>
    /// Reads through the application's cache on every access, fetching the user's full list from
    /// the server on a miss.
    /// </summary>
    internal class CustomQueryListImplementation : CustomQueryList
    {
        #region Properties
        public override int Count
        {
            get
            {
                // Each read may reach the server if the user list is not cached.
                return getCustomQueries().Count;
            }
        }

        public override CustomQuery this[int index]
        {
            get
            {
                return getCustomQueries()[index];
            }
        }

        #endregion

        #region Constructors

        internal CustomQueryListImplementation(Application app)
            : base (app)
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the current CustomQueryList contains a specific value.
        /// </summary>
        /// <param name="item">The CustomQuery to check against.</param>
        /// <returns>True if the value exists. False otherwise.</returns>
        public override bool Contains(CustomQuery item)
        {
            if (item == null)
            {
                return false;
            }

            CustomQuery customQuery;
            // A cached match is compared by equality, not reference; when the user list is
            // complete the cache lookup is true even if the ID is missing, and the result then
            // rests on comparing with null.
            if (Application.TryGetUserItem<CustomQuery>(item.ID, out customQuery))
            {
                return EqualityComparer<CustomQuery>.Default.Equals(item, customQuery);
            }

            return getCustomQueries().Contains(item);
        }

        /// <summary>
        /// Copies the elements of the CustomQueryList to an Array, starting at a particular Array index.
        /// </summary>
        /// <param name="array">The destination Array where the CustomQueries will be stored.</param>
        /// <param name="arrayIndex">The coordinate in the Array where storing begins.</param>
        public override void CopyTo(CustomQuery[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new System.ArgumentNullException("array");
            }
            else if (arrayIndex < 0)
            {
                throw new System.ArgumentOutOfRangeException("arrayIndex");
            }
            else if (arrayIndex > array.Length)
            {
                // An index equal to the array length is allowed here; the copy itself fails if the
                // items do not fit.
                throw new System.ArgumentException("arrayIndex");
            }

            getCustomQueries().CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Retrieves the custom query with the specified ID.
        /// </summary>
        /// <param name="id">The ID of the custom query.</param>
        /// <returns>The custom query, or null if a custom query with that ID does not exist.</returns>
        public override CustomQuery Find(long id)
        {
            // IDs at or below zero are treated as not found without a lookup.
            if (id <= 0)
            {
                return null;
            }

            CustomQuery query;
            // A true result can carry a null query when the user list is complete, which is then
            // returned as not found without a server call.
            if (!Application.TryGetUserItem<CustomQuery>(id, out query))
            {
                // The server may return null or no match, so a null query can be passed on to the
                // cache.
                query = Application.CoreContext.CoreServiceAccess.GetCustomQueriesByIdsOrNames(new List<long>() { id }, null)?.Find(id);
                Application.AddItemToCache(query);
            }

            return query;
        }

        /// <summary>
        /// Retrieves the custom query with the specified name.
        /// </summary>
        /// <param name="name">The name of the custom query.</param>
        /// <returns>The custom query, or null if a custom query with that name doesn't exist.</returns>
        public override CustomQuery Find(string name)
        {
            // Null or empty names are treated as not found without a lookup.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            CustomQuery query;
            if (!Application.TryGetUserItem<CustomQuery>(name, out query))
            {
                query = Application.CoreContext.CoreServiceAccess.GetCustomQueriesByIdsOrNames(null, new List<string>() { name })?.Find(name);
                Application.AddItemToCache(query);
            }

            return query;
        }

        /// <summary>
        /// Returns an enumerator for the current CustomQueryList.
        /// </summary>
        /// <returns>An enumerator for the current CustomQueryList.</returns>
        public override IEnumerator<CustomQuery> GetEnumerator()
        {
            return getCustomQueries().GetEnumerator();
        }

        private IList<CustomQuery> getCustomQueries()
        {
            IList<CustomQuery> queries;
            // On a miss the fetched list is cached as complete, so later single lookups take it as
            // the whole user set.
            if (!Application.TryGetUserList<CustomQuery>(out queries))
            {
                queries = Application.CoreContext.CoreServiceAccess.GetCustomQueries();
                Application.AddUserListToCache(queries);
            }

            return queries;
        }

        #endregion
    }
}
