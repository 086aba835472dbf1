/*
 * Keeps an ordered list of Element objects that share one collection type, reads and writes it as
 * XML through the encrypting base class, and describes the elements' properties to data binding
 * through ITypedList. Unless IsChild is set, every add or insert renames the element to the
 * collection type, and the XML node is that type plus "Collection". Reading runs
 * encryptableReadXmlInitial once to derive the type from the node name and clear the list, then
 * encryptableReadXmlLoop once per child element. Property descriptors are built from the first
 * element and cached under _lockSync until the item count changes or SetElementDescriptors
 * replaces them. Add, remove, set and clear are reported through FireListChanged.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;
using Meldanix.Public;
using Meldanix.Public.Generic;

namespace Meldanix.Types
{
    [Serializable()]
    public class ElementList : FilterableServiceObjectList<Element>, IElementList, ISupportCustomXmlFormat, ICloneable, ITypedList
    {
        #region Construction/Initialization
        /// <summary>
        /// With no argument, "e" becomes both collection type and XML name, so an unconfigured
        /// top-level list writes as an eCollection node.
        /// </summary>
        public ElementList() : this("e") { }
        protected string _collectionType = string.Empty;
        protected string _xmlName = string.Empty;
        /// <summary>
        /// The descriptor cache is not carried through binary serialization.
        /// </summary>
        [NonSerialized]
        private PropertyDescriptorCollection _propertyDescriptionCollection;
        /// <summary>
        /// Guards the descriptor cache and _prevPropertyCount together, so a rebuild and its
        /// recorded count are never seen half-done.
        /// </summary>
        private object _lockSync = new object();
        /// <summary>
        /// Item count recorded at the last GetItemProperties or SetElementDescriptors call; a
        /// different count forces the cache to be rebuilt.
        /// </summary>
        private long _prevPropertyCount;
        public ElementList(string type)
        {
            _collectionType = type;
            _xmlName = type;
        }
        /// <summary>
        /// Sorts the elements in place by a comparer of elements.
        /// </summary>
        public void Sort(IComparer comparer)
        {
            // The lambda adapts the non-generic comparer, which receives Element instances.
            Items.Sort((x, y) => comparer.Compare(x, y));
        }
        public string CollectionType
        {
            get { return _collectionType; }
            set { _collectionType = value; }
        }

        public IElement this[int i]
        {
            get { return base.Items[i] as IElement; }
        }

        public int AddAndGetIndex(Element element)
        {
            // Top-level lists force each element's Name to the collection type so all children
            // write under one node name; child lists keep each element's own name.
            if (!IsChild)
                element.Name = _collectionType;
            base.Add(element);
            // The index is derived as Count - 1, which relies on base.Add appending; with 3 items
            // before the call it returns 3.
            return Items.Count - 1;
        }

        public int Add(IElement element)
        {
            return this.AddAndGetIndex(element as Element);
        }

        public void AddFast(IElement element)
        {
            if (!IsChild)
                element.Name = _collectionType;
            base.AddFast(element);
        }

        public void Insert(int index, IElement element)
        {
            if (!IsChild)
                element.Name = _collectionType;
            base.Insert(index, element);
        }

        public IElementList FindByProperty(string name, string val)
        {
            // The result copies CollectionType and IsChild and holds the same Element instances,
            // not copies.
            ElementList found = new ElementList(CollectionType);
            found.IsChild = this.IsChild;
            foreach (Element el in this)
            {   
                // The property value is converted to a string and compared case-insensitively in
                // the invariant culture, so a value of 5 matches "5" and "Abc" matches "aBC".
                if(String.Compare(Convert.ToString(el.GetProperty(name)), val, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    found.AddFast(el);
            }
            return found;
        }

        public override void Copy(object o)
        {
            ElementList src = (ElementList)o;

            // Metadata is overwritten but existing items stay, so the source's elements are
            // appended after them.
            this.CollectionType = src.CollectionType;
            this._xmlName = src.XmlName;
            this.IsChild = src.IsChild;
            foreach (Element e in src)
            {
                // Each new Element passes through Add first, so top-level renaming happens before
                // Element.Copy fills it from the source.
                int idx = this.Add(new Element());
                (this[idx] as Element).Copy(e);
            }
        }

        #endregion

        #region Marshaling
        protected override string XmlName
        {
            get
            {
                // For example, a top-level list of type "e" answers "eCollection", while a child
                // list answers the name last read from XML.
                if (IsChild)
                    return _xmlName;
                else
                    return _collectionType + "Collection";
            }
        }
        protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
        {
            // The node name passes through the context first, so the suffix check sees the
            // undecorated name.
            _xmlName = context.Decontextualize(reader.LocalName);

            if (!IsChild)
            {
                // Case-insensitive, so "itemCollection" and "ITEMCOLLECTION" both pass.
                if (!_xmlName.CaseInsensitiveEndsWith("COLLECTION"))
                    throw new Exception("Node is not a collection.");
                int metaDataIndex = _xmlName.CaseInsensitiveLastIndexOf("COLLECTION");
                // For "itemCollection" the suffix starts at index 4, so the collection type
                // becomes "item".
                _collectionType = _xmlName.Substring(0, metaDataIndex);
            }
            // Clearing makes a read replace the list's contents rather than append to them; this
            // also runs again for the root of decrypted content.
            this.Items.Clear();
        }

        protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            // Each child node becomes a fresh Element that reads itself, then AddFast appends it,
            // renaming it when the list is top-level.
            Element e = new Element();
            e.ReadXml(reader, context);
            this.AddFast(e);
        }

        protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
        {
            // Child lists write their elements with no wrapper node; top-level lists wrap them in
            // a node named type plus "Collection".
            if (!IsChild)
                writer.WriteStartElement(context.Contextualize(_collectionType + "Collection"));
            foreach (Element e in this)
            {
                e.WriteXml(writer, context);
            }
            if (!IsChild)
                writer.WriteEndElement();
        }

        #endregion

        #region ICloneable Members
        public object Clone()
        {
            // The initializer overwrites the default "e" fields, and IsChild is set before any Add
            // so renaming follows the source's setting.
            var list = new ElementList()
            {
                IsChild = this.IsChild,
                _xmlName = this._xmlName,
                _collectionType = this._collectionType
            };

            foreach (var element in this)
            {
                // Each element is cloned by its own Clone, giving a deep copy rather than shared
                // instances.
                list.Add(element.Clone() as Element);
            }

            return list;
        }

        #endregion

        #region ITypedList Members
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            lock (_lockSync)
            {
                try
                {
                    // An empty list gives an empty collection without touching the cache; the
                    // finally block still records a count of 0.
                    if (this.Count == 0) 
                    { 
                        return new PropertyDescriptorCollection(null); 
                    }

                    if (listAccessors != null)
                    {
                        // A non-null accessor array means a nested binding: the last accessor
                        // names a property of the first element whose value is itself an
                        // ITypedList.
                        return GetNestedCurrentPropertyDescriptors(this[0] as Element, listAccessors[listAccessors.Length - 1]);
                    }

                    // For example, with 3 items cached, adding one makes 4 differ from 3 and
                    // triggers a rebuild, which may still hand back the old collection if the
                    // property names still match.
                    if (this._prevPropertyCount != this.Count)
                    {
                        this._propertyDescriptionCollection = GetCurrentPropertyDescriptors(this[0] as Element);
                    }

                    return this._propertyDescriptionCollection;
                }
                finally
                {
                    // Runs on every return path, including empty and nested, so the count always
                    // reflects the latest call.
                    this._prevPropertyCount = this.Count;
                }
            }
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            if (this.Count > 0 && listAccessors != null)
            {
                return GetNestedListName(this[0] as Element, listAccessors[listAccessors.Length - 1]);
            }

            // Falls back to the XML name only when no collection type is set.
            return string.IsNullOrEmpty(this.CollectionType) ? this.XmlName : this.CollectionType;
        }
        #endregion

        #region ListBase Event Overrides
        protected override void OnClearComplete()
        {
            // Reset with index -1 tells bound controls to reload the whole list.
            FireListChanged(ListChangedType.Reset, -1);
        }

        protected override void OnInsertComplete(int index, Element value)
        {
            FireListChanged(ListChangedType.ItemAdded, index);
        }

        protected override void OnRemoveComplete(int index, Element value)
        {
            FireListChanged(ListChangedType.ItemDeleted, index);
        }

        protected override void OnSetComplete(int index, Element oldValue, Element newValue)
        {
            // Replacing an item with one that compares equal raises no event.
            if (oldValue != newValue)
            {
                FireListChanged(ListChangedType.ItemChanged, index);
            }
        }
        #endregion

        public void SetElementDescriptors(ElementPropertyDescriptor[] propds)
        {
            lock (_lockSync)
            {
                // Recording the current count makes the next GetItemProperties return these
                // descriptors until items are added or removed.
                this._propertyDescriptionCollection = new PropertyDescriptorCollection(propds);
                this._prevPropertyCount = this.Count;
            }
        }

        private PropertyDescriptorCollection GetCurrentPropertyDescriptors(Element e)
        {
            // The cache is reused when its names exactly equal the first element's property keys.
            if (_propertyDescriptionCollection != null && matchesPropertyDescriptors(e, _propertyDescriptionCollection))
            {
                return _propertyDescriptionCollection;
            }

            PropertyDescriptor[] propertyDescriptors = new PropertyDescriptor[e.Properties.Count];
            int ndx = 0;
            foreach (DictionaryEntry de in e.Properties)
            {
                // Each descriptor's type comes from the first element's current value for that
                // key, or object when the value is null; other elements are coerced later by
                // GetValue.
                ElementPropertyDescriptor etpd = new ElementPropertyDescriptor(de.Value != null ? de.Value.GetType() : typeof(object), (string)de.Key);
                propertyDescriptors[ndx++] = etpd;
            }
            return new PropertyDescriptorCollection(propertyDescriptors);
        }

        private static bool matchesPropertyDescriptors(Element e, PropertyDescriptorCollection pdc)
        {
            int count = 0;
            foreach (string key in e.Properties.Keys)
            {
                foreach (object pd in pdc)
                {
                    if (((PropertyDescriptor)pd).Name == key)
                    {
                        count++;
                        break;
                    }
                }
            }
            // Keys {a,b} against descriptors {a,b} give 2, 2, 2 and match; keys {a,b,c} against
            // {a,b} give count 2 but 3 keys, so no match.
            return count == pdc.Count && count == e.Properties.Count;
        }

        private static PropertyDescriptorCollection GetNestedCurrentPropertyDescriptors(Element e, PropertyDescriptor nestedAccessor)
        {
            foreach (DictionaryEntry de in e.Properties)
            {
                string name = de.Key as string;
                // Names are matched case-sensitively; the first matching property whose value is
                // an ITypedList supplies the nested descriptors, otherwise an empty collection is
                // returned.
                if (string.Compare(nestedAccessor.Name, name, System.StringComparison.InvariantCulture) == 0)
                {
                    ITypedList collection = e[name] as ITypedList;
                    if (collection != null)
                    {
                        return collection.GetItemProperties(null);
                    }
                }
            }

            return new PropertyDescriptorCollection(null);
        }

        private static string GetNestedListName(Element e, PropertyDescriptor nestedAccessor)
        {
            foreach (DictionaryEntry de in e.Properties)
            {
                string name = de.Key as string;
                // Same matching as the nested descriptor lookup, giving an empty name when no
                // property matches.
                if (string.Compare(nestedAccessor.Name, name, System.StringComparison.InvariantCulture) == 0)
                {
                    ITypedList collection = e[name] as ITypedList;
                    if (collection != null)
                    {
                        return collection.GetListName(null);
                    }
                }
            }

            return string.Empty;
        }
    }
}
