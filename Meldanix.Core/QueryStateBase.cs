using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using Meldanix.Data;

namespace Meldanix.Core
{
    /// <summary>
    /// Base class for query state
    /// </summary>
    public abstract class QueryStateBase : ICloneable
    {
        #region IClonable Members

        /// <summary>
        /// Getter for a specific typed value from the items dictionary.
        /// </summary>
        /// <typeparam name="T">The object type to return.</typeparam>
        /// <param name="key">The dictionary key.</param>
        /// <returns>The value stored at the supplied key.</returns>
        internal T GetItem<T>(string key)
        {
            object val;
            if (_items.TryGetValue(key, out val))
            {
                // The cast throws InvalidCastException if the stored value is not a T. A missing
                // key returns default(T).
                return (T)val;
            }

            return default(T);
        }

        /// <summary>
        /// Getter for a specific typed value from the items dictionary.
        /// </summary>
        /// <typeparam name="T">The object type to return.</typeparam>
        /// <param name="key">The dictionary key.</param>
        /// <param name="create">Indicates whether the list should be created if it doesn't exist in the dictionary.</param>
        /// <returns>The list of items.</returns>
        internal System.Collections.Generic.IList<T> GetItemList<T>(string key, bool create)
        {
            object val;
            if (_items.TryGetValue(key, out val))
            {
                // The stored value must be a List<T> itself; any other IList<T> makes the cast
                // throw.
                return (List<T>)val;
            }
            else if (create)
            {
                List<T> newItem = new List<T>();
                // A list created here is stored right away, so later changes to it show up in the
                // state.
                _items.Add(key, newItem);
                return newItem;
            }

            return null;
        }

        /// <summary>
        /// Getter for a specific typed value from the items dictionary.
        /// </summary>
        /// <typeparam name="T">The object type to return.</typeparam>
        /// <param name="key">The dictionary key.</param>
        /// <returns>The list of items.</returns>
        internal System.Collections.Generic.IList<T> GetItemList<T>(string key)
        {
            return GetItemList<T>(key, true);
        }

        /// <summary>
        /// Setter for a specific type within the item dictionary
        /// </summary>
        /// <typeparam name="T">The type being set.</typeparam>
        /// <param name="key">The key where the item should be stored.</param>
        /// <param name="item">The item being stored.</param>
        internal void SetItem<T>(string key, T item)
        {
            // The indexer replaces an existing value instead of throwing on a duplicate key.
            _items[key] = item;
        }

        #region Conveniece functions for cloning collections.
        /// <summary>
        /// Clears this query state object.
        /// </summary>
        public virtual void Clear()
        {
            // Keys are compared case-insensitively. A new dictionary is made instead of clearing
            // the old one, so a memberwise clone never shares it.
            _items = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Copies the item dictionary into the current query state.
        /// </summary>
        /// <param name="otherState">The query state being copied from.</param>
        protected void CopyItemsFrom(QueryStateBase otherState)
        {
            foreach (KeyValuePair<string, object> kvp in otherState._items)
            {
                // Add throws on a duplicate key, so this expects an empty or non-overlapping
                // target. Values are shared, not cloned.
                _items.Add(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// The query generator optsion object.
        /// </summary>
        internal QueryGeneratorOptions Options
        {
            get { return _options; }
            set { _options = value; }
        }

        /// <summary>
        /// Clones the current query state.
        /// </summary>
        /// <returns>The cloned state.</returns>
        public virtual object Clone()
        {
            // Explicitly create a brand new one
            QueryStateBase newState = this.MemberwiseClone() as QueryStateBase;
            // Clear out anything it may have copied. We rely on sub-classes to
            // appropriately clone each of their members.
            newState.Clear();

            foreach (KeyValuePair<string, object> kvp in _items)
            {
                // Values that implement ICloneable are cloned; anything else is shared between the
                // original and the copy. A List<T> does not implement ICloneable, so item lists
                // are shared.
                ICloneable cloneable = kvp.Value as ICloneable;
                if (cloneable != null)
                {
                    newState._items.Add(kvp.Key, cloneable.Clone());
                }
                else
                {
                    newState._items.Add(kvp.Key, kvp.Value);
                }
            }

            return newState;
        }

        /// <summary>
        /// Clones a generic list.
        /// </summary>
        /// <typeparam name="T">The object type stored in the list.</typeparam>
        /// <param name="list">The list to clone.</param>
        /// <returns>The cloned list</returns>
        protected static List<T> cloneList<T>(List<T> list)
        {
            if (list == null)
                return null;
            // A shallow copy: the list is new but its elements are the same objects.
            List<T> newList = new List<T>();
            newList.AddRange(list);
            return newList;
        }

        /// <summary>    
        /// Clones a hash.
        /// </summary>    
        /// <typeparam name="T">The hash set type.</typeparam>    
        /// <param name="hash">The hash to clone.</param>    
        /// <returns>The cloned hash.</returns>
        protected static ISet<T> cloneHash<T>(ISet<T> hash)
        {
            if (hash == null)
                return null;
            // The copy uses the default comparer, so a custom comparer on the source set is not
            // carried over.
            HashSet<T> newHash = new HashSet<T>();
            foreach (T item in hash)
            {
                newHash.Add(item);
            }
            return newHash;
        }

        #endregion
        #endregion
        #region Fields
        /// <summary>
        /// Holds all of the "database" items that need to be stored and cloned between states.
        /// </summary>
        /// <Remarks>
        /// These were created as properties.  If anyone ever runs across those properties, they should be moved over to the dictionary be accessed in the same way.
        /// Due to the ambiguity of 'getlist<typeparamref name="T"/>(key,create)' and 'newlist=getlist<typeparamref name="T"/>(key,true)' I this these should be left as functions.
        /// </Remarks>
        Dictionary<string, object> _items = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
        QueryGeneratorOptions _options;
        #endregion
    }

    /// <summary>
    /// Class that contains information needed during SQL generation.
    /// </summary>
    public class QueryGeneratorState : QueryStateBase
    {
        /// <summary>
        /// Aliases are unique regardless of letter case.
        /// </summary>
        HashSet<string> _tableAliases = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
        Dictionary<KeywordType, List<Meldanix.Common.Core.Keywords.KeywordRecordType>> _keyValues;
        System.Text.StringBuilder _currentSQL;

        /// <summary>
        /// Copies the items but not the table aliases, parameters or SQL builder, which start empty
        /// for each generation run.
        /// </summary>
        internal QueryGeneratorState(QueryState state)
        {
            Options = state.Options;
            this.CopyItemsFrom(state);
        }

        List<ParameterInfo> _parameters = new List<ParameterInfo>();

        /// <summary>
        /// Adds a parameter for type string.
        /// </summary>
        /// <param name="dataType">The type of database parameter.</param>
        /// <param name="obj">The value of the parameter.</param>
        public void AddParameter(DataType dataType, string obj)
        {
            // Strings record their byte count as the parameter size, and other types pass 0.
            _parameters.Add(new ParameterInfo(dataType, StringUtils.GetByteCount(obj), obj));
        }

        /// <summary>
        /// Addes a parameter for non-string types.
        /// </summary>
        /// <param name="dataType">The type of database parameter.</param>
        /// <param name="obj">The value of the parameter.</param>
        public void AddParameter(DataType dataType, object obj)
        {
            _parameters.Add(new ParameterInfo(dataType, 0, obj));
        }


        /// <summary>
        /// The internal list itself is returned, not a copy.
        /// </summary>
        internal List<ParameterInfo> GetParameters()
        {
            return _parameters;
        }

        /// <summary>
        /// The current query string builder.
        /// </summary>
        public System.Text.StringBuilder Builder
        {
            get { return _currentSQL; }
            internal set { _currentSQL = value; }
        }

        #region Table Alias Handling
        internal void ClearAliases()
        {
            _tableAliases.Clear();
        }

        /// <summary>
        /// Checks if the table has an alias.
        /// </summary>
        /// <param name="alias">The table alias.</param>
        public void CheckTableAlias(string alias)
        {
            // Records the alias as it checks it, so calling this twice with the same alias throws
            // the second time.
            if (_tableAliases.Contains(alias))
            {
                throw new InvalidOperationException("Query already contains Alias: " + alias);
            }
            _tableAliases.Add(alias);
        }

        /// <summary>
        /// Determines whether the query state can be updated with new table aliases.
        /// </summary>
        /// <param name="alias">The new table alias.</param>
        /// <returns>A boolean indicating whether the query state can be updated.</returns>
        public bool CanAddAlias(string alias)
        {
            // Like CheckTableAlias this also records the alias, but it returns false on a
            // duplicate instead of throwing.
            if (_tableAliases.Contains(alias))
            {
                return false;
            }
            else
            {
                _tableAliases.Add(alias);
                return true;
            }
        }

        internal bool ContainsAlias(string alias)
        {
            return _tableAliases.Contains(alias);
        }
        #endregion //Table Alias Handling

        #region Properties
        internal Dictionary<KeywordType, List<Meldanix.Common.Core.Keywords.KeywordRecordType>> KeyValues
        {
            get { return _keyValues; }
            set { _keyValues = value; }
        }
        #endregion //Properties
    }
}
