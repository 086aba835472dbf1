namespace Meldanix.Unity
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Unity.Extensions;

    /// <summary>
    /// A searchable, indexed list of DocumentTypeGroup objects.
    /// </summary>
    public class DocumentTypeGroupList : SearchableIndexedList<DocumentTypeGroup>
    {
        internal Application Application;

        internal DocumentTypeGroupList()
        {
        }

        internal DocumentTypeGroupList(Application application)
        {
            Application = application;
        }
    }

    /// <summary>
    /// A searchable, indexed list of DocumentTypeGroup objects.
    /// </summary>
    /// <remarks>
    /// Collection uses SC core caching to minimize round trips for client core caching.
    /// </remarks>
    internal class DocumentTypeGroupListImplementation : DocumentTypeGroupList, IEnumerable
    {
        /// <summary>
        /// Gets the number of DocumentTypeGroup objects in the collection.
        /// </summary>
        public override int Count
        {
            get
            {
                // Reading Count loads the full list when it is not cached.
                return getDocumentTypeGroupList().Count;
            }
        }

        /// <summary>
        /// Gets the contained DocumentTypeGroup object at the specified index.
        /// </summary>
        /// <remarks>
        /// The index value is globally assigned and not dependent on any
        /// search string or the size of the collection.
        /// </remarks>
        /// <param name="index">Zero-based index into the collection.</param>
        /// <returns>Contained DocumentTypeGroup object at the specified index.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="index" /> &lt; 0 or
        /// <paramref name="index" /> &gt;= Count
        /// </exception>
        public override DocumentTypeGroup this[int index]
        {
            get
            {
                return getDocumentTypeGroupList()[index];
            }
        }

        internal DocumentTypeGroupListImplementation(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Determines if the collection contains an item.
        /// </summary>
        /// <remarks>This method uses the default comparer for type
        /// <see cref="Meldanix.Unity.DocumentTypeGroup" />.</remarks>
        /// <param name="item">The value to locate.</param>
        /// <returns>True if item is found in the list, else false.</returns>
        public override bool Contains(DocumentTypeGroup item)
        {
            if (item == null)
            {
                return false;
            }

            // A cached item is compared with the cached object; otherwise the full list is
            // searched.
            if (Application.TryGetUserItem(item.ID, out DocumentTypeGroup val2))
            {
                return EqualityComparer<DocumentTypeGroup>.Default.Equals(item, val2);
            }

            return getDocumentTypeGroupList().Contains(item);
        }

        /// <summary>
        /// Copies the contained items in the collection to an array.
        /// </summary>
        /// <param name="array">The target array.</param>
        /// <param name="arrayIndex">
        /// The zero-based index in the target array at
        /// which to begin copying.
        /// </param>
        /// <exception cref="System.ArgumentNullException"><paramref name="array" /> is null.</exception>
        /// <exception cref="System.ArgumentException"><paramref name="arrayIndex" /> &gt;
        /// <paramref name="array" /> length.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="arrayIndex" />
        /// &lt; 0.</exception>
        public override void CopyTo(DocumentTypeGroup[] array, int arrayIndex)
        {
            // This list throws ArgumentNullException for a null array, unlike the other lists
            // here, which throw ArgumentException.
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }

            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(arrayIndex));
            }

            if (arrayIndex > array.Length)
            {
                throw new ArgumentException(nameof(arrayIndex));
            }

            getDocumentTypeGroupList().CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Finds the document type group that matches the specified ID.
        /// </summary>
        /// <param name="id">The ID of document type group.</param>
        /// <returns>
        /// The document type group if the ID matches, or <c>null</c> if one was not found.
        /// </returns>
        public override DocumentTypeGroup Find(long id)
        {
            if (id <= 0)
            {
                return null;
            }

            // A cached entry, including one cached for a not-found ID, is returned without a
            // server call.
            if (Application.TryGetUserItem(id, out DocumentTypeGroup userItem))
            {
                return userItem;
            }

            Meldanix.Unity.Services.ICoreServiceAccess coreServiceAccess = Application.CoreContext.CoreServiceAccess;
            // A null server result gives a null group here instead of an exception.
            DocumentTypeGroup result = coreServiceAccess.GetDocumentTypeGroupsByIdsOrNames(new List<long> { id }, null, out DocumentTypeGroupList invalidList)?.Find(id);

            // Both calls may pass null when the ID is absent from a list.
            Application.AddItemToCache(result);
            // The invalid entry is cached with updateList so that later lookups find it in the
            // cache and skip the server.
            Application.AddItemToCache(invalidList?.Find(id), isGlobal: true);

            return result;
        }

        /// <summary>
        /// Finds the document type group that matches the specified name.
        /// </summary>
        /// <param name="name">The name of document type group.</param>
        /// <returns>
        /// The document type group that matches the specified name or <c>null</c> if one was not found.
        /// </returns>
        public override DocumentTypeGroup Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (Application.TryGetUserItem(name, out DocumentTypeGroup userItem))
            {
                return userItem;
            }

            Meldanix.Unity.Services.ICoreServiceAccess coreServiceAccess = Application.CoreContext.CoreServiceAccess;
            DocumentTypeGroup result = coreServiceAccess.GetDocumentTypeGroupsByIdsOrNames(null, new List<string> { name }, out DocumentTypeGroupList invalidList)?.Find(name);

            Application.AddItemToCache(result);
            Application.AddItemToCache(invalidList?.Find(name), isGlobal: true);

            return result;
        }

        /// <summary>
        /// Gets an enumerator for traversing this collection.
        /// </summary>
        /// <returns>An enumerator.</returns>
        public override IEnumerator<DocumentTypeGroup> GetEnumerator()
        {
            return getDocumentTypeGroupList().GetEnumerator();
        }

        /// <summary>
        /// Gets an enumerator for traversing this collection.
        /// </summary>
        /// <remarks>
        /// This method hides the base class's definition for GetEnumerator.
        /// </remarks>
        /// <returns>An enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IList<DocumentTypeGroup> getDocumentTypeGroupList()
        {
            if (Application.TryGetUserList(out IList<DocumentTypeGroup> cachedList))
            {
                return cachedList;
            }

            // The full list and stub list are fetched once and cached together; the full list is
            // returned.
            IList<DocumentTypeGroup> resultList = Application.CoreContext.CoreServiceAccess.GetDocumentTypeGroups(out DocumentTypeGroupList stubList);
            Application.AddListsToCache(resultList, stubList);

            return resultList;
        }
    }

    /// <summary>
    /// A globally applicable searchable, indexed list of DocumentTypeGroup objects.
    /// </summary>
    internal class GlobalDocumentTypeGroupListImplementation : DocumentTypeGroupList, IEnumerable
    {
        /// <summary>
        /// Gets the number of DocumentTypeGroup objects contained in the collection.
        /// </summary>
        public override int Count
        {
            get
            {
                return getGlobalDocumentTypeGroupList().Count;
            }
        }

        /// <summary>
        /// Gets the DocumentTypeGroup at the specified index (base 0).
        /// </summary>
        /// <param name="index">Zero-based index into the collection.</param>
        /// <returns>DocumentTypeGroup object at the specified index.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="index" /> is less than zero, or
        /// <paramref name="index" /> greater than or equal to Count.
        /// </exception>
        public override DocumentTypeGroup this[int index]
        {
            get
            {
                return getGlobalDocumentTypeGroupList()[index];
            }
        }

        internal GlobalDocumentTypeGroupListImplementation(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Determines if the collection contains an item.
        /// </summary>
        /// <remarks>This method uses the default comparer for type
        /// <see cref="Meldanix.Unity.DocumentTypeGroup" />.</remarks>
        /// <param name="item">The value to locate.</param>
        /// <returns>True if item is found in the list, else false.</returns>
        public override bool Contains(DocumentTypeGroup item)
        {
            if (item == null)
            {
                return false;
            }

            if (Application.TryGetGlobalItem(item.ID, out DocumentTypeGroup val))
            {
                return EqualityComparer<DocumentTypeGroup>.Default.Equals(item, val);
            }

            return getGlobalDocumentTypeGroupList().Contains(item);
        }

        /// <summary>
        /// Copies the contained items in the collection to an array.
        /// </summary>
        /// <param name="array">The target array.</param>
        /// <param name="arrayIndex">
        /// The zero-based index in the target array at
        /// which to begin copying.
        /// </param>
        /// <exception cref="System.ArgumentException"><paramref name="array" /> is null,
        /// or <paramref name="arrayIndex" /> &gt; <paramref name="array" /> length.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="arrayIndex" />
        /// &lt; 0.</exception>
        public override void CopyTo(DocumentTypeGroup[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentException(nameof(array));
            }

            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(arrayIndex));
            }

            if (arrayIndex > array.Length)
            {
                throw new ArgumentException(nameof(arrayIndex));
            }

            getGlobalDocumentTypeGroupList().CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Finds the first global document type group whose numeric ID matches
        /// the value specified.
        /// </summary>
        /// <param name="id">The document type group ID to search for.</param>
        /// <returns>
        /// The global document type group if a match is found, and <c>null</c> if one is not.
        /// </returns>
        public override DocumentTypeGroup Find(long id)
        {
            if (id <= 0)
            {
                return null;
            }

            if (Application.TryGetGlobalItem(id, out DocumentTypeGroup fetchedItem))
            {
                return fetchedItem;
            }

            DocumentTypeGroupList validList = Application.CoreContext.CoreServiceAccess.GetDocumentTypeGroupsByIdsOrNames(new List<long> { id }, null, out DocumentTypeGroupList invalidList);
            // An entry marked invalid takes precedence over a valid match for the same ID, so the
            // caller may get the invalid stub.
            DocumentTypeGroup result = invalidList != null && invalidList.Count > 0 ? invalidList.Find(id) : validList?.Find(id);

            // Both results are cached, valid without and invalid with updateList, so the next
            // lookup for this ID skips the server.
            Application.AddItemToCache(validList?.Find(id), isGlobal: false);
            Application.AddItemToCache(invalidList?.Find(id), isGlobal: true);

            return result;
        }

        /// <summary>
        /// Finds the first global document type group whose name matches
        /// the value specified.
        /// </summary>
        /// <param name="name">The document type group name to search for.</param>
        /// <returns>
        /// The global document type group if a match is found, and <c>null</c> if one is not.
        /// </returns>
        public override DocumentTypeGroup Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (Application.TryGetGlobalItem(name, out DocumentTypeGroup fetchedItem))
            {
                return fetchedItem;
            }

            Meldanix.Unity.Services.ICoreServiceAccess coreServiceAccess = Application.CoreContext.CoreServiceAccess;
            DocumentTypeGroupList validList = coreServiceAccess.GetDocumentTypeGroupsByIdsOrNames(null, new List<string> { name }, out DocumentTypeGroupList invalidList);
            // Same precedence as the ID lookup: the invalid entry is returned when the server
            // reports any invalid names.
            DocumentTypeGroup result = invalidList != null && invalidList.Count > 0 ? invalidList.Find(name) : validList?.Find(name);

            Application.AddItemToCache(invalidList?.Find(name), isGlobal: true);
            Application.AddItemToCache(validList?.Find(name), isGlobal: false);

            return result;
        }

        /// <summary>
        /// Gets an enumerator for accessing the collection.
        /// </summary>
        /// <returns>
        /// An enumerator for accessing the collection.
        /// </returns>
        public override IEnumerator<DocumentTypeGroup> GetEnumerator()
        {
            return getGlobalDocumentTypeGroupList().GetEnumerator();
        }

        /// <summary>
        /// Gets an enumerator for traversing this collection.
        /// </summary>
        /// <remarks>
        /// This method hides the base class's definition for GetEnumerator.
        /// </remarks>
        /// <returns>An enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IList<DocumentTypeGroup> getGlobalDocumentTypeGroupList()
        {
            if (Application.TryGetGlobalList(out IList<DocumentTypeGroup> cachedList))
            {
                return cachedList;
            }

            IList<DocumentTypeGroup> globalList = Application.CoreContext.CoreServiceAccess.GetDocumentTypeGroups(out DocumentTypeGroupList stubList);

            Application.AddListsToCache(globalList, stubList);

            // After a fetch this returns the stub list, while a cache hit returns the cached
            // global list.
            return stubList;
        }
    }
}
