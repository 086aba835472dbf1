/*
 * Holds a task's configuration: named values in an ordinal dictionary, an XML document string, a
 * related item configuration and form fields, with typed setters and getters that convert between
 * stored kinds. Every mutation follows the same order: skip when the value is unchanged, then
 * BeforeChanged, then store, then OnChanged. OnChanged runs the callbacks registered for that
 * property name and then either raises Changed or, while SuspendChangedEventsFiring is in effect,
 * records that a change is pending. ToElement writes the whole configuration as a tree of
 * elements, tagging each value with a kind. The element constructor reads that tree back, using
 * the kinds to rebuild values of the same types without raising events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The configuration of a task: named values, the task's XML configuration document, its
    /// related item configuration and its form fields. Every change raises BeforeChanged and
    /// Changed (the latter held back while firing is suspended), and the callbacks registered
    /// for the changed property.
    /// </summary>
    public class TaskConfigurationImpl : ITaskConfigurationInternal
    {
        /// <summary>
        /// Keys are compared ordinally, so "Name" and "name" are separate values; a key may hold a
        /// null value, which is different from the key being absent.
        /// </summary>
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>(StringComparer.Ordinal);
        /// <summary>
        /// Callbacks by property name, kept in registration order; OnChanged runs them for each
        /// change to that name.
        /// </summary>
        private readonly Dictionary<string, List<Action<TaskConfigurationChangedEventArgs>>> _callbacks =
            new Dictionary<string, List<Action<TaskConfigurationChangedEventArgs>>>(StringComparer.Ordinal);
        private string _xml;
        private IRelatedTaskConfiguration _relatedConfiguration;
        private IFormField[] _formFieldsConfiguration;
        private bool _isReadOnly;
        /// <summary>
        /// Nesting depth of SuspendChangedEventsFiring; Changed is raised directly only while this
        /// is 0.
        /// </summary>
        private int _suspendCount;
        /// <summary>
        /// Set by OnChanged when a change happens while suspended, so that the last
        /// ResumeChangedEventsFiring raises a single Changed.
        /// </summary>
        private bool _changedWhileSuspended;

        public TaskConfigurationImpl()
        {
        }

        /// <summary>
        /// Reads a configuration written by <see cref="ToElement"/>. The portfolio relation of a
        /// related portfolio configuration (an ad hoc relation) is made from its element by
        /// createPortfolioRelation.
        /// </summary>
        public TaskConfigurationImpl(Element element, Func<Meldanix.Public.IElement, IPortfolioRelation> createPortfolioRelation)
        {
            // A null element gives an empty configuration, the same as the parameterless
            // constructor.
            if (element == null)
            {
                return;
            }
            // Each Property child holds a Name and a kind-tagged Value; if a name appears twice,
            // the later entry overwrites the earlier one.
            if (element[PropertiesName] is ElementList properties)
            {
                foreach (Element property in properties)
                {
                    // Fields are filled directly here, so reading raises no BeforeChanged, Changed
                    // or callbacks.
                    _properties[Convert.ToString(property[NameName], CultureInfo.InvariantCulture)] = ReadValue((Element)property[ValueName]);
                }
            }
            // A missing or non-string Xml entry leaves the document null.
            _xml = element[XmlName] as string;
            if (element[RelatedConfigurationName] is Element related)
            {
                _relatedConfiguration = ReadRelatedConfiguration(related, createPortfolioRelation);
            }
            if (element[FormFieldsName] is ElementList formFields)
            {
                // The form field list becomes a new array of concrete FormField objects, in the
                // stored order.
                _formFieldsConfiguration = formFields.Cast<Element>().Select(ReadFormField).ToArray();
            }
        }

        public event EventHandler BeforeChanged;

        public event EventHandler<TaskConfigurationChangedEventArgs> Changed;

        /// <summary>Gets the values by name; changes made here raise no events.</summary>
        public IDictionary<string, object> Properties => _properties;

        public object this[string name]
        {
            get
            {
                object value;
                // A missing key and a key holding null both return null here; use ContainsKey to
                // tell them apart.
                return _properties.TryGetValue(name, out value) ? value : null;
            }
            // Goes through SetValue, so the read-only check and the change events apply.
            set { SetValue(name, value); }
        }

        public string Xml
        {
            get => _xml;
            set
            {
                string old = _xml;
                // String equality compares contents, so assigning the same text again raises no
                // events.
                if (old == value)
                {
                    return;
                }
                OnBeforeChanged();
                _xml = value;
                OnChanged(new TaskConfigurationChangedEventArgs(nameof(Xml), old, value));
            }
        }

        /// <summary>Gets or sets <see cref="Xml"/> as GZip-compressed UTF-8; null stands for no document.</summary>
        public byte[] CompressedXml
        {
            get
            {
                if (_xml == null)
                {
                    return null;
                }
                // The GZipStream is disposed before ToArray so that its final block and footer are
                // written into the MemoryStream; ToArray still works on the closed MemoryStream.
                using (var output = new MemoryStream())
                {
                    using (var zip = new GZipStream(output, CompressionMode.Compress))
                    {
                        // UTF-8 without a byte order mark; an empty document compresses to a short
                        // non-null array, unlike null.
                        byte[] bytes = Encoding.UTF8.GetBytes(_xml);
                        zip.Write(bytes, 0, bytes.Length);
                    }
                    return output.ToArray();
                }
            }
            set
            {
                if (value == null)
                {
                    Xml = null;
                    return;
                }
                // Decompresses and reads the text as UTF-8, then assigns it through Xml, so the
                // usual change events fire when the text differs.
                using (var input = new GZipStream(new MemoryStream(value), CompressionMode.Decompress))
                using (var reader = new StreamReader(input, Encoding.UTF8))
                {
                    Xml = reader.ReadToEnd();
                }
            }
        }

        public IRelatedTaskConfiguration RelatedConfiguration
        {
            get => _relatedConfiguration;
            set
            {
                IRelatedTaskConfiguration old = _relatedConfiguration;
                // Compared by reference: assigning an equal but separate instance still counts as
                // a change and raises events.
                if (ReferenceEquals(old, value))
                {
                    return;
                }
                OnBeforeChanged();
                _relatedConfiguration = value;
                OnChanged(new TaskConfigurationChangedEventArgs(nameof(RelatedConfiguration), old, value));
            }
        }

        public IFormField[] FormFieldsConfiguration
        {
            get => _formFieldsConfiguration;
            set
            {
                IFormField[] old = _formFieldsConfiguration;
                // Compared by reference, so a new array with the same fields is still a change.
                if (ReferenceEquals(old, value))
                {
                    return;
                }
                OnBeforeChanged();
                _formFieldsConfiguration = value;
                OnChanged(new TaskConfigurationChangedEventArgs(nameof(FormFieldsConfiguration), old, value));
            }
        }

        /// <summary>Gets or sets the property bag type, held under WFPropBagType.</summary>
        public PropertyBagType WFPropertyBagType
        {
            get => WorkflowCommonUtils.GetWFPropertyBagType(this);
            // Stored as a long under that key, so it reads back and serializes as Int64.
            set => Set(WorkflowCommonUtils.WFPropBagTypeKey, (long)value);
        }

        /// <summary>Gets or sets a value indicating whether changes are refused.</summary>
        public bool IsReadOnly
        {
            get => _isReadOnly;
            // Checked by VerifyIsReadWrite, which SetValue, Remove and Clear call before changing
            // anything.
            set => _isReadOnly = value;
        }

        /// <summary>
        /// Each overload picks the stored object's type at compile time; for example Set(key, 5L)
        /// stores a boxed long, which ToElement tags as Int64.
        /// </summary>
        public void Set(string key, bool value) => SetValue(key, value);
        public void Set(string key, long value) => SetValue(key, value);
        public void Set(string key, string value) => SetValue(key, value);
        public void Set(string key, DateTime value) => SetValue(key, value);
        public void Set(string key, IItemID value) => SetValue(key, value);
        public void Set(string key, bool[] value) => SetValue(key, value);
        public void Set(string key, long[] value) => SetValue(key, value);
        public void Set(string key, string[] value) => SetValue(key, value);
        public void Set(string key, IItemID[] value) => SetValue(key, value);
        public void Set(string key, DateTime[] value) => SetValue(key, value);
        public void Set(string key, IItemIDOrNameWrapper[] value) => SetValue(key, value);
        public void Set(string key, IFormField[] value) => SetValue(key, value);

        /// <summary>
        /// A bool is returned as is; a string is parsed by Boolean.TryParse ("true"/"False", case
        /// ignored); another IConvertible is converted to long and is true when non-zero, e.g. 2L
        /// gives true and 0 gives false.
        /// </summary>
        public bool TryGetValue(string key, out bool value)
        {
            object raw;
            if (TryGetRaw(key, out raw))
            {
                if (raw is bool b)
                {
                    value = b;
                    return true;
                }
                // A string that fails to parse falls through to false, since the next branch
                // excludes strings.
                if (raw is string s && Boolean.TryParse(s, out b))
                {
                    value = b;
                    return true;
                }
                if (raw is IConvertible && !(raw is string))
                {
                    value = Convert.ToInt64(raw, CultureInfo.InvariantCulture) != 0;
                    return true;
                }
            }
            value = default;
            return false;
        }

        /// <summary>
        /// A long is returned directly; a string is parsed with invariant culture, so "12" gives 12
        /// and "1.5" gives false; other IConvertible values except DateTime go through
        /// Convert.ToInt64, so true gives 1.
        /// </summary>
        public bool TryGetValue(string key, out long value)
        {
            object raw;
            if (TryGetRaw(key, out raw))
            {
                if (raw is long l)
                {
                    value = l;
                    return true;
                }
                if (raw is string s)
                {
                    return Int64.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
                }
                if (raw is IConvertible && !(raw is DateTime))
                {
                    value = Convert.ToInt64(raw, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            value = default;
            return false;
        }

        /// <summary>
        /// A stored null succeeds with null; other IConvertible values are formatted with invariant
        /// culture, so 42L gives "42"; arrays and other non-convertible objects fail.
        /// </summary>
        public bool TryGetValue(string key, out string value)
        {
            object raw;
            if (TryGetRaw(key, out raw) && (raw == null || raw is string || raw is IConvertible))
            {
                value = raw == null ? null : Convert.ToString(raw, CultureInfo.InvariantCulture);
                return true;
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Only a stored DateTime or a string that parses with invariant culture succeeds; numbers
        /// fail.
        /// </summary>
        public bool TryGetValue(string key, out DateTime value)
        {
            object raw;
            if (TryGetRaw(key, out raw))
            {
                if (raw is DateTime d)
                {
                    value = d;
                    return true;
                }
                if (raw is string s)
                {
                    return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
                }
            }
            value = default;
            return false;
        }

        /// <summary>
        /// These class-typed overloads succeed only when the stored object is already of the
        /// requested type, or is null, in which case the result is null.
        /// </summary>
        public bool TryGetValue(string key, out IItemID value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out long[] value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out bool[] value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out string[] value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out IItemID[] value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out DateTime[] value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out IItemIDOrNameWrapper[] value) => TryGetAs(key, out value);
        public bool TryGetValue(string key, out IFormField[] value) => TryGetAs(key, out value);

        /// <summary>
        /// Reads the value as T through the typed overload for bool, long, string and DateTime
        /// (with their conversions); any other T is returned when the stored value is a T.
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            object typed;
            bool found;
            // bool, long, string and DateTime go through their converting overloads; the result is
            // boxed into typed and cast to T below.
            if (typeof(T) == typeof(bool))
            {
                found = TryGetValue(key, out bool b);
                typed = b;
            }
            else if (typeof(T) == typeof(long))
            {
                found = TryGetValue(key, out long l);
                typed = l;
            }
            else if (typeof(T) == typeof(string))
            {
                found = TryGetValue(key, out string s);
                typed = s;
            }
            else if (typeof(T) == typeof(DateTime))
            {
                found = TryGetValue(key, out DateTime d);
                typed = d;
            }
            else
            {
                // For any other T no conversion happens: the stored object must be a T or null.
                found = TryGetRaw(key, out typed) && (typed == null || typed is T);
            }
            // A null result is mapped to default(T) rather than cast, because casting null to a
            // value type T would throw.
            value = found && typed != null ? (T)typed : default(T);
            return found;
        }

        public bool Remove(string key)
        {
            object old;
            // A null or missing key returns false before the read-only check, so removing an
            // absent key never throws.
            if (key == null || !_properties.TryGetValue(key, out old))
            {
                return false;
            }
            VerifyIsReadWrite();
            OnBeforeChanged();
            _properties.Remove(key);
            // Reported as a change from the old value to null, through the callbacks for that key
            // and Changed.
            OnChanged(new TaskConfigurationChangedEventArgs(key, old, null));
            return true;
        }

        public bool ContainsKey(string key)
        {
            return key != null && _properties.ContainsKey(key);
        }

        public XmlDocument GetXmlDocument()
        {
            return GetXmlDocument(null);
        }

        public XmlDocument GetXmlDocument(string defaultXml)
        {
            // An empty stored document counts as none, so defaultXml is used; for example an empty
            // _xml with defaultXml "<a/>" loads "<a/>".
            string xml = String.IsNullOrEmpty(_xml) ? defaultXml : _xml;
            if (String.IsNullOrEmpty(xml))
            {
                // Returns null, not an empty document, when neither string has content.
                return null;
            }
            // With XmlResolver set to null the document does not resolve external resources on its
            // own; the text is loaded by SecureXmlDocument.SecureLoadXml.
            var document = new XmlDocument { XmlResolver = null };
            SecureXmlDocument.SecureLoadXml(document, xml);
            return document;
        }

        public void Clear()
        {
            // Clears unconditionally: BeforeChanged and Changed are raised even when the
            // configuration was already empty.
            VerifyIsReadWrite();
            OnBeforeChanged();
            _properties.Clear();
            _xml = null;
            _relatedConfiguration = null;
            _formFieldsConfiguration = null;
            // The null property name means no per-property callbacks run for a Clear; only Changed
            // handlers see it.
            OnChanged(new TaskConfigurationChangedEventArgs(null, null, null));
        }

        /// <summary>
        /// Copies onto the existing values: keys absent from other are kept, not removed.
        /// excludePropertyNames is matched ordinally against both value keys and the names Xml,
        /// RelatedConfiguration and FormFieldsConfiguration.
        /// </summary>
        public void SetFrom(ITaskConfiguration other, IEnumerable<string> excludePropertyNames)
        {
            var exclude = new HashSet<string>(excludePropertyNames ?? Enumerable.Empty<string>(), StringComparer.Ordinal);
            // BeforeChanged and per-property callbacks still fire for each copied value; only
            // Changed is held back and raised once at the end.
            SuspendChangedEventsFiring();
            try
            {
                foreach (KeyValuePair<string, object> entry in other)
                {
                    if (!exclude.Contains(entry.Key))
                    {
                        SetValue(entry.Key, entry.Value);
                    }
                }
                if (!exclude.Contains(nameof(Xml)))
                {
                    Xml = other.Xml;
                }
                if (!exclude.Contains(nameof(RelatedConfiguration)))
                {
                    // The related configuration is cloned, while the form fields array below is
                    // shared by reference with other.
                    RelatedConfiguration = other.RelatedConfiguration?.Clone();
                }
                if (!exclude.Contains(nameof(FormFieldsConfiguration)))
                {
                    FormFieldsConfiguration = other.FormFieldsConfiguration;
                }
            }
            finally
            {
                // In finally so the suspension ends even if a copy throws, for example on a
                // read-only configuration.
                ResumeChangedEventsFiring();
            }
        }

        public void SuspendChangedEventsFiring()
        {
            // Calls nest: each must be matched by one ResumeChangedEventsFiring before Changed
            // fires again.
            _suspendCount++;
        }

        /// <summary>
        /// Ends one suspension; when the last one ends and something changed meanwhile, Changed
        /// is raised once with no property name.
        /// </summary>
        public void ResumeChangedEventsFiring()
        {
            // An unmatched resume is ignored, so the count never drops below 0.
            if (_suspendCount == 0)
            {
                return;
            }
            _suspendCount--;
            if (_suspendCount == 0 && _changedWhileSuspended)
            {
                _changedWhileSuspended = false;
                // The summary event has a null property name and null values, so handlers cannot
                // tell which values changed.
                Changed?.Invoke(this, new TaskConfigurationChangedEventArgs(null, null, null));
            }
        }

        public void RegisterPropertyChangedCallback(string propertyName, EventHandler<TaskConfigurationChangedEventArgs> handler, bool useCurrentSynchronizationContext = false)
        {
            if (handler == null)
            {
                throw new ArgumentNullException(nameof(handler));
            }
            // The context is captured at registration; when none is current, the handler runs
            // synchronously even if asked for the context.
            SynchronizationContext context = useCurrentSynchronizationContext ? SynchronizationContext.Current : null;
            // A posted handler runs later on that context, after the change has already been made.
            Action<TaskConfigurationChangedEventArgs> callback = context == null
                ? (Action<TaskConfigurationChangedEventArgs>)(e => handler(this, e))
                : e => context.Post(o => handler(this, e), null);

            List<Action<TaskConfigurationChangedEventArgs>> list;
            // A null propertyName makes the dictionary lookup throw ArgumentNullException.
            if (!_callbacks.TryGetValue(propertyName, out list))
            {
                list = new List<Action<TaskConfigurationChangedEventArgs>>();
                _callbacks.Add(propertyName, list);
            }
            // The same handler may be added more than once and then runs once per registration.
            list.Add(callback);
        }

        /// <summary>
        /// Orders by the number of values, then by the names and values, then by the XML; 0 when
        /// both hold the same configuration.
        /// </summary>
        public int CompareTo(ITaskConfiguration other)
        {
            if (other == null)
            {
                return 1;
            }
            // Values are compared in ordinal key order, so insertion order does not matter.
            var mine = _properties.OrderBy(o => o.Key, StringComparer.Ordinal).ToList();
            var theirs = other.OrderBy(o => o.Key, StringComparer.Ordinal).ToList();
            // The count decides first: two values against three gives a negative result before any
            // names are looked at.
            int result = mine.Count.CompareTo(theirs.Count);
            for (int i = 0; result == 0 && i < mine.Count; i++)
            {
                result = String.CompareOrdinal(mine[i].Key, theirs[i].Key);
                if (result == 0)
                {
                    // Values are compared as invariant text, so 5L and "5" are treated as equal;
                    // the related configuration and form fields are not compared.
                    result = String.CompareOrdinal(ValueText(mine[i].Value), ValueText(theirs[i].Value));
                }
            }
            return result != 0 ? result : String.CompareOrdinal(_xml ?? String.Empty, other.Xml ?? String.Empty);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            // Enumerates a snapshot copy, so the configuration can be changed during the loop
            // without breaking it.
            return _properties.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The configuration as an element: its values (each with its kind, so that it reads back
        /// as the same type), XML document, related item configuration and form fields.
        /// </summary>
        public Element ToElement()
        {
            // Every value is written, including nulls, which ToElement tags with the Null kind.
            var element = new Element("Configuration");
            var properties = new ElementList(PropertyName);
            foreach (KeyValuePair<string, object> entry in _properties)
            {
                var property = new Element(PropertyName);
                property[NameName] = entry.Key;
                property[ValueName] = WriteValue(entry.Value);
                properties.Add(property);
            }
            element[PropertiesName] = properties;
            if (_xml != null)
            {
                element[XmlName] = _xml;
            }
            if (_relatedConfiguration != null)
            {
                element[RelatedConfigurationName] = WriteRelatedConfiguration(_relatedConfiguration);
            }
            if (_formFieldsConfiguration != null)
            {
                var formFields = new ElementList(FormFieldName);
                foreach (IFormField field in _formFieldsConfiguration)
                {
                    formFields.Add(WriteFormField(field));
                }
                element[FormFieldsName] = formFields;
            }
            return element;
        }

        /// <summary>
        /// These element names form the stored format read by the element constructor; changing one
        /// stops earlier output from reading back.
        /// </summary>
        private const string PropertiesName = "Properties";
        private const string PropertyName = "Property";
        private const string NameName = "Name";
        private const string ValueName = "Value";
        private const string KindName = "Kind";
        private const string ItemsName = "Items";
        private const string XmlName = "Xml";
        private const string RelatedConfigurationName = "RelatedConfiguration";
        private const string FormFieldsName = "FormFields";
        private const string FormFieldName = "FormField";

        /// <summary>
        /// Maps an item type to the kind tag: item IDs, ID-or-name wrappers and form fields get
        /// fixed names; anything else uses the CLR type name, such as Int64 or String.
        /// </summary>
        private static string KindOf(Type type)
        {
            if (typeof(ItemID).IsAssignableFrom(type))
            {
                return "ItemID";
            }
            if (typeof(IItemIDOrNameWrapper).IsAssignableFrom(type))
            {
                return "ItemIDOrName";
            }
            if (typeof(IFormField).IsAssignableFrom(type))
            {
                return FormFieldName;
            }
            return type.Name;
        }

        private static Element WriteValue(object value)
        {
            var element = new Element(ValueName);
            if (value == null)
            {
                element[KindName] = "Null";
            }
            else if (value is Array array)
            {
                // An array's kind is its element kind plus "[]", e.g. long[] gives "Int64[]"; each
                // item is written as its own kind-tagged Value.
                element[KindName] = KindOf(array.GetType().GetElementType()) + "[]";
                var items = new ElementList(ValueName);
                foreach (object item in array)
                {
                    items.Add(WriteValue(item));
                }
                element[ItemsName] = items;
            }
            else if (value is ItemID itemID)
            {
                element[KindName] = "ItemID";
                element[ValueName] = itemID.ToElement();
            }
            else if (value is IItemIDOrNameWrapper wrapper)
            {
                element[KindName] = "ItemIDOrName";
                // The field type is kept as a number and cast back to FieldType when read.
                element["FieldType"] = (long)wrapper.FieldType;
                if (wrapper.WrappedItemID != null)
                {
                    element[ValueName] = wrapper.WrappedItemID.ToElement();
                }
                // The name is written only for the concrete ItemIDOrNameWrapper, whose Name is
                // readable.
                if (wrapper is ItemIDOrNameWrapper named && named.Name != null)
                {
                    element[NameName] = named.Name;
                }
            }
            else if (value is IFormField field)
            {
                element[KindName] = FormFieldName;
                element[ValueName] = WriteFormField(field);
            }
            else
            {
                // Any other value is stored as it is under its CLR type name; ReadValue converts
                // back only Boolean, Int64, DateTime and String, and returns other kinds
                // unconverted.
                element[KindName] = value.GetType().Name;
                element[ValueName] = value;
            }
            return element;
        }

        private static object ReadValue(Element element)
        {
            // A null element reads as null; an element without a Kind gives an empty kind and
            // falls to the default case.
            string kind = element == null ? "Null" : Convert.ToString(element[KindName], CultureInfo.InvariantCulture);
            if (kind.EndsWith("[]", StringComparison.Ordinal))
            {
                // Strips the "[]" suffix, so "Int64[]" creates a long[] with one slot per stored
                // item.
                Type itemType = ArrayItemType(kind.Substring(0, kind.Length - 2));
                var items = element[ItemsName] as ElementList;
                // A missing Items list gives an empty array rather than null.
                Array array = Array.CreateInstance(itemType, items == null ? 0 : items.Count);
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(ReadValue((Element)items[i]), i);
                }
                return array;
            }
            switch (kind)
            {
                case "Null":
                    return null;
                case "ItemID":
                    return new ItemID((Element)element[ValueName]);
                case "ItemIDOrName":
                    var fieldType = (FieldType)Convert.ToInt64(element["FieldType"], CultureInfo.InvariantCulture);
                    // When an item ID element is present the wrapper is built from the ID alone;
                    // otherwise from the field type and the stored name.
                    return element[ValueName] is Element id
                        ? new ItemIDOrNameWrapper(new ItemID(id))
                        : new ItemIDOrNameWrapper(fieldType, element[NameName] as string);
                case FormFieldName:
                    return ReadFormField((Element)element[ValueName]);
                case nameof(Boolean):
                    return Convert.ToBoolean(element[ValueName], CultureInfo.InvariantCulture);
                case nameof(Int64):
                    return Convert.ToInt64(element[ValueName], CultureInfo.InvariantCulture);
                case nameof(DateTime):
                    return Convert.ToDateTime(element[ValueName], CultureInfo.InvariantCulture);
                case nameof(String):
                    return Convert.ToString(element[ValueName], CultureInfo.InvariantCulture);
                default:
                    return element[ValueName];
            }
        }

        private static Type ArrayItemType(string kind)
        {
            switch (kind)
            {
                case nameof(Boolean): return typeof(bool);
                case nameof(Int64): return typeof(long);
                case nameof(DateTime): return typeof(DateTime);
                case nameof(String): return typeof(string);
                case "ItemID": return typeof(ItemID);
                case "ItemIDOrName": return typeof(ItemIDOrNameWrapper);
                // Form field arrays are rebuilt as the concrete FormField type, which
                // ReadFormField returns.
                case FormFieldName: return typeof(FormField);
                default: return typeof(object);
            }
        }

        private static Element WriteFormField(IFormField field)
        {
            var element = new Element(FormFieldName);
            element["FieldType"] = (long)field.FieldType;
            element["DisplayName"] = field.DisplayName;
            element["PropertyName"] = field.PropertyName;
            element["MultipleRows"] = field.MultipleRows;
            element["NumRows"] = field.NumRows;
            element["IsReadOnly"] = field.IsReadOnly;
            element["IsRequired"] = field.IsRequired;
            // The key type is written only for a concrete FormField that has a key type ID;
            // ReadFormField uses the presence of KeyTypeID to choose its constructor.
            if (field is FormField known && known.KeyTypeItemID != null)
            {
                element["KeyTypeName"] = known.KeyTypeName;
                element["KeyTypeID"] = known.KeyTypeItemID.ToElement();
            }
            return element;
        }

        private static FormField ReadFormField(Element element)
        {
            FormField field = element["KeyTypeID"] is Element keyTypeID
                ? new FormField(element["KeyTypeName"] as string, new ItemID(keyTypeID))
                : new FormField(element["PropertyName"] as string);
            field.FieldType = (FieldType)Convert.ToInt64(element["FieldType"], CultureInfo.InvariantCulture);
            field.DisplayName = element["DisplayName"] as string;
            // Assigned again after construction so both constructor paths end with the stored
            // property name.
            field.PropertyName = element["PropertyName"] as string;
            field.MultipleRows = Convert.ToBoolean(element["MultipleRows"], CultureInfo.InvariantCulture);
            field.NumRows = Convert.ToInt64(element["NumRows"], CultureInfo.InvariantCulture);
            field.IsReadOnly = Convert.ToBoolean(element["IsReadOnly"], CultureInfo.InvariantCulture);
            field.IsRequired = Convert.ToBoolean(element["IsRequired"], CultureInfo.InvariantCulture);
            return field;
        }

        private static Element WriteRelatedConfiguration(IRelatedTaskConfiguration related)
        {
            var element = new Element(RelatedConfigurationName);
            // The configuration type is stored as a number under Kind; ReadRelatedConfiguration
            // switches on it to pick the class to build.
            element[KindName] = (long)related.RelatedTaskConfigurationType;
            if (related is IPortfolioTaskConfiguration portfolio)
            {
                element["RelatedType"] = (long)portfolio.RelatedType;
                element["PortfolioTypeID"] = portfolio.PortfolioTypeID?.ToElement();
                element["PortfolioRelationID"] = portfolio.PortfolioRelationID?.ToElement();
                // Absent IDs are written as null, which ReadItemID turns back into null because
                // they are not elements.
                element["AdHocPortfolioRelation"] = portfolio.AdHocPortfolioRelation?.ToElement();
                element["LockRelated"] = portfolio.LockRelated;
            }
            else if (related is IRelatedDocumentTaskConfiguration document)
            {
                element["RelatedType"] = (long)document.RelatedType;
                element["DocumentTypeID"] = document.DocumentTypeID?.ToElement();
                element["FolderTypeID"] = document.FolderTypeID?.ToElement();
                element["RequireAllCommonKeywords"] = document.RequireAllCommonKeywords;
                element["LockRelated"] = document.LockRelated;
                var keywordTypes = new ElementList("CommonKeywordType");
                // A null keyword type list is written as an empty list.
                foreach (ICommonKeywordType keywordType in document.CommonKeywordTypes ?? Enumerable.Empty<ICommonKeywordType>())
                {
                    var item = new Element("CommonKeywordType");
                    item["KeywordTypeID"] = keywordType.KeywordTypeID?.ToElement();
                    item["SearchMultipleValuesIndependently"] = keywordType.SearchMultipleValuesIndependently;
                    keywordTypes.Add(item);
                }
                element["CommonKeywordTypes"] = keywordTypes;
            }
            return element;
        }

        private static IRelatedTaskConfiguration ReadRelatedConfiguration(Element element, Func<Meldanix.Public.IElement, IPortfolioRelation> createPortfolioRelation)
        {
            // A type other than Portfolios or Documents reads back as null.
            switch ((RelatedTaskConfigurationType)Convert.ToInt64(element[KindName], CultureInfo.InvariantCulture))
            {
                case RelatedTaskConfigurationType.Portfolios:
                    return new PortfolioTaskConfigurationImpl
                    {
                        RelatedType = (RelatedPortfolioConfigurationType)Convert.ToInt64(element["RelatedType"], CultureInfo.InvariantCulture),
                        PortfolioTypeID = ReadItemID(element["PortfolioTypeID"]),
                        PortfolioRelationID = ReadItemID(element["PortfolioRelationID"]),
                        AdHocPortfolioRelation = element["AdHocPortfolioRelation"] is Element relation && createPortfolioRelation != null
                            ? createPortfolioRelation(relation)
                            : null,
                        LockRelated = Convert.ToBoolean(element["LockRelated"], CultureInfo.InvariantCulture),
                    };
                // A missing CommonKeywordTypes list reads back as an empty list, not null.
                case RelatedTaskConfigurationType.Documents:
                    return new RelatedDocumentTaskConfigurationImpl
                    {
                        RelatedType = (RelatedDocumentConfigurationType)Convert.ToInt64(element["RelatedType"], CultureInfo.InvariantCulture),
                        DocumentTypeID = ReadItemID(element["DocumentTypeID"]),
                        FolderTypeID = ReadItemID(element["FolderTypeID"]),
                        RequireAllCommonKeywords = Convert.ToBoolean(element["RequireAllCommonKeywords"], CultureInfo.InvariantCulture),
                        LockRelated = Convert.ToBoolean(element["LockRelated"], CultureInfo.InvariantCulture),
                        CommonKeywordTypes = (element["CommonKeywordTypes"] as ElementList)?.Cast<Element>()
                            .Select(o => (ICommonKeywordType)new CommonKeywordTypeImpl(ReadItemID(o["KeywordTypeID"]), Convert.ToBoolean(o["SearchMultipleValuesIndependently"], CultureInfo.InvariantCulture)))
                            .ToList() ?? new List<ICommonKeywordType>(),
                    };
                default:
                    return null;
            }
        }

        private static ItemID ReadItemID(object value)
        {
            // Anything that is not an Element, including null, gives null.
            return value is Element element ? new ItemID(element) : null;
        }

        private void SetValue(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            object old;
            // Equals compares boxed values, so storing 5L over 5L is a no-op, while arrays compare
            // by reference and a new equal array still counts as a change.
            bool had = _properties.TryGetValue(key, out old);
            // The equality check comes before the read-only check, so re-storing an unchanged
            // value never throws. Storing null on a missing key still counts as a change, from
            // null to null.
            if (had && Equals(old, value))
            {
                return;
            }
            VerifyIsReadWrite();
            OnBeforeChanged();
            _properties[key] = value;
            OnChanged(new TaskConfigurationChangedEventArgs(key, old, value));
        }

        private bool TryGetRaw(string key, out object value)
        {
            value = null;
            // A null key returns false instead of throwing.
            return key != null && _properties.TryGetValue(key, out value);
        }

        private bool TryGetAs<T>(string key, out T value) where T : class
        {
            object raw;
            if (TryGetRaw(key, out raw) && (raw == null || raw is T))
            {
                // A stored null succeeds with a null result.
                value = (T)raw;
                return true;
            }
            value = null;
            return false;
        }

        private void VerifyIsReadWrite()
        {
            if (_isReadOnly)
            {
                throw new InvalidOperationException("The task configuration is read-only.");
            }
        }

        private void OnBeforeChanged()
        {
            BeforeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnChanged(TaskConfigurationChangedEventArgs e)
        {
            List<Action<TaskConfigurationChangedEventArgs>> list;
            // Per-property callbacks run before Changed, and they run even while Changed is
            // suspended; a null property name skips them.
            if (e.PropertyName != null && _callbacks.TryGetValue(e.PropertyName, out list))
            {
                // Iterates over a copy so a callback can register further callbacks without
                // breaking the loop.
                foreach (var callback in list.ToArray())
                {
                    callback(e);
                }
            }

            // While suspended only the flag is recorded; the event arguments of this change are
            // dropped.
            if (_suspendCount > 0)
            {
                _changedWhileSuspended = true;
                return;
            }
            Changed?.Invoke(this, e);
        }

        private static string ValueText(object value)
        {
            if (value is IEnumerable sequence && !(value is string))
            {
                return String.Join("\u001f", sequence.Cast<object>().Select(ValueText));
            }
            // A null value gives an empty string, so null and "" compare as equal.
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? String.Empty;
        }
    }
}
