/*
 * Stores configuration as string-keyed values plus an optional raw XML document, and converts both
 * to and from a propertyBag XML element. Writes through the indexer, Remove and Clear check the
 * read-only flag first. The indexer also removes a key when it is given null, and it asks
 * ConfigurationPropertyBagService whether the value's type is allowed. WriteXml emits one item
 * element per value, tagged with a numeric type code from the same service, then the raw XML in an
 * xmlconfig CDATA section. ReadXml and its helpers walk that layout back into the dictionary, and
 * AsReadOnly returns a second bag that shares this bag's dictionary and XML document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Core.Services;

namespace Meldanix.ReportingDashboards.Shared.Core.ConfigurationPropertyBag
{
   public class ConfigurationPropertyBag : IConfigurationPropertyBag, IDictionary, ICollection, IEnumerable, IEnumerable<KeyValuePair<string, object>>, IXmlSerializable
   {
      /// <summary>
      /// Element and attribute names shared by WriteXml and ReadXml; renaming one stops XML written
      /// with the old name from being read back.
      /// </summary>
      public static class XmlNames
      {
         public const string PropertyBagElement = "propertyBag";
         public const string ItemElement = "item";
         public const string ListElement = "list";
         public const string TypeCodeAttr = "valueType";
         public const string NameAttr = "name";
         public const string ValueAttr = "value";
         public const string XmlConfigElement = "xmlconfig";
      }

      /// <summary>
      /// Set only in the protected constructor, after the XML is loaded, so that loading never
      /// trips the read-only guard in InitializeXml.
      /// </summary>
      public bool IsReadOnly { get; private set; }

      /// <summary>
      /// Null until InitializeXml first runs, which the internal parameterless constructor never
      /// does; afterwards the same instance is reused and only its content is replaced.
      /// </summary>
      protected XmlDocument _xmlDoc;

      /// <summary>
      /// The constructor can replace this with a caller's dictionary, so a bag and the read-only
      /// copy made by AsReadOnly hold the same instance.
      /// </summary>
      protected readonly Dictionary<string, object> _values = new Dictionary<string, object>();

      internal ConfigurationPropertyBag()
      {
      }

      /// <summary>
      /// Takes the given dictionary without copying it; InitializeXml runs while IsReadOnly is
      /// still false, so a read-only bag can still be created with XML.
      /// </summary>
      protected internal ConfigurationPropertyBag(Dictionary<string, object> values, string xml, bool isReadOnly )
      {
         _values = values;
         // Hydrate XML
         InitializeXml(xml);
         // Set read-only or not
         IsReadOnly = isReadOnly;
      }

      #region IConfigurationPropertyBag Members

      /// <inheritdoc />
      public object this[string key]
      {
         get
         {
            object val;
            // A missing key yields null rather than throwing; null is never stored, because the
            // setter removes the key instead.
            _values.TryGetValue(key, out val);
            return (val);
         }
         set
         {
            GuardIsReadOnly();

            // The comparison is by reference, so it returns early for the same instance or for
            // null assigned to a missing key, while an equal but separately boxed number falls
            // through and is stored again.
            if (this[key] == value)
            {
               // No value to change, or it's an update operation
               return;
            }

            if (value == null)
            {
               // Remove the value if set to null
               Remove(key);
               return;
            }

            // Guard allowed types
            var cpbs = new ConfigurationPropertyBagService();
            // Validation happens before storing, so a disallowed type leaves any existing value
            // under the key untouched.
            cpbs.GuardVerifyTypeAllowed(value.GetType());

            _values[key] = value;
         }
      }

      /// <inheritdoc />
      public int Count
      {
         get { return (_values.Count); }
      }

      /// <inheritdoc />
      public string Xml
      {
         get
         {
            // Null only for a bag built with the internal constructor whose Xml was never set; a
            // loaded but empty document returns an empty string instead.
            if (_xmlDoc == null)
            {
               return (null);
            }

            return (_xmlDoc.OuterXml);
         }
         set { InitializeXml(value); }
      }

      /// <inheritdoc />
      public XmlDocument GetXmlDocument(string defaultXml = null)
      {
         // The default applies only when no document object exists yet; an existing but empty
         // document is returned as it is, and defaultXml is ignored.
         if (_xmlDoc == null)
         {
            Xml = defaultXml;
         }

         return (_xmlDoc);
      }

      /// <inheritdoc />
      public bool Remove(string key)
      {
         GuardIsReadOnly();

         // A missing key returns false and leaves the dictionary as it is.
         if (!_values.ContainsKey(key))
         {
            return (false);
         }

         _values.Remove(key);
         return (true);
      }

      /// <inheritdoc />
      public void Clear()
      {
         GuardIsReadOnly();

         _values.Clear();
         // Empties the raw XML too, keeping the same XmlDocument instance, which a read-only copy
         // from AsReadOnly may share.
         InitializeXml(null);
      }

      /// <inheritdoc />
      public bool ContainsKey(string key)
      {
         return (_values.ContainsKey(key));
      }

      /// <inheritdoc />
      public void CopyTo(Array array, int index)
      {
         // Each entry is stored as a boxed KeyValuePair<string, object> from index upward, so the
         // array needs room for Count elements past index.
         foreach (KeyValuePair<string, object> kvp in this)
         {
            array.SetValue(kvp, index++);
         }
      }

      /// <inheritdoc />
      public void CopyTo(IConfigurationPropertyBag other)
      {
         // For a concrete bag, values are added straight to its dictionary, which skips its
         // read-only and type checks; Add throws ArgumentException if the target already holds any
         // of the keys.
         ConfigurationPropertyBag cpb = other as ConfigurationPropertyBag;
         if (cpb != null)
         {
            // Fast copy
            foreach (var item in this)
            {
               cpb._values.Add(item.Key, item.Value);
            }
         }
         else
         {
            // Other implementations go through their own indexer, so their rules for overwriting,
            // null and allowed types apply.
            foreach (var item in this)
            {
               other[item.Key] = item.Value;
            }
         }

         // The XML string is copied last; a null or empty string clears the target's document.
         other.Xml = this.Xml;
      }

      /// <inheritdoc />
      public IConfigurationPropertyBag AsReadOnly()
      {
         // Passing null XML creates an empty document, which the next line replaces with this
         // bag's document; values and XML stay shared, so later changes to this bag show through
         // the read-only copy.
         var readOnlyBag = new ConfigurationPropertyBag(_values, null, isReadOnly: true);
         readOnlyBag._xmlDoc = _xmlDoc;

         return (readOnlyBag);
      }

      protected void GuardIsReadOnly()
      {
         if (IsReadOnly)
         {
            throw new InvalidOperationException("Configuration is readonly!");
         }
      }

      /// <summary>
      /// Reuses the existing document object, so anyone holding it from GetXmlDocument or
      /// AsReadOnly sees the new content.
      /// </summary>
      private void InitializeXml(string value)
      {
         if (_xmlDoc == null)
         {
            _xmlDoc = new XmlDocument();
         }
         else
         {
            // Only reloading an existing document is guarded; creating the first one is allowed
            // whatever the read-only flag says.
            GuardIsReadOnly();
         }

         // Clear any existing elements
         if (!string.IsNullOrEmpty(_xmlDoc.OuterXml))
         {
            // The document element's parent is the document itself, so this removes every node,
            // including any declaration, before the new content is loaded.
            _xmlDoc.DocumentElement.ParentNode.RemoveAll();
         }

         // Null or empty input leaves the document empty.
         if (!string.IsNullOrEmpty(value))
         {
            SecureXmlDocument.SecureLoadXml(_xmlDoc, value);
         }
      }

      #endregion

      #region IEnumerable<KeyValuePair<string,object>> Members

      /// <inheritdoc />
      public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
      {
         return (_values.GetEnumerator());
      }

      #endregion

      #region IEnumerable Members

      /// <inheritdoc />
      IEnumerator IEnumerable.GetEnumerator()
      {
         return (GetEnumerator());
      }

      #endregion

      #region IDictionary members

      /// <inheritdoc />
      bool IDictionary.IsFixedSize
      {
         get { return ((_values as IDictionary).IsFixedSize); }
      }

      /// <inheritdoc />
      ICollection IDictionary.Keys
      {
         get { return (_values.Keys); }
      }

      /// <inheritdoc />
      ICollection IDictionary.Values
      {
         get { return (_values.Values); }
      }

      #endregion

      #region ICollection Members

      /// <inheritdoc />
      bool ICollection.IsSynchronized
      {
         get { return ((_values as ICollection).IsSynchronized); }
      }

      /// <inheritdoc />
      object ICollection.SyncRoot
      {
         get { return ((_values as ICollection).SyncRoot); }
      }

      #endregion

      #region IDictionary Members

      /// <inheritdoc />
      object IDictionary.this[object key]
      {
         // Keys that are not strings throw InvalidCastException from the cast, here and in the
         // other IDictionary members.
         get { return (this[(string) key]); }
         set
         {
            this[(string) key] = value;
         }
      }

      /// <inheritdoc />
      bool IDictionary.Contains(object key)
      {
         return (ContainsKey((string) key));
      }

      /// <inheritdoc />
      void IDictionary.Add(object key, object value)
      {
         // Goes through the string indexer, so an existing key is overwritten rather than
         // rejected, and a null value removes the key.
         this[(string) key] = value;
      }

      /// <inheritdoc />
      void IDictionary.Remove(object key)
      {
         Remove((string) key);
      }

      /// <inheritdoc />
      IDictionaryEnumerator IDictionary.GetEnumerator()
      {
         return ((_values as IDictionary).GetEnumerator());
      }

      #endregion

      #region Implementation of IXmlSerializable

      /// <inheritdoc />
      XmlSchema IXmlSerializable.GetSchema()
      {
         return (null);
      }

      /// <inheritdoc cref="IXmlSerializable"/>
      /// <remarks>Call the static ReadXml() method to obtain values</remarks>
      public void ReadXml(XmlReader reader)
      {
         // Skips whitespace and the declaration; if the current element is not propertyBag,
         // nothing is read.
         reader.MoveToContent();
         if (!reader.IsStartElement(XmlNames.PropertyBagElement))
         {
            return;
         }

         // The loop stops at the closing propertyBag tag or at the end of input; an empty
         // propertyBag element stops it at the first check.
         while (!IsEndElement(reader, XmlNames.PropertyBagElement) && reader.Read())
         {
            switch (reader.Name)
            {
               case XmlNames.XmlConfigElement:
                  // ReadString returns the CDATA text written by WriteXml, and assigning Xml
                  // reloads the document from it.
                  Xml = reader.ReadString();
                  break;
               case XmlNames.ItemElement:
                  string name = reader.GetAttribute(XmlNames.NameAttr);
                  string typeCodeStr = reader.GetAttribute(XmlNames.TypeCodeAttr);
                  // WriteXml writes the type code as its number, and Enum.Parse accepts that
                  // numeric text; a missing valueType attribute makes it throw.
                  ConfigurationPropertyTypeCode typeCode = (ConfigurationPropertyTypeCode)Enum.Parse(typeof(ConfigurationPropertyTypeCode), typeCodeStr);

                  object value = ReadXmlValue(reader, typeCode);

                  // Values are added directly, bypassing the indexer's read-only and type checks;
                  // a repeated name throws ArgumentException.
                  _values.Add(name, value);

                  break;
            }
         }
      }

      /// <summary>
      /// Reads a value from the reader
      /// </summary>
      /// <param name="reader">Reader to deserialize from</param>
      /// <param name="typeCode">Type used to deserialize</param>
      /// <returns>The read value</returns>
      private static object ReadXmlValue(XmlReader reader, ConfigurationPropertyTypeCode typeCode)
      {
         // Scalar codes read the value attribute of the current element; list codes pass the whole
         // item to ReadXmlList, with the matching scalar code for each entry.
         switch (typeCode)
         {
            case ConfigurationPropertyTypeCode.BoolValue:
               // Converting a string to bool accepts the True or False text that Convert.ToString
               // produces when writing.
               return (Convert.ChangeType(reader.GetAttribute(XmlNames.ValueAttr), typeof(bool)));
            case ConfigurationPropertyTypeCode.DateTimeValue:
               // WriteXmlValue writes DateTime in the round-trip "o" format, and RoundtripKind
               // keeps its Utc, Local or Unspecified kind when parsing.
               return (DateTime.Parse(reader.GetAttribute(XmlNames.ValueAttr), CultureInfo.CurrentCulture, DateTimeStyles.RoundtripKind));
            case ConfigurationPropertyTypeCode.DoubleValue:
               return (Convert.ChangeType(reader.GetAttribute(XmlNames.ValueAttr), typeof(double)));
            case ConfigurationPropertyTypeCode.Int64Value:
               return (Convert.ChangeType(reader.GetAttribute(XmlNames.ValueAttr), typeof(Int64)));
            case ConfigurationPropertyTypeCode.StringValue:
               return (Convert.ChangeType(reader.GetAttribute(XmlNames.ValueAttr), typeof(string)));

            case ConfigurationPropertyTypeCode.BoolValueList:
               List<bool> boolArrayValue;
               ReadXmlList(reader, ConfigurationPropertyTypeCode.BoolValue, out boolArrayValue);
               return (boolArrayValue);
            case ConfigurationPropertyTypeCode.DateTimeValueList:
               List<DateTime> dtArrayValue;
               ReadXmlList(reader, ConfigurationPropertyTypeCode.DateTimeValue, out dtArrayValue);
               return (dtArrayValue);
            case ConfigurationPropertyTypeCode.DoubleValueList:
               List<double> dblArrayValue;
               ReadXmlList(reader, ConfigurationPropertyTypeCode.DoubleValue, out dblArrayValue);
               return (dblArrayValue);
            case ConfigurationPropertyTypeCode.Int64ValueList:
               List<Int64> intArrayValue;
               ReadXmlList(reader, ConfigurationPropertyTypeCode.Int64Value, out intArrayValue);
               return (intArrayValue);
            case ConfigurationPropertyTypeCode.StringValueList:
               List<string> stringArrayValue;
               ReadXmlList(reader, ConfigurationPropertyTypeCode.StringValue, out stringArrayValue);
               return (stringArrayValue);

            default:
               throw new ArgumentOutOfRangeException("Unknown type code: " + typeCode);
         }

      }

      /// <summary>
      /// Expects the reader on the outer item element and leaves it on that item's closing tag; for
      /// example, an Int64ValueList item holding a list with entries of value 1 and 2 yields a
      /// List&lt;long&gt; of 1 and 2.
      /// </summary>
      private static void ReadXmlList<T>(XmlReader reader, ConfigurationPropertyTypeCode itemTypeCode, out List<T> list) where T : IConvertible
      {
         Guard.VerifyArgumentNotFalse(reader.Name == XmlNames.ItemElement, nameof(XmlNames.ItemElement));
         list = new List<T>();

         // Enter the item
         reader.Read();
         // The nested list element must follow the item directly, or the guard rejects the input.
         Guard.VerifyArgumentNotFalse(reader.Name == XmlNames.ListElement, nameof(XmlNames.ListElement));
         // Quickly leave if we found the closed list element
         if (IsEndElement(reader, XmlNames.ListElement))
         {
            // So no items
         }
         else
         {
            // An empty list element counts as its own end element, so the branch above reads no
            // entries.
            while (reader.Read() && !IsEndElement(reader, XmlNames.ListElement))
            {
               var readItem = ReadXmlValue(reader, itemTypeCode);
               // The unboxing cast needs ReadXmlValue to return exactly T, which holds because
               // each scalar code converts to one fixed type.
               list.Add((T)readItem);
            }
         }

         // Leave the item
         reader.Read();
      }

      /// <inheritdoc />
      public void WriteXml(XmlWriter writer)
      {
         // The type code, name and value attributes written here are what ReadXml and ReadXmlValue
         // look up when reading back.
         writer.WriteStartElement(XmlNames.PropertyBagElement);

         foreach (KeyValuePair<string, object> kvp in this)
         {
            WriteXmlValue(writer, kvp.Key, kvp.Value);
         }

         // Serialize any XML raw configuration
         if (!string.IsNullOrEmpty(Xml))
         {
            // The raw XML is written as CDATA, so it stays text rather than nested markup.
            writer.WriteStartElement(XmlNames.XmlConfigElement);
            writer.WriteCData(Xml);
            writer.WriteEndElement();
         }

         writer.WriteEndElement();
      }

      /// <summary>
      /// Writes a given value to the writer
      /// </summary>
      /// <param name="writer">Writer to write to</param>
      /// <param name="name">Name of value</param>
      /// <param name="value">The value to write</param>
      /// <exception cref="InvalidOperationException"></exception>
      private static void WriteXmlValue(XmlWriter writer, string name, object value)
      {
         var cpbs = new ConfigurationPropertyBagService();
         // The service maps the runtime type to a type code; an unknown type stops serialization
         // with InvalidOperationException.
         ConfigurationPropertyTypeCode typeCode = cpbs.GetConfigurationPropertyTypeCode(value.GetType());
         if (typeCode == ConfigurationPropertyTypeCode.Unknown)
         {
            throw new InvalidOperationException();
         }

         writer.WriteStartElement(XmlNames.ItemElement);
         // Written as the enum's number, which Enum.Parse in ReadXml turns back into the code.
         writer.WriteAttributeString(XmlNames.TypeCodeAttr, ((long)typeCode).ToString());
         writer.WriteAttributeString(XmlNames.NameAttr, name);

         // A string is an IEnumerable of char but is written as a scalar; any other enumerable
         // becomes a list of item elements, each with a value attribute.
         if ((value is IEnumerable) && !(value is string))
         {
            writer.WriteStartElement(XmlNames.ListElement);
            foreach (var item in (IEnumerable)value)
            {
               writer.WriteStartElement(XmlNames.ItemElement);
               writer.WriteAttributeString(XmlNames.ValueAttr, item is DateTime ? ((DateTime)item).ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(item));
               writer.WriteEndElement();
            }
            writer.WriteEndElement();
         }
         else
         {
            // DateTime uses the round-trip format; other values are formatted by Convert.ToString
            // with the current culture, and ReadXmlValue parses with it too.
            writer.WriteAttributeString(XmlNames.ValueAttr, value is DateTime ? ((DateTime)value).ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(value));
         }

         writer.WriteEndElement();
      }

      /// <summary>
      /// True for a self-closing or closing tag with exactly this name; a start tag that has
      /// content returns false.
      /// </summary>
      private static bool IsEndElement(XmlReader xmlReader, string elementName)
      {
         if (string.Equals(xmlReader.Name, elementName, StringComparison.Ordinal))
         {
            if (xmlReader.IsEmptyElement || (xmlReader.NodeType == XmlNodeType.EndElement))
            {
               return true;
            }
         }
         return false;
      }

      #endregion
   }
}
