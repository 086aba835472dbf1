/*
 * Keeps a list of data objects along with optional lookup indexes by ID, by unique name or by
 * non-unique name. Which indexes apply depends on the interfaces that T implements, and these are
 * detected once per closed type in the static constructor. Every change goes through the public
 * members, and each one updates both the backing List<T> and the indexes. Read-only mode swaps the
 * visible list for a ReadOnlyCollection over the same storage, and WritableContext lifts that mode
 * for a scoped block. Load fills the list from an IDataObjectLoader, then Clone and Update copy or
 * adopt contents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading;

using Meldanix.Data;


namespace Meldanix.Data.Legacy
{
    [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
    public abstract class DataObjectListBase<T> : IDataLoadable, IDataObjectList, IDataObjectList<T>, IList<T>, ICloneable where T : class
    {
        /// <summary>
        /// Backing storage that mutating helpers such as AddRange, Sort, Reverse, ToArray and
        /// FindAll(Predicate) use directly, even while _list is read-only.
        /// </summary>
        private List<T> _writableList;

        /// <summary>
        /// The view the IList members go through: either _writableList itself or a
        /// ReadOnlyCollection wrapping it, so IsReadOnly follows whichever is installed.
        /// </summary>
        private IList<T> _list;

        /// <summary>
        /// These three indexes are created lazily through the private properties below and stay
        /// null until first touched.
        /// </summary>
        private Dictionary<long, T> _idToItem;
        private Dictionary<string, T> _nameToItem;
        /// <summary>
        /// Maps each name to every item that carries it, in insertion order, for types indexed by
        /// non-unique names.
        /// </summary>
        private Dictionary<string, List<T>> _nameToItems;

        /// <summary>
        /// Set once by the static constructor; the name-index flags are mutually exclusive, or type
        /// initialisation fails.
        /// </summary>
        private static bool _indexedById;
        private static bool _indexedByName;
        private static bool _indexedByNonUniqueNames;
        private static bool _supportsNameLocalized;



        /// <summary>
        /// Shared by every list of this T; the static constructor may switch _nameComparer to
        /// non-unique mode.
        /// </summary>
        private static IDComparer _idComparer = new IDComparer();
        private static NameComparer _nameComparer = new NameComparer();
        private static NameLocalizedComparer _nameLocalizedComparer = new NameLocalizedComparer();

        /// <summary>
        /// Cached by Load for non-generic container types, so the reflection lookup and expression
        /// compilation happen only once per instance.
        /// </summary>
        private PropertyInfo _pInfo = null;
        /// <summary>
        /// Factory that Load uses to build an empty item from loader.Tag before the loader fills
        /// it.
        /// </summary>
        [Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        protected abstract T createObject(object tag);
        private Action<T, object> _pInfoSetter = null;
        private bool _isGenericDataObjectContainer;

        /// <summary>
        /// Meant for a using block: the returned context makes the list writable now and restores
        /// read-only mode on Dispose only if it was read-only at creation.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public IDisposable WritableContext()
        {
            return new WriteContext(this);
        }

        /// <summary>
        /// Captures the read-only state before calling makeWritable, because that call changes
        /// IsReadOnly and the original state would be lost.
        /// </summary>
        internal class WriteContext : IDisposable
        {
            private readonly DataObjectListBase<T> _list;
            private readonly bool _wasReadonly;

            internal WriteContext(DataObjectListBase<T> list)
            {
                _list = list;
                _wasReadonly = list.IsReadOnly;
                _list.makeWritable();
            }

            /// <summary>
            /// A list that was writable on entry stays writable after disposal, even if something
            /// inside the block called MakeReadOnly.
            /// </summary>
            public void Dispose()
            {
                if (_wasReadonly)
                {
                    _list.MakeReadOnly();
                }
            }
        }

        /// <summary>
        /// Preallocates room for 256 items; the list still grows past that as needed.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public DataObjectListBase() : this(new List<T>(256))
        {
        }

        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public DataObjectListBase(int count) : this(new List<T>(count))
        {
        }

        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public DataObjectListBase(IEnumerable<T> range) : this(new List<T>(range))
        {
        }

        /// <summary>
        /// When list is not a List&lt;T&gt;, _writableList stays null, so the members that use it
        /// directly depend on a List&lt;T&gt; being supplied. remap builds the indexes from the
        /// starting contents.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        protected DataObjectListBase(IList<T> list)
        {
            _writableList = list as List<T>;
            _list = list;
            remap();
        }

        /// <summary>
        /// GetInterface matches by name. Two of the lookups use literal interface names, so
        /// renaming those interfaces would silently turn their flags off. Throwing here makes every
        /// later use of the type fail with TypeInitializationException.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        static DataObjectListBase()
        {
            Type type = typeof(T);

            _indexedById = (null != type.GetInterface(typeof(Meldanix.ICoreObjectIndexedById).Name));
            _indexedByName = (null != type.GetInterface(typeof(Meldanix.ICoreObjectIndexedByName).Name));
            _indexedByNonUniqueNames = (null != type.GetInterface("IDataIndexedByNonUniqueName"));
            _supportsNameLocalized = (null != type.GetInterface("INameLocalized"));


            if (_indexedByName && _indexedByNonUniqueNames)
            {
                throw new InvalidOperationException("T does not implement IDataIndexedByName");
            }

            // Switching the shared comparer here means SortByName casts items to the
            // non-unique-name interface for this T.
            if (_indexedByNonUniqueNames)
            {
                _nameComparer.Unique = false;
            }
        }

        /// <summary>
        /// Swaps in a new empty backing list while keeping the current read-only state; the index
        /// maps are not cleared here.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        protected void cleanForClone()
        {
            bool wasReadOnly = IsReadOnly;
            _writableList = new List<T>();
            if (wasReadOnly)
            {
                _list = new ReadOnlyCollection<T>(_writableList);
            }
            else
            {
                _list = _writableList;
            }
        }

        /// <summary>
        /// Reinstalls the backing list as the visible view. Nothing is copied, because the
        /// read-only wrapper and the writable list share the same storage.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        protected void makeWritable()
        {
            if (IsReadOnly)
            {
                _list = _writableList;
            }
        }

        private Dictionary<long, T> idToItem
        {
            get
            {
                if (_idToItem == null)
                {
                    _idToItem = new Dictionary<long, T>();
                }
                return _idToItem;
            }
        }

        /// <summary>
        /// Name lookups ignore case under the current culture, so "Alpha" and "ALPHA" share one
        /// key. The sorts below compare names with case.
        /// </summary>
        private Dictionary<string, T> nameToItem
        {
            get
            {
                if (_nameToItem == null)
                {
                    _nameToItem = new Dictionary<string, T>(StringComparer.CurrentCultureIgnoreCase);
                }
                return _nameToItem;
            }
        }

        private Dictionary<string, List<T>> nameToItems
        {
            get
            {
                if (_nameToItems == null)
                {
                    _nameToItems = new Dictionary<string, List<T>>(StringComparer.CurrentCultureIgnoreCase);
                }
                return _nameToItems;
            }
        }

        /// <summary>
        /// Rebuilds every index in enumeration order. When keys repeat, the later item wins: two
        /// items with ID 7 leave the second one in idToItem.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        protected void remap()
        {
            clearMaps();
            if (_indexedByName || _indexedById || _indexedByNonUniqueNames)
            {
                foreach (T item in this)
                {
                    map(item);
                }
            }
        }

        /// <summary>
        /// Unique indexes overwrite existing entries, while the non-unique index appends to a
        /// per-name bucket, creating the bucket on first use.
        /// </summary>
        private void map(T item)
        {
            if (_indexedById)
            {
                idToItem[((ICoreObjectIndexedById)item).ID] = item;
            }
            if (_indexedByName)
            {
                nameToItem[((ICoreObjectIndexedByName)item).Name] = item;
            }
            else if (_indexedByNonUniqueNames)
            {
                List<T> similarNamedItems;
                if (!nameToItems.TryGetValue(((ICoreObjectIndexedByNonUniqueName)item).Name, out similarNamedItems))
                {
                    similarNamedItems = new List<T>();
                    nameToItems[((ICoreObjectIndexedByNonUniqueName)item).Name] = similarNamedItems;
                }
                similarNamedItems.Add(item);
            }
        }

        /// <summary>
        /// Same mapping as the typed overload, but for a value typed as object; it casts to T when
        /// storing.
        /// </summary>
        private void map(object item)
        {
            if (_indexedById)
            {
                idToItem[((ICoreObjectIndexedById)item).ID] = (T)item;
            }
            if (_indexedByName)
            {
                nameToItem[((ICoreObjectIndexedByName)item).Name] = (T)item;
            }
            else if (_indexedByNonUniqueNames)
            {
                List<T> similarNamedItems;
                if (!nameToItems.TryGetValue(((ICoreObjectIndexedByNonUniqueName)item).Name, out similarNamedItems))
                {
                    similarNamedItems = new List<T>();
                    nameToItems[((ICoreObjectIndexedByNonUniqueName)item).Name] = similarNamedItems;
                }
                similarNamedItems.Add((T)item);
            }
        }

        /// <summary>
        /// Removes whole keys from the unique maps, so the ID or name entry goes even if a second
        /// item with that key is still in the list. In the non-unique case only this item leaves
        /// its bucket, and an emptied bucket stays as an empty list.
        /// </summary>
        private void removeFromMap(T item)
        {
            if (_indexedById)
            {
                idToItem.Remove(((ICoreObjectIndexedById)item).ID);
            }
            if (_indexedByName)
            {
                nameToItem.Remove(((ICoreObjectIndexedByName)item).Name);
            }
            else
            {
                List<T> similarNamedItems;
                if (_indexedByNonUniqueNames
                    && nameToItems.TryGetValue(((ICoreObjectIndexedByNonUniqueName)item).Name, out similarNamedItems))
                {
                    similarNamedItems.Remove(item);
                }
            }
        }

        /// <summary>
        /// Only the maps in use for this T are cleared; a map that was never touched is created
        /// empty by its lazy getter here.
        /// </summary>
        private void clearMaps()
        {
            if (_indexedById)
            {
                idToItem.Clear();
            }
            if (_indexedByName)
            {
                nameToItem.Clear();
            }
            else if (_indexedByNonUniqueNames)
            {
                nameToItems.Clear();
            }
        }

        /// <summary>
        /// When T has no ID index, the verify call throws InvalidOperationException instead of
        /// returning false.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual bool ContainsID(long id)
        {
            if (!_indexedById)
            {
                verifyIDataIndexedById();
            }
            return idToItem.ContainsKey(id);
        }

        /// <summary>
        /// Returns null when no item has the ID; throws if T is not indexed by ID.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual T Find(long id)
        {
            verifyIDataIndexedById();
            T item = default(T);
            idToItem.TryGetValue(id, out item);
            return item;
        }

        /// <summary>
        /// Unique names give the single mapped item. Non-unique names give the first item in that
        /// name's bucket whose IsDefault is true, so a bucket with no default item yields null.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual T Find(string name)
        {
            verifyIDataIndexedByNameOrIDataIndexedByNonUniqueName();
            T item = default(T);
            if (_indexedByName)
            {
                nameToItem.TryGetValue(name, out item);
            }
            else
            {
                List<T> namedItems;
                if (_indexedByNonUniqueNames && nameToItems.TryGetValue(name, out namedItems))
                {
                    // For support of legacy non-unique name sources with a single null value, we should
                    // return the first item that is IsDefault.
                    item = namedItems.Find(t => ((ICoreObjectIndexedByNonUniqueName)t).IsDefault);
                }
            }
            return item;
        }

        /// <summary>
        /// Linear scan through the current view in list order; returns the first match, or null.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public T Find(Predicate<T> predicate)
        {
            foreach (T t in this)
            {
                if (predicate(t))
                {
                    return t;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the index's own bucket list, not a copy, so changes to it alter the index.
        /// Returns null when the name is unknown.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual IList<T> FindAll(string name)
        {
            verifyIDataIndexedByNonUniqueName();
            List<T> list;
            nameToItems.TryGetValue(name, out list);
            return list;
        }

        /// <summary>
        /// Reads the backing list, so it works in read-only mode too and returns a new
        /// List&lt;T&gt; of the matches.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public IList<T> FindAll(Predicate<T> match)
        {
            return _writableList.FindAll(match);
        }

        private void verifyReadonly()
        {
            if (IsReadOnly)
            {
                throw new InvalidOperationException("Cannot modify a read-only list");
            }
        }

        private void verifyIDataIndexedById()
        {
            if (!_indexedById)
            {
                throw new InvalidOperationException("T does not implement IDataIndexedById");
            }
        }

        private void verifyIDataIndexedByNonUniqueName()
        {
            if (!_indexedByNonUniqueNames)
            {
                throw new InvalidOperationException("T does not implement IDataIndexedByNonUniqueName");
            }
        }

        private void verifyIDataIndexedByNameOrIDataIndexedByNonUniqueName()
        {
            if (!_indexedByName && !_indexedByNonUniqueNames)
            {
                throw new InvalidOperationException("T does not implement IDataIndexedByName or IDataIndexedByNonUniqueName");
            }
        }

        /// <summary>
        /// Appends in bulk and then rebuilds every index from scratch, rather than mapping only the
        /// new items.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual void AddRange(IEnumerable<T> range)
        {
            verifyReadonly();
            _writableList.AddRange(range);
            remap();
        }

        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public T[] ToArray()
        {
            return _writableList.ToArray();
        }

        /// <summary>
        /// Sorting only reorders items; the indexes key by ID or name rather than position, so they
        /// stay valid.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual void Sort(Comparison<T> comparison)
        {
            verifyReadonly();
            _writableList.Sort(comparison);
        }

        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual void Sort(IComparer<T> comparer)
        {
            verifyReadonly();
            _writableList.Sort(comparer);
        }

        /// <summary>
        /// Null items sort last: IDComparer ranks null above any non-null value.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public void SortByID()
        {
            verifyReadonly();
            verifyIDataIndexedById();
            _writableList.Sort(_idComparer);
        }

        /// <summary>
        /// Wraps the existing storage rather than copying it; calling it again does nothing because
        /// IsReadOnly is already true.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public void MakeReadOnly()
        {
            if (!IsReadOnly)
            {
                _list = new ReadOnlyCollection<T>(_writableList);
            }
        }

        /// <summary>
        /// Names compare with string.CompareTo, which follows the current culture and is
        /// case-sensitive.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public void SortByName()
        {
            verifyReadonly();
            verifyIDataIndexedByNameOrIDataIndexedByNonUniqueName();
            _writableList.Sort(_nameComparer);
        }

        /// <summary>
        /// Goes through the virtual Sort(IComparer&lt;T&gt;), so overrides of that method apply
        /// here. Without localized names it falls back to SortByName, which throws if T has no name
        /// index.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public void SortByNameLocalized()
        {
            if (_supportsNameLocalized == true)
            {
                Sort(_nameLocalizedComparer);
            }
            else
            {
                SortByName();
            }
        }
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public void Reverse()
        {
            verifyReadonly();
            _writableList.Reverse();
        }

        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual int IndexOf(T item)
        {
            return _list.IndexOf(item);
        }

        /// <summary>
        /// The read-only check comes first because _list would otherwise be the ReadOnlyCollection
        /// and throw NotSupportedException instead.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual void Insert(int index, T item)
        {
            verifyReadonly();
            _list.Insert(index, item);
            map(item);
        }

        /// <summary>
        /// The item is read before removal so its index entries can still be found and dropped
        /// afterwards.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual void RemoveAt(int index)
        {
            verifyReadonly();
            T item = this[index];
            _list.RemoveAt(index);
            removeFromMap(item);
        }

        /// <summary>
        /// The setter unmaps the outgoing item before storing and then maps the new one; with
        /// unique keys this can drop another item's entry that shares the old key.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual T this[int index]
        {
            get { return _list[index]; }
            set
            {
                verifyReadonly();
                removeFromMap(_list[index]);
                _list[index] = value;
                map(value);
            }
        }

        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual void Add(T item)
        {
            verifyReadonly();
            _list.Add(item);
            map(item);
        }

        /// <summary>
        /// Adopts the other list's storage and indexes by reference, so the two instances then
        /// share one list and one set of maps. Each exchange is atomic alone; a reader can still
        /// see the new list with the old indexes between the steps.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public void Update(DataObjectListBase<T> list)
        {
            verifyReadonly();
            Interlocked.Exchange(ref _list, list._list);
            Interlocked.Exchange(ref _writableList, list._writableList);

            if (_indexedById)
            {
                Interlocked.Exchange(ref _idToItem, list._idToItem);
            }

            if (_indexedByName)
            {
                Interlocked.Exchange(ref _nameToItem, list._nameToItem);
            }

            if (_indexedByNonUniqueNames)
            {
                Interlocked.Exchange(ref _nameToItems, list._nameToItems);
            }
        }

        /// <summary>
        /// Also empties the active indexes, so ID and name lookups return nothing afterwards.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual void Clear()
        {
            verifyReadonly();
            _list.Clear();
            clearMaps();
        }

        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual bool Contains(T item)
        {
            return _list.Contains(item);
        }

        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual void CopyTo(T[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual int Count
        {
            get { return _list.Count; }
        }

        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual bool IsEmpty
        {
            get { return _list.Count == 0; }
        }

        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual bool IsReadOnly
        {
            get { return _list.IsReadOnly; }
        }

        /// <summary>
        /// Index entries are dropped only when the item was actually present in the list.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual bool Remove(T item)
        {
            verifyReadonly();
            if (_list.Remove(item))
            {
                removeFromMap(item);
                return true;
            }
            return false;
        }

        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>
        /// Shallow copy: the clone gets fresh storage and maps, but the items themselves are
        /// shared. Items are re-added through the virtual Add so the clone's indexes are rebuilt,
        /// and the clone is always writable even if the source was read-only.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual object Clone()
        {
            var clone = this.MemberwiseClone() as DataObjectListBase<T>;
            clone._idToItem = new Dictionary<long, T>();
            clone._writableList = new List<T>();
            clone._list = clone._writableList;
            clone._nameToItem = new Dictionary<string, T>(StringComparer.CurrentCultureIgnoreCase);
            clone._nameToItems = (_nameToItems == null) ? null : new Dictionary<string, List<T>>(StringComparer.CurrentCultureIgnoreCase);
            for (int i = 0; i < this.Count; i++)
            {
                T item = this[i];
                clone.Add(item);
            }

            return clone;
        }

        /// <summary>
        /// Compiles t.Property = (PropertyType)p into a delegate, so repeated sets avoid
        /// reflection. A value of the wrong type throws InvalidCastException when the delegate
        /// runs.
        /// </summary>
        private static Action<TT, object> buildUntypedSetter<TT>(PropertyInfo memberInfo)
        {
            var instance = Expression.Parameter(memberInfo.DeclaringType, "t");
            var member = Expression.MakeMemberAccess(instance, memberInfo);

            var property = Expression.Parameter(typeof(object), "p");
            Expression castProperty = Expression.Convert(property, memberInfo.PropertyType);
            var assign = Expression.Assign(member, castProperty);


            var setter = Expression.Lambda<Action<TT, object>>(assign, instance, property);

            return setter.Compile();
        }

        /// <summary>
        /// Reads rows until loader.Read returns false and appends each item through Add, so the
        /// list must be writable and indexes grow row by row.
        /// </summary>
        [System.Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public virtual void Load(IDataObjectLoader loader)
        {
            // For DataObject types the ADO loader converts the current row itself, so createObject
            // is not called.
            if (loader is StaticQueryExt.ADOLoader)
            {
                Type bla = typeof(DataObject);
                bool dataobj = bla.IsAssignableFrom(typeof(T));
                if (dataobj)
                {
                    while (loader.Read())
                    {
                        T item = ((StaticQueryExt.ADOLoader)loader).CastCurrent<T>();
                        Add(item);
                    }
                }
                else
                {
                    // For non-generic container types, the private baseDataObject property is
                    // found once and then filled with the loader's current row before loader.Load
                    // runs on each item. Generic DataObjectContainer<> types skip that step.
                    bool isDataObjectContainer = typeof(DataObjectContainerBase).IsAssignableFrom(typeof(T));
                    if (isDataObjectContainer && (_pInfo == null || _pInfoSetter == null))
                    {
                        _isGenericDataObjectContainer = typeof(T).IsGenericType && typeof(T).GetGenericTypeDefinition().Equals(typeof(DataObjectContainer<>));
                        if (!_isGenericDataObjectContainer)
                        {
                            _pInfo = typeof(T).GetProperty("baseDataObject", BindingFlags.NonPublic | BindingFlags.Instance);
                            _pInfoSetter = buildUntypedSetter<T>(_pInfo);
                        }
                    }
                    while (loader.Read())
                    {
                        if (isDataObjectContainer)
                        {
                            T item = createObject(loader.Tag);
                            if (!_isGenericDataObjectContainer)
                            {
                                _pInfoSetter(item, ((StaticQueryExt.ADOLoader)loader).Current);
                            }
                            loader.Load(item);
                            Add(item);
                        }
                        else
                        {
                            T item = createObject(loader.Tag);
                            loader.Load(item);
                            Add(item);
                        }
                    }
                }
            }
            else
            {
                // Any other loader: build each item from the tag with createObject, let the loader
                // fill it, then append it.
                while (loader.Read())
                {
                    T item = createObject(loader.Tag);
                    loader.Load(item);
                    Add(item);
                }
            }
        }

        /// <summary>
        /// Non-null items come before nulls: for example [null, ID 3, ID 1] sorts to [ID 1, ID 3,
        /// null].
        /// </summary>
        private class IDComparer : IComparer<T>
        {
            public int Compare(T x, T y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return 1;
                }
                if (y == null)
                {
                    return -1;
                }

                ICoreObjectIndexedById xx = x as Meldanix.ICoreObjectIndexedById;
                ICoreObjectIndexedById yy = y as Meldanix.ICoreObjectIndexedById;
                return xx.ID.CompareTo(yy.ID);
            }
        }

        /// <summary>
        /// Unique is only ever set through the static constructor, and it decides which name
        /// interface the items are cast to.
        /// </summary>
        private class NameComparer : IComparer<T>
        {
            internal bool Unique
            {
                set { _unique = value; }
            }

            public int Compare(T x, T y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return 1;
                }
                if (y == null)
                {
                    return -1;
                }

                if (_unique)
                {
                    var xx = x as Meldanix.ICoreObjectIndexedByName;
                    var yy = y as Meldanix.ICoreObjectIndexedByName;
                    return xx.Name.CompareTo(yy.Name);
                }
                else  // non-unique
                {
                    var xx = x as Meldanix.ICoreObjectIndexedByNonUniqueName;
                    var yy = y as Meldanix.ICoreObjectIndexedByNonUniqueName;
                    return xx.Name.CompareTo(yy.Name);
                }
            }

            private bool _unique = true;
        }

        

        /// <summary>
        /// Same null ordering as the other comparers; items must implement INameLocalized, or the
        /// direct casts throw InvalidCastException.
        /// </summary>
        private class NameLocalizedComparer : IComparer<T>
        {
            public int Compare(T x, T y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return 1;
                }
                if (y == null)
                {
                    return -1;
                }



                var xx = (Meldanix.INameLocalized)x;
                var yy = (Meldanix.INameLocalized)y;
                return xx.NameLocalized.CompareTo(yy.NameLocalized);
            }
        }
 
    }
}
