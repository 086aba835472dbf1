/*
 * Stores name/value pairs in a case-insensitive Hashtable, exposes them through IDictionary, and
 * reads and writes them as XML. WriteXml emits a PropertyBag element holding one Property element
 * per key, with the value as its text. The read loop handles one property per call: it steps past
 * an outer PropertyBag node if the reader is on one, then takes the name from a NAME or name
 * attribute and the value from the element text. Clone copies every entry into a new bag, cloning
 * values that support it.
 */
using Meldanix.Public;
using Meldanix.Types;
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace Meldanix.Core.Compatibility
{
    public class VerbosePropertyBag : ServiceObject, IPropertyBag, IDictionary, ICollection, IEnumerable, ISupportCustomXmlFormat
    {
        /// <summary>
        /// Keys compare under the invariant culture ignoring case, so Name and NAME are the same
        /// entry; clones get the same comparer because they are built through this initializer.
        /// </summary>
        Hashtable _bag = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

        public VerbosePropertyBag()
        {
        }

        #region IDictionary Members

        /// <summary>
        /// Hashtable.Add throws ArgumentException when the key is already present in any casing;
        /// the indexer setter overwrites instead.
        /// </summary>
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

        public int Count => _bag.Count;

        public bool IsFixedSize => false;

        public bool IsReadOnly => false;

        public bool IsSynchronized => false;

        public object this[object key]
        {
            get { return _bag[key]; }
            set { _bag[key] = value; }
        }

        public ICollection Keys => _bag.Keys;

        /// <summary>
        /// The bag itself is the lock object, and it takes no lock of its own, as IsSynchronized
        /// reports.
        /// </summary>
        public object SyncRoot => this;

        public ICollection Values => _bag.Values;

        #endregion

        #region Xml Members

        protected override string XmlName
        {
            get { return "PropertyBag"; }
        }

        /// <summary>
        /// Every entry is written with datatype string whatever the stored type, name and text both
        /// pass through context.Contextualize, and a null value becomes an empty element.
        /// </summary>
        public override void WriteXml(XmlWriter writer, SerializationContext context)
        {
            writer.WriteStartElement("PropertyBag");

            // Keys come out in the Hashtable's order, which need not match the order they were
            // added.
            foreach (string key in Keys)
            {
                writer.WriteStartElement("Property");

                writer.WriteAttributeString("datatype", "string");
                writer.WriteAttributeString("name", context.Contextualize(key.ToString()));

                if (this[key] != null)
                {
                    writer.WriteString(context.Contextualize(this[key].ToString()));
                }
                else
                {
                    writer.WriteString("");
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Nothing is cleared, so properties that are read are added to whatever the bag already
        /// holds.
        /// </summary>
        protected override void ReadXmlInitial(XmlReader reader, SerializationContext context)
        {
        }

        protected override void ReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            var localName = reader.LocalName;

            // If the reader is on the outer PropertyBag node, it steps once to that node's first
            // child before the property check.
            if (string.Compare(localName, "PropertyBag", true, CultureInfo.InvariantCulture) == 0)
            {
                reader.Read();
                localName = reader.LocalName;
            }

            // The check ignores case, so both the Property written here and PROPERTY from the
            // document provider's writer pass; any other node throws.
            if (string.Compare(localName, "PROPERTY", true, CultureInfo.InvariantCulture) != 0)
            {
                throw new Exception(string.Format("Node: {0} is not a property.", localName));
            }

            // Tries the upper-case attribute first, then the lower-case one that WriteXml
            // produces.
            if (!reader.MoveToAttribute("NAME"))
            {
                reader.MoveToAttribute("name");
            }

            string name = context.Decontextualize(reader.Value);
            // ReadString returns the element text, so every value read back is a string,
            // decontextualized like the name.
            string val = context.Decontextualize(reader.ReadString());

            // Uses Add, so a second property with the same name in any casing throws.
            Add(name, val);

            reader.MoveToElement();
        }

        #endregion

        #region IClonable Members

        /// <summary>
        /// String values are ICloneable, but String.Clone returns the same instance, so only other
        /// cloneable value types produce separate copies.
        /// </summary>
        public object Clone()
        {
            VerbosePropertyBag clone = new VerbosePropertyBag();

            foreach (DictionaryEntry de in this._bag)
            {
                var val = de.Value;

                var cloneable = val as ICloneable;

                if (cloneable != null)
                {
                    clone._bag[de.Key] = cloneable.Clone();
                }
                else
                {
                    clone._bag[de.Key] = val;
                }
            }

            return clone;
        }

        #endregion

    }
}
