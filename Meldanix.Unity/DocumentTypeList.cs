namespace Meldanix.Unity
{
    using System.Collections.Generic;
    using System.Collections;
    using System;
    using Meldanix.Unity.Extensions;

    /// <summary>
    /// A searchable, indexed list of DocumentType objects.
    /// </summary>
    public class DocumentTypeList : SearchableIndexedList<DocumentType>
    {
        /// <summary>
        /// Read from the server once and then kept; a stored value of zero or less is taken as not
        /// yet loaded.
        /// </summary>
        internal int _count;
        internal Application Application;

        internal DocumentTypeList()
        {
        }

        internal DocumentTypeList(Application application)
        {
            Application = application;
        }
    }

    /// <summary>
    /// A searchable, indexed list of DocumentType objects.
    /// </summary>
    /// <remarks>
    /// Collection uses SC core caching to minimize round trips for client core caching.
    /// </remarks>
    internal class DocumentTypeListImplementation : DocumentTypeList, IEnumerable
    {
        /// <summary>
        /// Gets the number of DocumentType objects in the collection.
        /// </summary>
        public override int Count
        {
            get
            {
                // An empty list keeps the count at zero, so every read of Count loads the list
                // again.
                return _count <= 0 ? _count = GetDocumentTypeList().Count : _count;
            }
        }

        /// <summary>
        /// Gets the contained DocumentType object at the specified index.
        /// </summary>
        /// <remarks>
        /// The index value is globally assigned and not dependent on any
        /// search string or the size of the collection.
        /// </remarks>
        /// <param name="index">Zero-based index into the collection.</param>
        /// <returns>Contained DocumentType object at the specified index.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="index" /> &lt; 0 or
        /// <paramref name="index" /> &gt;= Count
        /// </exception>
        public override DocumentType this[int index]
        {
            get
            {
                return GetDocumentTypeList()[index];
            }
        }

        private int DocumentTypeListCount { get; set; }

        internal DocumentTypeListImplementation(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Determines if the collection contains an item.
        /// </summary>
        /// <remarks>
        /// This method uses the default comparer for type
        /// <see cref="Meldanix.Unity.DocumentType" />.
        /// </remarks>
        /// <param name="item">The value to locate.</param>
        /// <returns>
        /// True if item is found in the list, else false.
        /// </returns>
        public override bool Contains(DocumentType item)
        {
            if (item == null)
            {
                return false;
            }

            // An item cached under its ID is compared with the cached object; only when the ID is
            // not cached is the full list searched.
            if (Application.TryGetUserItem(item.ID, out DocumentType val))
            {
                return EqualityComparer<DocumentType>.Default.Equals(item, val);
            }

            return GetDocumentTypeList().Contains(item);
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
        public override void CopyTo(DocumentType[] array, int arrayIndex)
        {
            // A null array is reported with ArgumentException, not ArgumentNullException.
            if (array == null)
            {
                throw new ArgumentException(nameof(array));
            }

            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(arrayIndex));
            }

            // An index equal to the array length passes here; copying a non-empty list from there
            // still fails in the copy itself.
            if (arrayIndex > array.Length)
            {
                throw new ArgumentException(nameof(arrayIndex));
            }

            GetDocumentTypeList().CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Finds the document type that matches the specified ID.
        /// </summary>
        /// <param name="id">The ID of document type.</param>
        /// <returns>
        /// The document type if the ID matches, or <c>null</c> if one was not found.
        /// </returns>
        public override DocumentType Find(long id)
        {
            // Non-positive IDs return null without any lookup.
            if (id <= 0)
            {
                return null;
            }

            List<long> docTypeIDs = new List<long> { id };

            DocumentTypeList docTypes = GetDocumentTypes(docTypeIDs);
            // Returns null unless exactly one type matched, so an ID cached as invalid also gives
            // null.
            return docTypes.Count == 1 ? docTypes[0] : null;
        }

        /// <summary>
        /// Finds the document type that matches the specified name.
        /// </summary>
        /// <param name="name">The name of document type.</param>
        /// <returns>
        /// The document type that matches the specified name or <c>null</c> if one was not found.
        /// </returns>
        public override DocumentType Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            List<string> docTypeNames = new List<string> { name };

            DocumentTypeList docTypes = GetDocumentTypes(docTypeNames);
            return docTypes.Count == 1 ? docTypes[0] : null;
        }

        /// <summary>
        /// Gets an enumerator for traversing this collection.
        /// </summary>
        /// <returns>An enumerator.</returns>
        public override IEnumerator<DocumentType> GetEnumerator()
        {
            return GetDocumentTypeList().GetEnumerator();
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

        internal DocumentTypeList Find(IList<long> ids)
        {
            return GetDocumentTypes(ids);
        }

        /// <summary>
        /// Looks each ID up in the user cache first and asks the server only for the rest in one
        /// call. Cached IDs come first in the result, then server results in the order the server
        /// returns them.
        /// </summary>
        internal DocumentTypeList GetDocumentTypes(IList<long> docTypeIDs)
        {
            DocumentTypeList result = new DocumentTypeList();

            if (docTypeIDs == null || docTypeIDs.Count == 0)
            {
                return result;
            }

            DocumentType docType = null;
            List<long> docTypeIDsNeeded = new List<long>();

            foreach (long docTypeID in docTypeIDs)
            {
                // A cache hit whose value is null is an ID already known to be invalid; it is
                // skipped and not requested again.
                if (Application.TryGetUserItem(docTypeID, out docType))
                {
                    if (docType != null)
                    {
                        result.Add(docType);
                    }
                }
                else
                {
                    // A duplicate ID that is not cached is requested twice.
                    docTypeIDsNeeded.Add(docTypeID);
                }
            }

            if (docTypeIDsNeeded.Count > 0)
            {
                DocumentTypeList docTypes = Application.CoreContext.CoreServiceAccess.GetDocumentTypesByIDsAndNames(docTypeIDsNeeded, null, out int listCount, out DocumentTypeList invalidIDList);
                // Stored only; nothing shown reads DocumentTypeListCount.
                DocumentTypeListCount = listCount;

                // Add all document types
                foreach (DocumentType docType2 in docTypes)
                {
                    Application.AddItemToCache(docType2);
                    result.Add(docType2);
                }

                // Then add all "invalid" document types (so that other core clients need not look for them later).
                foreach (DocumentType docType3 in invalidIDList)
                {
                    Application.AddItemToCache(docType3, isGlobal: true);
                }
            }

            return result;
        }

        /// <summary>
        /// Same order and caching as the ID overload, keyed by name.
        /// </summary>
        internal DocumentTypeList GetDocumentTypes(IList<string> docTypeNames)
        {
            DocumentTypeList result = new DocumentTypeList();

            if (docTypeNames is null || docTypeNames.Count == 0)
            {
                return result;
            }

            DocumentType docType = null;
            List<string> docTypeNamesNeeded = new List<string>();

            foreach (string docTypeName in docTypeNames)
            {
                if (Application.TryGetUserItem(docTypeName, out docType))
                {
                    if (docType != null)
                    {
                        result.Add(docType);
                    }
                }
                else
                {
                    docTypeNamesNeeded.Add(docTypeName);
                }
            }

            if (docTypeNamesNeeded.Count > 0)
            {
                DocumentTypeList docTypes = Application.CoreContext.CoreServiceAccess.GetDocumentTypesByIDsAndNames(null, docTypeNamesNeeded, out int listCount, out DocumentTypeList invalidIDList);
                DocumentTypeListCount = listCount;

                // Add all document types
                foreach (DocumentType docType2 in docTypes)
                {
                    Application.AddItemToCache(docType2);
                    result.Add(docType2);
                }

                // Then add all "invalid" document types (so that other core clients need not look for them later).
                foreach (DocumentType docType3 in invalidIDList)
                {
                    Application.AddItemToCache(docType3, isGlobal: true);
                }
            }

            return result;
        }

        private IList<DocumentType> GetDocumentTypeList()
        {
            // only retrieve the list if it is not in the client cache
            if (Application.TryGetUserList(out IList<DocumentType> cachedList))
            {
                return cachedList;
            }

            // The server returns the full list plus a stub list, and both are cached together.
            IList<DocumentType> resultList = Application.CoreContext.CoreServiceAccess.GetDocumentTypes(out DocumentTypeList stubList);
            Application.AddListsToCache(resultList, stubList);

            return resultList;
        }
    }

    /// <summary>
    /// A globally applicable searchable, indexed list of DocumentType objects.
    /// </summary>
    internal class GlobalDocumentTypeListImplementation : DocumentTypeList, IEnumerable
    {
        /// <summary>
        /// Gets the DocumentType at the specified index (base 0).
        /// </summary>
        /// <param name="index">Zero-based index into the collection.</param>
        /// <returns>DocumentType object at the specified index.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="index" /> is less than zero, or
        /// <paramref name="index" /> greater than or equal to Count.
        /// </exception>
        public override DocumentType this[int index]
        {
            get
            {
                return GetGlobalDocumentTypeList()[index];
            }
        }

        internal GlobalDocumentTypeListImplementation(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Finds the first global document type whose numeric ID matches
        /// the value specified.
        /// </summary>
        /// <param name="id">The DocumentType ID to search for.</param>
        /// <returns>
        /// The global document type if a match is found, and <c>null</c> if one is not.
        /// </returns>
        public override DocumentType Find(long id)
        {
            if (id <= 0)
            {
                return null;
            }

            List<long> docTypeIDs = new List<long> { id };

            DocumentTypeList docTypes = GetGlobalDocumentTypes(docTypeIDs);
            return docTypes.Count == 1 ? docTypes[0] : null;
        }

        /// <summary>
        /// Finds the first global document type whose name matches
        /// the value specified.
        /// </summary>
        /// <param name="name">The DocumentType's name to search for.</param>
        /// <returns>
        /// The global document type if a match is found, and <c>null</c> if one is not.
        /// </returns>
        public override DocumentType Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            List<string> docTypeNames = new List<string> { name };

            DocumentTypeList docTypes = GetGlobalDocumentTypes(docTypeNames);
            return docTypes.Count == 1 ? docTypes[0] : null;
        }

        /// <summary>
        /// Gets an enumerator for accessing the collection.
        /// </summary>
        /// <returns>
        /// An enumerator for accessing the collection.
        /// </returns>
        public override IEnumerator<DocumentType> GetEnumerator()
        {
            return GetGlobalDocumentTypeList().GetEnumerator();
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

        /// <summary>
        /// A cache hit returns the cached global list, but after a fetch the stub list is returned
        /// instead of the full list, so the first call and later calls can give different items.
        /// </summary>
        internal IList<DocumentType> GetGlobalDocumentTypeList()
        {
            // only retrieve the list if it is not in the client cache
            if (Application.TryGetGlobalList(out IList<DocumentType> cachedList))
            {
                return cachedList;
            }

            IList<DocumentType> globalList = Application.CoreContext.CoreServiceAccess.GetDocumentTypes(out DocumentTypeList stubList);
            Application.AddListsToCache(globalList, stubList);

            return stubList;
        }

        /// <summary>
        /// Unlike the user version, entries the server marks invalid are added to the result ahead
        /// of the valid ones.
        /// </summary>
        internal DocumentTypeList GetGlobalDocumentTypes(List<long> docTypeIDs)
        {
            DocumentTypeList result = new DocumentTypeList();

            if (docTypeIDs == null || docTypeIDs.Count == 0)
            {
                return result;
            }

            DocumentType docType = null;
            List<long> docTypeIDsNeeded = new List<long>();

            foreach (long docTypeID in docTypeIDs)
            {
                if (Application.TryGetGlobalItem(docTypeID, out docType))
                {
                    // Ignore globals that aren't found. Return those that are found.
                    if (docType != null)
                    {
                        result.Add(docType);
                    }
                }
                else
                {
                    docTypeIDsNeeded.Add(docTypeID);
                }
            }

            if (docTypeIDsNeeded.Count > 0)
            {
                DocumentTypeList docTypes = Application.CoreContext.CoreServiceAccess.GetDocumentTypesByIDsAndNames(docTypeIDsNeeded, null, out int listCount, out DocumentTypeList invalidIDList);
                // Overwrites the cached count with the count from this partial lookup.
                _count = listCount;

                // Add all invalid entries to the client's global cache (so that other core clients need not look for them later).
                foreach (DocumentType docType2 in invalidIDList)
                {
                    Application.AddItemToCache(docType2, isGlobal: true);
                    result.Add(docType2);
                }

                // Then add all valid entries to the client's global cache.
                foreach (DocumentType docType3 in docTypes)
                {
                    Application.AddItemToCache(docType3);
                    result.Add(docType3);
                }
            }

            return result;
        }

        internal DocumentTypeList GetGlobalDocumentTypes(List<string> docTypeNames)
        {
            DocumentTypeList result = new DocumentTypeList();

            if (docTypeNames == null || docTypeNames.Count == 0)
            {
                return result;
            }

            DocumentType docType = null;
            List<string> docTypeNamesNeeded = new List<string>();

            foreach (string docTypeName in docTypeNames)
            {
                if (Application.TryGetGlobalItem(docTypeName, out docType))
                {
                    // Ignore globals that aren't found. Return those that are found.
                    if (docType != null)
                    {
                        result.Add(docType);
                    }
                }
                else
                {
                    docTypeNamesNeeded.Add(docTypeName);
                }
            }

            if (docTypeNamesNeeded.Count > 0)
            {
                DocumentTypeList docTypes = Application.CoreContext.CoreServiceAccess.GetDocumentTypesByIDsAndNames(null, docTypeNamesNeeded, out _, out DocumentTypeList invalidIDList);

                // Add all invalid entries to the client's global cache (so that other core clients need not look for them later).
                foreach (DocumentType docType2 in invalidIDList)
                {
                    Application.AddItemToCache(docType2, isGlobal: true);
                    result.Add(docType2);
                }

                // Then add all valid entries to the client's global cache.
                foreach (DocumentType docType3 in docTypes)
                {
                    Application.AddItemToCache(docType3);
                    result.Add(docType3);
                }
            }

            return result;
        }
    }
}
