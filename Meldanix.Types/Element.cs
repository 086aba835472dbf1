/*
 * Element holds a named bag of string-keyed values and converts it to and from XML for the
 * encrypted service-object pipeline it derives from. Values go in through the constructors'
 * key/value pairs, through the indexer, which raises changing and changed notifications, or
 * through the notification-free Set methods. They come out through typed GetRequestProperty
 * overloads that convert the stored value or fall back to a default. Writing emits one child XML
 * element per property and tags nested elements, lists, errors and streamed files with a marker
 * attribute. Reading uses those markers, a "Collection" name suffix and a few reserved names to
 * rebuild the right type for each child, while IsChild decides whether an element wraps its
 * properties in its own tags.
 */
using System;
using System.Collections;
using System.Xml;
using Meldanix.Types.Security;
using Meldanix.Public;
using System.Security.Authentication.ExtendedProtection;
using System.ComponentModel;

namespace Meldanix.Types
{
    [System.Serializable]
    public class Element : EncryptedServiceObject, IElement, ISupportCustomXmlFormat,ICloneable, INotifyPropertyChanged, INotifyPropertyChanging, IIndexedByCategory
    {
        #region Construction
        /// <summary>
        /// Backing store for every property accessor and for XML marshalling; the indexer is the
        /// only writer that raises change notifications.
        /// </summary>
        private PropertyBag _properties;
        public Element() : this("e") { }
        public Element(string name)
        {
            _xmlName = name;
            _properties = new PropertyBag();
        }
        /// <summary>
        /// The given bag is stored as is, not copied, so later changes made through either
        /// reference show up in both.
        /// </summary>
        public Element(string name, PropertyBag properties)
        {
            _xmlName = name;
            _properties = properties;
        }

        /// <summary>
        /// A call whose first argument is a string binds to the named overload below instead, which
        /// takes that string as the element name.
        /// </summary>
        public Element(params object[] list) : this("e", list) { }
        /// <summary>
        /// For example, new Element("row", "id", 5) names the element "row" and sets id to 5.
        /// </summary>
        public Element(string name, params object[] list) : this(name) { this.with(list); }

        /// <summary>
        /// Takes the name, each source property and IsChild; properties go through SetProperty, so
        /// no change events fire, and keys that exist only on this element are kept.
        /// </summary>
        public override void Copy(object o)
        {
            Element src = o as Element;
            Name = src.Name;
            foreach (String key in src.Properties.Keys)
            {
                SetProperty(key, src.Properties[key]);
            }
            IsChild = src.IsChild;
        }
        #endregion

        #region Name Property
        protected string _xmlName = string.Empty;
        public string Name
        {
            get { return _xmlName; }
            set { _xmlName = value; }
        }
        #endregion

        #region With
        /// <summary>
        /// Arguments run key, value, key, value. A key slot holding a null or a non-string ends the
        /// scan, and a key left without a value is dropped, so ("id", 5, "name") sets only id. Each
        /// pair goes through the indexer, so any subscribers are notified.
        /// </summary>
        private Element with(params object[] list)
        {
            string last = null;
            foreach (object o in list)
            {
                if (last == null)
                {
                    last = o as string;
                    if (last == null)
                        break;
                }
                else
                {
                    this[last] = o;
                    last = null;
                }
            }
            return this;
        }
        #endregion

        #region Properties

        public IPropertyBag Properties
        {
            get { return _properties; }
            // The setter casts, so assigning an IPropertyBag that is not a PropertyBag throws
            // InvalidCastException.
            set { _properties = (PropertyBag)value; }
        }
        /// <summary>
        /// Private backing events, reached from outside only through the explicit interface
        /// implementations at the end of the class.
        /// </summary>
        private event PropertyChangedEventHandler PropertyChangedEvent;
        private event PropertyChangingEventHandler PropertyChangingEvent;

        public object this[string name]
        {
            get { return _properties[name]; }
            set 
            {
                // This shortcut runs only when someone is listening and compares object
                // references. Storing the same instance is skipped, but a separately boxed equal
                // number or an equal but distinct string still counts as a change and is stored
                // and announced.
                if ((PropertyChangedEvent != null)
                    || (PropertyChangingEvent != null))
                {
                    if (_properties[name] == value)
                    {
                        return;
                    }
                }

                // Changing fires before the store and changed fires after it, so changing handlers
                // still read the old value through the indexer.
                if (PropertyChangingEvent != null)
                {
                    this.invokePropertyChanging(this, name);
                }
                
                _properties[name] = value;

                if (PropertyChangedEvent != null)
                {
                    this.invokePropertyChanged(this, name);
                }
            }
        }

        private void InvokePropertyChanging(object sender, string propertyName)
        {
            if (PropertyChangingEvent != null)
            {
                this.invokePropertyChanging(sender, propertyName);
            }
        }

        private void InvokePropertyChanged(object sender, string propertyName)
        {
            if (PropertyChangedEvent != null)
            {
                this.invokePropertyChanged(sender, propertyName);
            }
        }

        /// <summary>
        /// Calling this with no subscribers would invoke a null delegate, so callers check the
        /// event first, as the indexer and the capitalised wrappers do.
        /// </summary>
        private void invokePropertyChanging(object sender, string propertyName)
        {
            var args = new PropertyChangingEventArgs(propertyName);
            PropertyChangingEvent(sender, args);
        }

        private void invokePropertyChanged(object sender, string propertyName)
        {
            var args = new PropertyChangedEventArgs(propertyName);
            PropertyChangedEvent(sender, args);
        }

        public bool ContainsProperty(string name)
        {
            return _properties.ContainsKey(name);
        }

        /// <summary>
        /// Returns true when the key was new and added, and false when an existing value was
        /// overwritten; neither case raises notifications.
        /// </summary>
        public bool SetProperty(string name, object property)
        {
            if (_properties.ContainsKey(name))
            {
                _properties[name] = property;
                return false;
            }

            _properties.Add(name, property);
            return true;
        }

        /// <summary>
        /// Writes straight to the bag, skipping both the add-or-replace check and the change
        /// events.
        /// </summary>
        public void SetPropertyDirect(string name, object property)
        {
            _properties[name] = property;
        }

        public object GetProperty(string name)
        {
            return _properties[name];
        }

        /// <summary>
        /// The named property as a long: 0 when it is missing, null, DBNull or an empty string.
        /// </summary>
        public long GetLongValue(string name)
        {
            // For example, "" gives 0 and "42" gives 42, while a non-numeric string such as "abc"
            // makes Convert.ToInt64 throw FormatException.
            object value = _properties[name];
            if (value == null || value is DBNull || string.IsNullOrEmpty(Convert.ToString(value)))
            {
                return 0;
            }
            return Convert.ToInt64(value);
        }

        #region Get Request Parameters

        /// <summary>
        /// Only a missing or null entry gives the default; a stored value that is not an Element
        /// yields null.
        /// </summary>
        public Element GetRequestProperty(string propertyName, Element defaultValue)
        {
            if (_properties[propertyName] != null)
            {
                return _properties[propertyName] as Element;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// As above, a stored value of another type yields null rather than the default.
        /// </summary>
        public ElementList GetRequestProperty(string propertyName, ElementList defaultValue)
        {
            if (_properties[propertyName] != null)
            {
                return _properties[propertyName] as ElementList;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Non-null values go through Convert.ToBoolean, so "true" and "False" parse, numbers map
        /// nonzero to true, and other strings throw FormatException.
        /// </summary>
        public bool GetRequestProperty(string propertyName, bool defaultValue)
        {
            object property = _properties[propertyName];
            if (property != null)
            {
                return Convert.ToBoolean(property);
            }
            else
            {
                return defaultValue;
            }
        }

        public long GetRequestProperty(string propertyName, long defaultValue)
        {
            object item = _properties[propertyName];
            if (item != null)
            {
                return Convert.ToInt64(item);
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Even with a null default, any present value is converted, so the result is non-null
        /// whenever the key holds something.
        /// </summary>
        public long? GetRequestProperty(string propertyName, long? defaultValue)
        {
            object item = _properties[propertyName];
            if (item != null)
            {
                return Convert.ToInt64(item);
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Any non-null value becomes text, so a stored Element comes back as its ToString result.
        /// </summary>
        public string GetRequestProperty(string propertyName, string defaultValue)
        {
            object item = _properties[propertyName];
            if (item != null)
            {
                return Convert.ToString(item);
            }
            else
            {
                return defaultValue;
            }
        }

        public DateTime GetRequestProperty(string propertyName, DateTime defaultValue)
        {
            object item = _properties[propertyName];
            if (item != null)
            {
                long epoch;

                // All-digit text such as "12345" is treated as an epoch by
                // Utility.EpochToDateTime, so numeric strings never reach the date parser.
                if (long.TryParse(item.ToString(), out epoch))
                {
                    return Utility.EpochToDateTime(epoch);
                }
                else
                {
                    DateTime result;
                    if (DateTime.TryParse(item.ToString(), out result))
                    {
                        return result;
                    }
                    else if (!string.IsNullOrEmpty(item.ToString()))
                    {
                        // Non-empty text that neither parse accepted goes to Convert.ToDateTime,
                        // which throws for a string it cannot parse.
                        return Convert.ToDateTime(item);
                    }
                }
            }

            // Reached for a missing or null entry and for empty text.
            return defaultValue;
        }

        public Guid GetRequestProperty(string propertyName, Guid defaultValue)
        {
            object item = _properties[propertyName];
            if (item != null)
            {
                // The Guid constructor throws FormatException on text in no recognised Guid
                // format; only a missing or null entry returns the default.
                return new Guid(item.ToString());
            }
            else
            {
                return defaultValue;
            }
        }
        #endregion
        #endregion

        #region ToString
        public override string ToString()
        {
            // ParameterItemName comes from the base class; when this element has that key, its
            // value as text becomes the display string.
            if (_properties.ContainsKey(ParameterItemName))
                return Convert.ToString(_properties[ParameterItemName]);
            else
                return base.ToString();
        }
        #endregion

        #region Xml Marshalling
        /// <summary>
        /// Literal lengths of "Collection", the property-bag name and "Keywords", used as cheap
        /// length checks before the string comparisons in the read loop.
        /// </summary>
        const int LENGTH_OF_STRING_LITERAL_COLLECTION = 10;
        const int LENGTH_OF_STRING_LITERAL_PROPERTYBAG = 11;
        const int LENGTH_OF_STRING_LITERAL_KEYWORDS = 8;
        protected override string XmlName
        {
            get { return _xmlName; }
        }

        protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
        {
            // A root element opens its own tag with the contextualized name; a child leaves it out
            // because its parent has already written the property's tag around it.
            if (!IsChild)
                writer.WriteStartElement(context.Contextualize(this.Name));

            IDictionaryEnumerator curProperty = Properties.GetEnumerator();
            while (curProperty.MoveNext())
            {
                string key = curProperty.Key as string;
                object val = curProperty.Value;

                // Nested service objects are written under the raw key, not contextualized as
                // plain values are, with one marker attribute that the read loop uses to rebuild
                // the same type.
                ServiceObject obj = val as ServiceObject;
                if (obj != null)
                {
                    writer.WriteStartElement(key);

                    if (obj is Element)
                    {
                        writer.WriteAttributeString("isElement", "true");
                        // Setting IsChild changes the nested object itself and stays set after
                        // writing; for an element it makes the properties go straight inside the
                        // key's tag.
                        obj.IsChild = true;
                        obj.WriteXml(writer, context);
                    }
                    else if (obj is ElementList)
                    {
                        var list = obj as ElementList;
                        writer.WriteAttributeString("isList", "true");
                        list.IsChild = true;
                        list.WriteXml(writer, context);
                    }
                    else if (obj is ServiceError)
                    {
                        ServiceError error = obj as ServiceError;
                        writer.WriteAttributeString("isError", "true");
                        error.IsChild = true;
                        error.WriteXml(writer, context);
                    }
                    else if (obj is StreamedFile)
                    {
                        StreamedFile file = obj as StreamedFile;
                        writer.WriteAttributeString("isStream", "true");
                        file.IsChild = true;
                        file.WriteXml(writer, context);
                    }
                    else
                    {
                        // Any other ServiceObject subtype aborts the whole write with this
                        // exception.
                        throw new Exception(string.Format("Cannot serialize type {0} within the context of an element.", obj.GetType().ToString()));
                    }
                    writer.WriteEndElement();
                }
                else if (val != null)
                {
                    // Plain values are written as ToString text, so they read back as strings
                    // rather than their original types.
                    writer.WriteElementString(context.Contextualize(key), context.Contextualize(val.ToString()));
                }
                else
                {
                    // Null values still get an element, with empty content.
                    writer.WriteElementString(context.Contextualize(key), "");
                }
            }
            if (!IsChild)
                writer.WriteEndElement();
        }

        protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
        {
            // Only the local name is taken, decontextualized, as the element name, so any
            // namespace prefix is dropped.
            _xmlName = context.Decontextualize(reader.LocalName);
        }

        protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            // Each successful MoveToAttribute leaves the reader on that attribute. MoveToElement
            // below brings it back to the element before LocalName and the nested reads.
            bool isElement = reader.MoveToAttribute("isElement");
            bool isList = reader.MoveToAttribute("isList");
            bool isError = reader.MoveToAttribute("isError");
            bool isStream = reader.MoveToAttribute("isStream");
            reader.MoveToElement();

            string name = context.Decontextualize(reader.LocalName);
            int nameLength = name.Length;
            // An element whose decontextualized name is empty adds nothing.
            if (nameLength == 0)
                return;
            if (isElement)
            {
                Element newElement = new Element();
                newElement.ReadXml(reader, context);
                _properties.Add(name, newElement);
                return;
            }
            else if (isList)
            {
                ElementList list = new ElementList();
                list.IsChild = true;
                list.ReadXml(reader, context);
                _properties.Add(name, list);
                return;
            }
            else if (isError)
            {
                ServiceError error = new ServiceError();
                error.IsChild = true;
                error.ReadXml(reader, context);
                _properties.Add(name, error);
                return;
            }
            else if (isStream)
            {
                StreamedFile file = new StreamedFile();
                file.IsChild = true;
                // The file's own element sits inside the property's; reading stops on the property's end tag.
                reader.Read();
                file.ReadXml(reader, context);
                reader.Read();
                _properties.Add(name, file);
                return;
            }

            // A name longer than 10 characters that ends in "Collection" in any case is read as a
            // list. For example, "ItemCollection" has 14 characters and is compared from index 4,
            // while the bare name "Collection" gives index 0 and falls through.
            int idxInCollection = nameLength - LENGTH_OF_STRING_LITERAL_COLLECTION;
            if ((idxInCollection) > 0 && string.Compare(name, idxInCollection, "Collection", 0, LENGTH_OF_STRING_LITERAL_COLLECTION, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                ElementList list = new ElementList();
                list.IsChild = true;
                list.ReadXml(reader, context);
                _properties.Add(name, list);
                return;
            }

            // The bag is stored under PropertyBagName rather than the name as read, so a tag with
            // different casing is normalised.
            if (nameLength == LENGTH_OF_STRING_LITERAL_PROPERTYBAG && string.Equals(name, PropertyBagName, StringComparison.InvariantCultureIgnoreCase))
            {
                PropertyBag propertyBag = new PropertyBag();
                propertyBag.ReadXml(reader, context);
                _properties.Add(PropertyBagName, propertyBag);
                return;
            }

            // Unlike the other name checks, this match is case-sensitive.
            if (nameLength == LENGTH_OF_STRING_LITERAL_KEYWORDS && string.Equals(name, "Keywords", StringComparison.InvariantCulture))
            {
                // Used to be our legacy format for old elements. No longer supported.
                reader.Skip();
                return;
            }

            // Anything else is read as text content and stored as a string.
            _properties.Add(name, context.Decontextualize(reader.ReadString()));
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// The copy gets a clone of the bag and the name, but neither IsChild nor any event
        /// subscribers.
        /// </summary>
        public object Clone()
        {
            return new Element() { _properties = _properties.Clone() as PropertyBag, _xmlName = this._xmlName }; 
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Subscribers must attach through the interface type; their handlers land on the private
        /// events the indexer raises.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { this.PropertyChangedEvent += value; }
            remove { this.PropertyChangedEvent -= value; }
        }

        #endregion

        #region INotifyPropertyChanging Members

        event PropertyChangingEventHandler INotifyPropertyChanging.PropertyChanging
        {
            add { this.PropertyChangingEvent += value; }
            remove { this.PropertyChangingEvent -= value; }
        }

        #endregion
    }
}
