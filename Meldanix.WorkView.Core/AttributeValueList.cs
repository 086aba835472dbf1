using System;
using System.Collections;
using System.Collections.Generic;

using Meldanix;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// AttributeValueLists are collection of AttributeValues.  They are
    /// used to combine AttributeValues.  AttributeValueLists are used for
    /// searches, Password.  These lists allow for getting and setting the values based
    /// on the alias of the attribute.  They can also be indexed like a list of AttributeValues.
    /// </summary>
    public class AttributeValueList : ICloneable, IAttributeValueList {
        #region Private Instance Attributes

        /// <summary>
        /// Keyed by alias, case-sensitive; this is the key used to detect duplicates in Add.
        /// </summary>
        private readonly Dictionary<string, IAttributeValue> _aliasToList =
            new Dictionary<string, IAttributeValue>();

        /// <summary>
        /// Keyed by the attribute name upper-cased with the current culture, so name lookups ignore
        /// case.
        /// </summary>
        private readonly Dictionary<string, IAttributeValue> _nameToValueList =
            new Dictionary<string, IAttributeValue>();

        /// <summary>
        /// Holds insertion order for indexing and enumeration; the two dictionaries must always be
        /// kept in step with it.
        /// </summary>
        private readonly List<IAttributeValue> _list = new List<IAttributeValue>();

        #endregion

        #region Methods
        /// <summary>
        /// Add the AttributeValue to the end of the list.
        /// </summary>
        /// <param name="item"></param>
        public void Add(IAttributeValue item) {
            // Duplicates are found by alias first, then located in the list by attribute ID. An
            // item whose alias matches but whose ID does not is added to the list as a new
            // entry.
            if (!_aliasToList.ContainsKey(item.Attribute.Alias)) {
                this._list.Add(item);
            } else {
                int i = 0;
                bool found = false;
                for (; i < this._list.Count; i++) {
                    if (item.Attribute.ID == this._list[i].Attribute.ID) {
                        found = true;
                        break;
                    }
                }
                if (found) {
                    // An existing entry keeps its place in the list and takes the new values;
                    // RawValue is written last, so it wins.
                    this._list[i].Value = item.Value;
                    this._list[i].RawValue = item.RawValue;
                    item = this._list[i];
                } else {
                    this._list.Add(item);
                }
            }
            // Maps both keys to the entry the list holds, so lookups return the same object.
            this.map(item);
        }

        /// <summary>
        /// Removes all lists in this AttributeValueList
        /// </summary>
        public void Clear() {
            if (_aliasToList != null) { _aliasToList.Clear(); }

            if (_nameToValueList != null) { _nameToValueList.Clear(); }

            this._list.Clear();
        }

        /// <summary>
        /// Add the AttributeValue to sublist if please
        /// </summary>
        /// <param name="item"></param>
        private void AddToSubList(IAttributeValue item) {
            this._list.Add(item);
        }

        /// <summary>
        /// The last write wins, so two attributes with the same upper-cased name shadow each other
        /// in name lookups.
        /// </summary>
        private void map(IAttributeValue item) {
            this._aliasToList[item.Attribute.Alias] = item;
            this._nameToValueList[item.Attribute.Name.ToUpper()] = item;
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>true if item is successfully removed. 
        /// false if item was not found in the List</returns>
        public bool Remove(IAttributeValue item) {
            int i = 0;
            bool found = false;
            for (; i < this._list.Count; i++) {
                // Matches by attribute ID, not by reference.
                if (item.Attribute.ID == this._list[i].Attribute.ID) {
                    found = true;
                    break;
                }
            }
            if (found) {
                this._aliasToList.Remove(item.Attribute.Alias);
                this._nameToValueList.Remove(item.Attribute.Name.ToUpper());
                this._list.RemoveAt(i);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the element at the specified index of the AttributeValueList
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public void RemoveAt(int index) {
            IAttributeValue av = this._list[index];
            this._aliasToList.Remove(av.Attribute.Alias);
            this._nameToValueList.Remove(av.Attribute.Name.ToUpper());
            this._list.RemoveAt(index);
        }

        /// <summary>
        /// Removes a range of elements from the AttributeValueList.
        /// </summary>
        /// <param name="index">The zero-based starting index of the range 
        /// of elements to remove.</param>
        /// <param name="count">The number of elements to remove.</param>
        public void RemoveRange(int index, int count) {
            IAttributeValue av = null;

            int i = 0;
            // Each RemoveAt shifts the following elements down, so the same index is removed
            // count times.
            while (i < count) {
                av = this._list[index];
                this._aliasToList.Remove(av.Attribute.Alias);
                this._nameToValueList.Remove(av.Attribute.Name.ToUpper());
                this._list.RemoveAt(index);
                ++i;
            }
        }

        /// <summary>
        /// Match up an AttributeValue based on it's  
        /// attribute name.
        /// </summary>
        /// <param name="attrName"></param>
        /// <returns></returns>
        public IAttributeValue FindByAttributeName(String attrName) {
            IAttributeValue value = null;
            if (this._nameToValueList != null) {
                // A null name throws here.
                this._nameToValueList.TryGetValue(attrName.ToUpper(), out value);
            }
            return value;
        }

        /// <summary>
        /// Finds the attribute value by attribute name and sets the
        /// value.
        /// </summary>
        /// <param name="av">The av.</param>
        /// <remarks>If the value does not exist, it is added.</remarks>
        public void SetAttributeValue(IAttributeValue av) {
            IAttributeValue existingValue = this.FindByAttributeName(av.Attribute.Name);
            if (existingValue == null) {
                this.Add(av);
            } else {
                // Only Value is copied, unlike Add, which also copies RawValue.
                existingValue.Value = av.Value;
            }
        }

        /// <summary>
        /// Adds the range.
        /// </summary>
        /// <param name="values">The values.</param>
        public void AddRange(IEnumerable<IAttributeValue> values) {
            foreach (IAttributeValue attrValue in values) {
                this.Add(attrValue);
            }
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Indexes this instance.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public IAttributeValue this[int index] {
            get { return _list[index]; }
        }

        /// <summary>
        /// Returns the Count of AttributeValues
        /// </summary>
        public int Count {
            get { return _list.Count; }
        }

        #endregion

        #region IEnumerable<IAttributeValue> Members

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<IAttributeValue> GetEnumerator() {
            return this._list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator() {
            return this._list.GetEnumerator();
        }

        #endregion

        #region Find methods.
        public IAttributeValue FindBy(string alias) {
            IAttributeValue value = null;
            if (this._aliasToList != null) {
                this._aliasToList.TryGetValue(alias, out value);
            }
            return value;
        }

        public bool Contains(String alias) {
            if (this._aliasToList == null)
                return false;
            return this._aliasToList.ContainsKey(alias);
        }

        public IAttributeValue Find(long id) {
            // Linear scan by ID that returns the first match, or null.
            return _list.Find(x => x.Attribute.ID == id);
        }

        public IAttributeValue Find(String name) {
            return FindByAttributeName(name);
        }

        #endregion
        #region IAttributeValueList Members
        IAttributeValueList IAttributeValueList.Clone() {
            return (AttributeValueList)this.Clone();
        }

        public object Clone() {
            AttributeValueList clone = new AttributeValueList();
            foreach (IAttributeValue item in this) {
                // Items go through Add, so duplicate handling is applied again. Each item must
                // implement ICloneable, or the cast throws.
                clone.Add(((ICloneable)item).Clone() as IAttributeValue);
            }
            return clone;
        }
        #endregion
    }

    /// <summary>
    /// Extension methods relating to AttributeValues
    /// </summary>
    public static class IAttributeValueUtils {
        /// <summary>
        /// If a non-null IAttributeValue is passed in, then 
        /// its Value is returned.  If a null IAttributeValue is
        /// passed in, then String.Empty is returned.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static String NullSafeValue(this IAttributeValue value) {
            if (value != null) {
                return value.Value;
            }
            // Returns an empty string, never null, so callers can concatenate without checks.
            return "";
        }
    }
}
