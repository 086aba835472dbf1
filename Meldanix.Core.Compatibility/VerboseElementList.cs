/*
 * Holds VerboseElement items that are read from and written to XML either as a standalone
 * ElementCollection or nested inside a parent as a PROPERTY node. The IsChild flag from the base
 * list picks the mode. In standalone mode, items are wrapped in a collection element and each
 * added element is stamped with the session and collection type. In child mode, no wrapper is
 * written and the type is taken from the NAME attribute during reading. Reading clears Items and
 * then adds each Element node through Add, and AbbreviateXml is copied onto elements both when
 * they are added and when they are written.
 */
using Meldanix.Public;
using Meldanix.Types;
using System;
using System.Collections;
using System.Xml;

namespace Meldanix.Core.Compatibility
{
    public class VerboseElementList : ServiceObjectList, ICompatibleElementList, IElementList, IList, ICollection, IEnumerable, ISupportCustomXmlFormat, ICloneable
    {
        /// <summary>
        /// Session handed to elements when they are initialized; a list built with the
        /// parameterless constructor keeps null here until Initialize is called.
        /// </summary>
        Session _session;
        /// <summary>
        /// Type name given to elements on read and, for standalone lists, on Add; while it is
        /// empty, Add skips element initialization.
        /// </summary>
        string _collectionType = string.Empty;
        string _xmlName = string.Empty;
        /// <summary>
        /// When true, the wrapper is written as EC instead of ElementCollection and each element is
        /// told to abbreviate its own XML.
        /// </summary>
        bool _abbreviated;

        /// <summary>
        /// Do not use!
        /// </summary>
        [Obsolete("Do not use.")]
        public VerboseElementList()
        {
            // Do not use.
        }

        public VerboseElementList(Session session)
        {
            _session = session;
        }

        public VerboseElementList(Session session, string type)
        {
            _session = session;
            _collectionType = type;
            _xmlName = type;
        }

        public string CollectionType
        {
            get { return _collectionType; }
            set { _collectionType = value; }
        }

        /// <summary>
        /// Returns null rather than throwing when the stored item is not an IElement.
        /// </summary>
        public new IElement this[int i] => Items[i] as IElement;

        public bool AbbreviateXml
        {
            get { return _abbreviated; }
            set { _abbreviated = value; }
        }

        /// <summary>
        /// The cast throws InvalidCastException for any non-null object that is not an IElement.
        /// </summary>
        public new int Add(object o)
        {
            return Add((IElement)o);
        }

        public int Add(IElement val, bool changeName)
        {
            return Add(val);
        }

        public new int Add(IElement val)
        {
            var elem = val as VerboseElement;
            elem.AbbreviateXml = AbbreviateXml;

            // Only standalone lists with a known type re-initialize the element; child lists leave
            // it as it is, which is why the read loop initializes elements itself.
            if (!IsChild)
            {
                if (!string.IsNullOrEmpty(_collectionType))
                {
                    elem.Initialize(_session, _collectionType);
                }
            }

            return Items.Add(val);
        }

        /// <summary>
        /// Returns a new list with the same session and type, holding the elements whose named
        /// property, converted to text, equals val ignoring case; a stored ORDER matches val order.
        /// A missing property converts to an empty string and so matches only an empty val. Matches
        /// are added by reference, so both lists share them.
        /// </summary>
        public IElementList FindByProperty(string name, string val)
        {
            VerboseElementList list = new VerboseElementList(_session, CollectionType);
            foreach (Element element in this)
            {
                if ((string.Compare(Convert.ToString(element.GetProperty(name)), val, true) == 0))
                {
                    list.Add(element);
                }
            }
            return list;
        }

        protected override string XmlName
        {
            get
            {
                return IsChild ? "PROPERTY" : "ElementCollection";
            }
        }

        protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
        {
            // When the helper returns a position above zero, the text before it becomes the type;
            // for a NAME of OrderCollection a position of 5 gives Order, while zero or less keeps
            // the current type.
            if (IsChild && reader.MoveToAttribute("NAME"))
            {
                var name = reader.Value;
                var collectionPost = Utility.CaseInsensitiveLastIndexOf(name, "COLLECTION");

                if (collectionPost > 0)
                {
                    this._collectionType = name.Substring(0, collectionPost);
                }
            }

            // Clearing here makes a read replace, rather than append to, any items already held.
            Items.Clear();
        }

        protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            if (reader.IsStartElement("Element"))
            {
                var elem = new VerboseElement(_session);

                // Initialize runs before ReadXml so the element has its session and type before it
                // parses its own content.
                elem.Initialize(_session, _collectionType);
                elem.ReadXml(reader, context);

                this.Add(elem);
            }
        }

        protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
        {
            if (!IsChild)
            {
                // A child list writes its elements straight into the element its parent has
                // already opened.
                writer.WriteStartElement(context.Contextualize(this.ElementCollectionString));
            }

            // The foreach cast throws if any item is not a VerboseElement.
            foreach (VerboseElement element in this)
            {
                element.AbbreviateXml = this.AbbreviateXml;
                element.WriteXml(writer, context);
            }

            if (!IsChild)
            {
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Items that implement ICloneable are cloned and all others are shared between the two
        /// lists.
        /// </summary>
        public new object Clone()
        {
            VerboseElementList newList = new VerboseElementList(_session);

            newList.IsChild = this.IsChild;
            newList._xmlName = this._xmlName;
            newList._collectionType = this._collectionType;

            newList._items = new ArrayList();
            foreach (object obj in this._items)
            {
                var clone = obj as ICloneable;
                if (clone != null)
                {
                    newList._items.Add(clone.Clone());
                }
                else
                {
                    newList._items.Add(obj);
                }
            }

            return newList;
        }

        /// <summary>
        /// Gives a list built with the parameterless constructor its session and type afterwards;
        /// unlike the typed constructor it leaves _xmlName unchanged.
        /// </summary>
        public void Initialize(Session session, string name)
        {
            _session = session;
            _collectionType = name;
        }

        private string ElementCollectionString
        {
            get
            {
                return AbbreviateXml ? "EC" : "ElementCollection";
            }
        }
    }
}
