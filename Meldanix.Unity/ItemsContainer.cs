using Meldanix.Unity.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity
{
    /// <summary>
    /// Provides a way to manage collections of objects that implement IIndexedByID and/or IndexedByName.
    /// </summary>
    /// <typeparam name="T">The type of items contained in this collection.</typeparam>
    internal class ItemsContainer<T> : UserItemsContainer<T>
    {
        #region Private fields

        /// <summary>
        /// Global items are kept apart from the user dictionaries in the base class, so an item
        /// known globally is not taken as one the user may see.
        /// </summary>
        private readonly ConcurrentDictionaryImplementation<long, T> GlobalIDDictionary = new();
        /// <summary>
        /// Names match without regard to case under the current culture, so "Report" and "report"
        /// share one entry.
        /// </summary>
        private readonly ConcurrentDictionaryImplementation<string, T> GlobalNameDictionary = new(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// This value is used to determine if the current global list is complete, used to enable the three get all functionalities.
        /// </summary>
        private bool HasCompleteGlobalList = false;

        #endregion

        #region Public methods

        /// <summary>
        /// Adds an item to the collection. An item whose ID or name is already present does not replace the existing one.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <param name="isGlobal">If true, item will be added to the global list instead of the user list.</param>
        public void AddItem(T item, bool isGlobal)
        {
            if (isGlobal)
            {
                AddToDictionary(item);
            }
            else
            {
                AddItem(item);
            }
        }

        /// <summary>
        /// Adds a list of items to the collection.
        /// </summary>
        /// <param name="list">The list of items to add.</param>
        /// <param name="isGlobalList">If true, list will be added to the global list instead of the user list.</param>
        public void AddList(IList<T> list, bool isGlobalList)
        {
            // A null list with isGlobalList true falls through to the base AddList, which ignores
            // null, so the global list is not marked complete.
            if (isGlobalList && list != null)
            {
                foreach (var item in list)
                {
                    AddToDictionary(item);
                }

                // Set only after every item is stored, so a lookup that sees the flag finds the
                // whole global set.
                HasCompleteGlobalList = true;
            }
            else
            {
                AddList(list);
            }
        }

        /// <summary>
        /// Adds a list to the global and user lists
        /// </summary>
        /// <param name="userList">The user's list of items</param>
        /// <param name="globalList">The global list of items</param>
        public void AddLists(IList<T> userList, IList<T> globalList)
        {
            AddList(userList);

            // The global list is added after the user list, and each side keeps its first item per
            // ID or name.
            AddList(globalList, true);
        }

        /// <summary>
        /// Attempts to retrieve an item by id from the global collection. If no item is found there, 
        /// the user collection is checked. Returns true if an item is found or the global list is complete.
        /// </summary>
        /// <param name="id">The ID of the item.</param>
        /// <param name="item">The returned item if found, otherwise null.</param>
        /// <returns>true if an item is found or the global list is complete; otherwise false.</returns>
        public bool TryGetGlobalItem(long id, out T item)
        {
            // Whether T implements the interface is found by name through reflection on every
            // call.
            if (!IIndexedByID)
                throw new IndexedListException(string.Format("Type {0} does not implement {1}.", typeof(T), IINDEXEDBYID));

            // Try to get the item from the GlobalIDDictionary
            item = default;

            // If the item was not found in the GlobalIDDictionary, then try to get it from the UserIDDictionary.
            if (!GlobalIDDictionary.TryGetValue(id, out item))
            {
                // The base lookup's return value is ignored here because it can be true while no
                // item is found; only the item itself is tested below.
                base.TryGetItem(id, out item);
            }

            // True with a null item means the global list is complete and the ID is absent
            // everywhere, so the caller need not ask the server.
            return item != null || HasCompleteGlobalList;
        }

        /// <summary>
        /// Attempts to retrieve an item by name from the global collection. If no item is found there, 
        /// the user collection is checked. Returns true if an item is found or the global list is complete.
        /// </summary>
        /// <param name="name">The Name of the item.</param>
        /// <param name="item">The returned item if found, otherwise null.</param>
        /// <returns>true if an item is found or the global list is complete; otherwise false.</returns>
        public bool TryGetGlobalItem(string name, out T item)
        {
            if (!IIndexedByName)
                throw new IndexedListException(string.Format("Type {0} does not implement {1}.", typeof(T), IINDEXEDBYNAME));

            // Try to get the item from the GlobalNameDictionary
            item = default;

            // If the item was not found in the GlobalNameDictionary, then try to get it from the UserNameDictionary.
            if (!GlobalNameDictionary.TryGetValue(name, out item))
            {
                // As with the ID lookup, only the item is tested, not the base result.
                base.TryGetItem(name, out item);
            }

            return item != null || HasCompleteGlobalList;
        }

        /// <summary>
        /// Returns true once a complete global list has been added, even when the list is empty;
        /// list stays null if T is indexed neither by ID nor by name.
        /// </summary>
        public bool TryGetGlobalList(out IList<T> list)
        {
            list = null;

            if (HasCompleteGlobalList)
            {
                if (IIndexedByID)
                {
                    // The ID dictionary is preferred; an item added by name only, because its ID
                    // was taken, is left out.
                    list = GlobalIDDictionary.Values.ToList();
                }
                else if (IIndexedByName)
                {
                    list = GlobalNameDictionary.Values.ToList();
                }
            }

            return HasCompleteGlobalList;
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public override void Clear()
        {
            // Both halves are emptied together so neither completeness flag outlives the items it
            // describes.
            base.Clear();

            GlobalIDDictionary.Clear();
            GlobalNameDictionary.Clear();
            HasCompleteGlobalList = false;
        }

        /// <summary>
        /// Attempts to retrieve an item that implements <see cref="IIndexed"/> from the <see cref="UserItemsContainer{T}"/> by ID. If an item is not discovered in the user collection, 
        /// the global collection is checked; an item found only there is not returned. 
        /// </summary>
        /// <param name="id">The ID of the item to retrieve.</param>
        /// <param name="item">The returned item if found, otherwise null.</param>
        /// <returns>true if an item is found, otherwise false.</returns>
        public override bool TryGetItem(long id, out T item)
        {
            if (!IIndexedByID)
                throw new IndexedListException(string.Format("Type {0} does not implement {1}.", typeof(T), IINDEXEDBYID));

            var result = false;

            // The base result is true with a null item when the user list is complete, so that
            // case returns here without checking the global set.
            if (!(result = base.TryGetItem(id, out item)))
            {
                result = GlobalIDDictionary.TryGetValue(id, out item);

                // The global item is dropped even when found; this lookup answers only what the
                // user may see.
                item = default(T);

                // The item exists globally but the user's full list is not loaded, so returning
                // false makes the caller fetch it instead of treating it as absent.
                if (HasCompleteGlobalList && !HasCompleteUserList && result)
                {
                    return false;
                }

                // Otherwise true with a null item means the user list is complete and holds no
                // such ID.
                return result || HasCompleteUserList;
            }

            return result;
        }

        /// <summary>
        /// Attempts to retrieve an item that implements <see cref="IIndexed"/> from the <see cref="UserItemsContainer{T}"/> by name. If an item is not discovered in the user collection, 
        /// the global collection is checked; an item found only there is not returned. 
        /// </summary>
        /// <param name="name">The Name of the item to retrieve.</param>
        /// <param name="item">The returned item if found, otherwise null.</param>
        /// <returns>true if an item is found, otherwise false.</returns>
        public override bool TryGetItem(string name, out T item)
        {
            if (!IIndexedByName)
                throw new IndexedListException(string.Format("Type {0} does not implement {1}.", typeof(T), IINDEXEDBYNAME));

            var result = false;

            // As with the ID overload, a complete user list makes the base call succeed with a
            // null item and skips the global check.
            if (!(result = base.TryGetItem(name, out item)))
            {
                result = GlobalNameDictionary.TryGetValue(name, out item);

                // The global item is dropped; only whether it exists matters.
                item = default;

                // Known globally while the user list is partial: report not found so the caller
                // asks the server.
                if (HasCompleteGlobalList && !HasCompleteUserList && result)
                {
                    return false;
                }

                return result || HasCompleteUserList;
            }

            return result;
        }

        /// <summary>
        /// Removes a single item from the collection. An item containing the same ID and/or Name as another item already in the collection will cause 
        /// the original item to be removed.
        /// </summary>
        /// <param name="item">The item to be removed.</param>
        public override bool RemoveItem(T item)
        {
            // Removal is by key, so any stored item sharing this ID or name is removed, not only
            // this instance.
            var result = false;

            if (IIndexedByID)
                result = GlobalIDDictionary.Remove(((IIndexedByID)item).ID);

            if (IIndexedByName)
                result |= GlobalNameDictionary.Remove(((IIndexedByName)item).Name);

            // Both user and global entries are removed; the result is true if either side removed
            // anything.
            return base.RemoveItem(item) || result;
        }

        #endregion

        #region Private methods

        private void AddToDictionary(T item)
        {
            // The first item stored for an ID is kept; later items with the same ID are ignored.
            if (IIndexedByID)
                if (!GlobalIDDictionary.ContainsKey(((IIndexedByID)item).ID))
                    GlobalIDDictionary[((IIndexedByID)item).ID] = item;

            // ID and name are checked apart, so an item can be stored under its name while its ID
            // points to a different item.
            if (IIndexedByName)
                if (!GlobalNameDictionary.ContainsKey(((IIndexedByName)item).Name))
                    GlobalNameDictionary[((IIndexedByName)item).Name] = item;
        }
        #endregion
    }
}
