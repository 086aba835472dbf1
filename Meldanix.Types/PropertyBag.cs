/*
 * A case-insensitive, key-to-value dictionary that serializes as a property-bag element holding
 * one property element per entry. Every value is written as ToString text and read back as a
 * string, so a non-string value loses its type in a round trip. Copy adds another bag's entries
 * into this one. Clone builds a new bag, cloning any values that implement ICloneable.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Types
{
    [Serializable()]
    public class PropertyBag : ServiceObject, IPropertyBag
    {
        /// <summary>
        /// Keys compare under invariant-culture ignore-case rules, so "Name" and "NAME" are the
        /// same entry, and a second Add of either throws.
        /// </summary>
        private readonly Hashtable _bag;

        public PropertyBag()
        {
            _bag = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        }

        public PropertyBag(int capacity)
        {
            _bag = new Hashtable(capacity, StringComparer.InvariantCultureIgnoreCase);
        }

        public override void Copy(object o)
        {
            // Entries are added, not assigned, so a key already present in this bag makes Add
            // throw. Existing entries missing from the source are kept.
            PropertyBag obj = (PropertyBag)o;
            foreach (string p in obj.Keys)
                Add(p, obj[p]);
            IsChild = obj.IsChild;
        }

        public void Add(object key, object value)
        {
            _bag.Add(key, value);
        }

        public void Clear()
        {
            _bag.Clear();
        }

        public bool Contains(object key)
        {
            return _bag.Contains(key);
        }

        public bool ContainsKey(object key)
        {
            return _bag.ContainsKey(key);
        }

        public void CopyTo(Array array, int index)
        {
            _bag.CopyTo(array, index);
        }

        public IDictionaryEnumerator GetEnumerator()
        {
            return _bag.GetEnumerator();
        }

        public void Remove(object key)
        {
            _bag.Remove(key);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _bag.GetEnumerator();
        }

        public int Count
        {
            get { return _bag.Count; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object this[object key]
        {
            get { return _bag[key]; }
            set { _bag[key] = value; }
        }
        public ICollection Keys
        {
            get { return _bag.Keys; }
        }

        public object SyncRoot
        {
            // The bag itself serves as the lock object for callers that synchronize on SyncRoot.
            get { return this; }
        }

        public ICollection Values
        {
            get { return _bag.Values; }
        }

        protected override string XmlName { get { return PropertyBagName; } }

        public override void WriteXml(XmlWriter writer, SerializationContext context)
        {
            writer.WriteStartElement(PropertyBagName);
            foreach (string key in Keys)
            {
                writer.WriteStartElement(PropertyName);
                // Every property is marked as a string, whatever its value's type. A null value is
                // written as an empty element body.
                writer.WriteAttributeString("datatype", "string");
                writer.WriteAttributeString(ParameterItemName, context.Contextualize(key.ToString()));
                if (this[key] != null)
                    writer.WriteString(context.Contextualize(this[key].ToString()));
                else writer.WriteString("");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

        }

        protected override void ReadXmlInitial(XmlReader reader, SerializationContext context) { }

        protected override void ReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            // The reader may start on the enclosing bag element; stepping into it moves to its
            // first child.
            string localName = reader.LocalName;
            if (String.Compare(localName, PropertyBagName, true, CultureInfo.InvariantCulture) == 0)
            {
                reader.Read();
                localName = reader.LocalName;
            }

            // The name check ignores case, and any other node name throws.
            if (String.Compare(localName, "PROPERTY", true, CultureInfo.InvariantCulture) != 0)
                throw new Exception(String.Format("Node: {0} is not a property.", localName));

            // The name comes from a NAME attribute if one exists, otherwise from the same name
            // attribute that WriteXml writes.
            if (!reader.MoveToAttribute("NAME"))
                reader.MoveToAttribute(ParameterItemName);
            localName = context.Decontextualize(reader.Value);

            var val = context.Decontextualize(reader.ReadString());
            Add(localName, val);
            reader.MoveToElement();
        }

        #region ICloneable Members

        /// <summary>
        /// Copies entries only. Values implementing ICloneable are cloned, while all others, and
        /// all keys, are shared with the original, so changes to a shared mutable value show in
        /// both bags.
        /// </summary>
        public object Clone()
        {
            PropertyBag ret = new PropertyBag(_bag.Count);

            foreach (DictionaryEntry e in _bag)
            {
                object orig = e.Value;
                ICloneable origClone = orig as ICloneable;
                if (origClone != null)
                    ret._bag[e.Key] = origClone.Clone();
                else ret._bag[e.Key] = orig;
            }

            return ret;
        }

        #endregion
    }
}
