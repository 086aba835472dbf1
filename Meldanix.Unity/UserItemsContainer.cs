using Meldanix.Unity.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity
{
    /// <summary>
    /// Provides a way to manage collections of objects that implement <see cref="IIndexedByID"/> and/or <see cref="IIndexedByName"/>.
    /// </summary>
    /// <typeparam name="T">The type of items contained in this collection.</typeparam>
    internal class UserItemsContainer<T> : IItemsContainer<T>
    {
        #region Private fields

        /// <summary>
        /// These names are matched by reflection against the interfaces T implements, so they must
        /// equal the interface names exactly.
        /// </summary>
        protected readonly string IINDEXEDBYID = "IIndexedByID";
        protected readonly string IINDEXEDBYNAME = "IIndexedByName";
        private readonly ConcurrentDictionaryImplementation<long, T> IDDictionary = new();
        /// <summary>
        /// Names match case-insensitively under the current culture, so the stored keys can differ
        /// in case from a later lookup.
        /// </summary>
        private readonly ConcurrentDictionaryImplementation<string, T> NameDictionary = new(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Used only when T is indexed neither by ID nor by name.
        /// </summary>
        private IList<T> UserList = new List<T>();

        /// <summary>
        /// This value is used to determine if the current user list is complete, used to enable the three get all functionalities.
        /// </summary>
        protected bool HasCompleteUserList = false;

        #endregion

        #region Properties

        /// <summary>
        /// Evaluated with reflection on every access.
        /// </summary>
        protected bool IIndexedByID { get { return typeof(T).GetInterface(IINDEXEDBYID) != null; } }
        protected bool IIndexedByName { get { return typeof(T).GetInterface(IINDEXEDBYNAME) != null; } }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds an item to the collection. An item whose ID or name is already present does not replace the existing one.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void AddItem(T item)
        {
            AddToDictionary(item);
        }

        /// <summary>
        /// Adds a list of items to the collection.
        /// </summary>
        /// <param name="list">The list of items to add.</param>
        public void AddList(IList<T> list)
        {
            // A null list is ignored and leaves the completeness flag unchanged.
            if (list != null)
            {
                if (IIndexedByID || IIndexedByName)
                {
                    foreach (var item in list)
                    {
                        AddToDictionary(item);
                    }
                }
                else
                {
                    // The caller's list is kept as given, not copied.
                    UserList = list;
                }
                // Marked complete even for an empty list, so later lookups report found with a
                // null item.
                HasCompleteUserList = true;
            }
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public virtual void Clear()
        {
            IDDictionary.Clear();
            NameDictionary.Clear();
            // For an indexed T this list is the initial empty one, so clearing it does nothing.
            UserList.Clear();

            HasCompleteUserList = false;
        }

        /// <summary>
        /// Removes a single item from the collection. An item containing the same ID and/or Name as another item already in the collection will cause 
        /// the original item to be removed.
        /// </summary>
        /// <param name="item">The item to be removed.</param>
        public virtual bool RemoveItem(T item)
        {
            var result = false;

            // Removal is by key, so the item stored under this ID goes even if it is a different
            // instance.
            if (IIndexedByID)
                result = IDDictionary.Remove(((IIndexedByID)item).ID);

            // When both interfaces apply, the result is true if either dictionary removed an
            // entry.
            if (IIndexedByName)
                result |= NameDictionary.Remove(((IIndexedByName)item).Name);
            else if (!IIndexedByID)
                result = UserList.Remove(item);

            return result;
        }

        /// <summary>
        /// Attempts to retrieve an item that implements <see cref="IIndexedByName"/> from the collection by name. If an item is not discovered in the collection, 
        /// then the HasCompleteUserList flag is checked to return true/false, if the full list is returned.
        /// </summary>
        /// <param name="name">The name of the item to retrieve.</param>
        /// <param name="item">The returned item if found, otherwise null.</param>
        /// <returns>true if an item is found, otherwise false.</returns>
        public virtual bool TryGetItem(string name, out T item)
        {
            if (!IIndexedByName)
                throw new IndexedListException(string.Format("Type {0} does not implement {1}.", typeof(T), IINDEXEDBYNAME));

            var result = NameDictionary.TryGetValue(name, out item);

            // Since searching by name is not case senstive, we would need to do a full iteration of the list to determine 
            // if there is an item that matches except using StringComparison.CurrentCultureIgnoreCase. 
            // Therefor we will allow the list to either succeed or fail as an internal _namesDictionary object.
            return HasCompleteUserList || result;
        }

        /// <summary>
        /// Attempts to retrieve an item that implements <see cref="IIndexedByID"/> from the collection by ID. If an item is not discovered in the dictonary, 
        /// then the HasCompleteUserList flag is checked to return true/false, if the full list is returned.
        /// </summary>
        /// <param name="id">The ID of the item to retrieve.</param>
        /// <param name="item">The returned item if found, otherwise null.</param>
        /// <returns>true if an item is found, otherwise false.</returns>
        public virtual bool TryGetItem(long id, out T item)
        {
            if (!IIndexedByID)
                throw new IndexedListException(string.Format("Type {0} does not implement {1}.", typeof(T), IINDEXEDBYID));

            // The HasCompleteUserList check makes TryGetItem return true in some cases when 
            // the item is not actually found but the list is complete.
            return IDDictionary.TryGetValue(id, out item) || HasCompleteUserList;
        }

        /// <summary>
        /// Returns true with a null list when the list is complete but T is indexed; the ID
        /// dictionary wins when both interfaces apply.
        /// </summary>
        public virtual bool TryGetList(out IList<T> list)
        {
            list = null;

            if (HasCompleteUserList)
            {
                if (IIndexedByID)
                {
                    list = IDDictionary.Values.ToList();
                }
                else if (IIndexedByName)
                {
                    list = NameDictionary.Values.ToList();
                }
                else
                {
                    // The same list instance given to AddList is returned, not a copy.
                    list = UserList;
                }
            }

            return HasCompleteUserList;
        }

        #endregion

        #region Private methods

        private void AddToDictionary(T item)
        {
            if (IIndexedByID)
                if (!IDDictionary.ContainsKey(((IIndexedByID)item).ID))
                    IDDictionary[((IIndexedByID)item).ID] = item;

            if (IIndexedByName)
                if (!NameDictionary.ContainsKey(((IIndexedByName)item).Name))
                    NameDictionary[((IIndexedByName)item).Name] = item;
        }
        #endregion
    }
}
