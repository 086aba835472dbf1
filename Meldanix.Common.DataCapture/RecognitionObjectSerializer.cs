/*
 * The public methods are thin entry points over two recursive walks, found by reflection over
 * public, read/write, non-indexed properties. Outbound, toElement and toValue turn objects into
 * Elements and ElementLists. Inbound, fromElement, fromValue and fromElementList rebuild objects
 * from them. Dictionaries travel as lists of key/value items, and simple list items are wrapped in
 * an element holding one value. Reading back creates each type through Activator.CreateInstance,
 * so every class reached must have a public parameterless constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Meldanix.Common.DataCapture.Client;
using Meldanix.Types;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// Turns the recognition objects of data capture into the elements the capture clients
    /// exchange with the application server, and back. Each public read/write property becomes a
    /// property of the same name: simple values as they are (enumerations as their numbers),
    /// objects as child elements and lists as element lists. Null values are left out.
    /// </summary>
    public static class RecognitionObjectSerializer
    {
        /// <summary>
        /// Must match the ExtractedDocument property name that toElement writes, or the removal
        /// below finds nothing to drop.
        /// </summary>
        private const string POTENTIAL_CULTURE_NAMES = "PotentialCultureNames";
        /// <summary>
        /// Property names inside list items: the value holds a simple list item or a dictionary
        /// value, and the key holds a dictionary key; both walks must use the same names.
        /// </summary>
        private const string ITEM_VALUE = "v";
        private const string ITEM_KEY = "k";

        public static Element SerializeExtractedDocument(ExtractedDocument document)
        {
            return SerializeExtractedDocument(document, true);
        }

        /// <summary>
        /// Without <paramref name="includePotentialCultures"/> the document's culture names are left out.
        /// </summary>
        public static Element SerializeExtractedDocument(ExtractedDocument document, bool includePotentialCultures)
        {
            if (document == null)
                return null;
            Element element = toElement("ed", document);
            // The culture names are serialized with the rest and then stripped from the finished
            // element, so no other property is affected.
            if (!includePotentialCultures)
                element.Properties.Remove(POTENTIAL_CULTURE_NAMES);
            return element;
        }

        public static ExtractedDocument DeserializeExtractedDocument(Element element)
        {
            // A null element yields null, because fromElement returns before creating anything.
            return (ExtractedDocument)fromElement(element, typeof(ExtractedDocument));
        }

        public static Element SerializePageRecognitionResults(RecognizedPage page)
        {
            return page == null ? null : toElement("pr", page);
        }

        public static RecognizedPage DeserializePageOcrResults(Element element)
        {
            return (RecognizedPage)fromElement(element, typeof(RecognizedPage));
        }

        public static List<EOBSnippetDocumentData> DeserializeEOBSnippetDocumentDataList(ElementList elements)
        {
            // A null list yields null rather than an empty list, and the sibling list methods
            // behave the same way.
            return elements == null ? null : (List<EOBSnippetDocumentData>)fromElementList(elements, typeof(List<EOBSnippetDocumentData>));
        }

        public static ParsedLineItemTable DeserializeParsedLineItemTable(Element element)
        {
            return (ParsedLineItemTable)fromElement(element, typeof(ParsedLineItemTable));
        }

        public static IList<LearnedEOBFieldData> DeserializeLearnedEOBFieldDataList(ElementList elements)
        {
            return elements == null ? null : (IList<LearnedEOBFieldData>)fromElementList(elements, typeof(List<LearnedEOBFieldData>));
        }

        public static IList<LearnedEOBKeywordData> DeserializeLearnedEOBKeywordDataList(ElementList elements)
        {
            return elements == null ? null : (IList<LearnedEOBKeywordData>)fromElementList(elements, typeof(List<LearnedEOBKeywordData>));
        }

        public static Element SerializeSendForwardResult(SendForwardResult result)
        {
            return result == null ? null : toElement("out", result);
        }

        /// <summary>
        /// A recognized document from the list of its pages' results (page elements), with its
        /// pages by page ID.
        /// </summary>
        public static RecognizedDocument DeserializeRecognizedDocument(ElementList pages)
        {
            if (pages == null)
                return null;
            RecognizedDocument document = new RecognizedDocument();
            // Each page is stored under its PageID in the document's page list; pages that come
            // back null are skipped.
            foreach (Element element in pages)
            {
                RecognizedPage page = DeserializePageOcrResults(element);
                if (page != null)
                    document.RecognizedPageList[page.PageID] = page;
            }
            return document;
        }

        public static List<RecognizedWord> DeserializeRecognizedWordList(ElementList words)
        {
            return words == null ? null : (List<RecognizedWord>)fromElementList(words, typeof(List<RecognizedWord>));
        }

        private static bool isSimple(Type type)
        {
            // Nullable types are unwrapped first, so int? counts as simple just like int; enums
            // count as simple too.
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(Guid);
        }

        private static IEnumerable<PropertyInfo> serializedProperties(Type type)
        {
            // Only properties with both a getter and a setter and no index parameters take part;
            // read-only properties, indexers and fields are neither written nor read back.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0);
        }

        private static object toValue(string name, object value)
        {
            // Enums are checked before isSimple so they leave as Int64 numbers; for example, a
            // member with value 3 is written as 3L.
            if (value.GetType().IsEnum)
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (isSimple(value.GetType()))
                return value;
            // Strings are IEnumerable but were already returned as simple above, so only
            // collections and other objects reach here; a non-enumerable object becomes a nested
            // element named after its property.
            IEnumerable items = value as IEnumerable;
            if (items == null)
                return toElement(name, value);
            ElementList list = new ElementList(name);
            IDictionary dictionary = value as IDictionary;
            if (dictionary != null)
            {
                // A dictionary becomes a list of entries, each with its key and value.
                foreach (DictionaryEntry entry in dictionary)
                {
                    // Entries with a null value are dropped, so they come back missing rather than
                    // null; a key that is an object becomes a nested element.
                    if (entry.Value == null)
                        continue;
                    Element item = new Element(name);
                    item[ITEM_KEY] = toValue(name, entry.Key);
                    item[ITEM_VALUE] = toValue(name, entry.Value);
                    list.Add(item);
                }
                return list;
            }
            foreach (object item in items)
            {
                // Null items are skipped, so a list of three items with one null reads back with
                // two.
                if (item == null)
                    continue;
                list.Add(isSimple(item.GetType()) ? new Element(name, ITEM_VALUE, toValue(name, item)) : toElement(name, item));
            }
            return list;
        }

        private static Element toElement(string name, object value)
        {
            Element element = new Element(name);
            foreach (PropertyInfo property in serializedProperties(value.GetType()))
            {
                object propertyValue = property.GetValue(value, null);
                // Null property values are not written, so on reading the property keeps whatever
                // the constructor set.
                if (propertyValue != null)
                    element[property.Name] = toValue(property.Name, propertyValue);
            }
            return element;
        }

        private static Type itemType(Type listType)
        {
            // Finds IEnumerable<T> as the type itself or among its interfaces and returns T; for
            // example, List<RecognizedWord> gives RecognizedWord, and a type with no generic
            // IEnumerable gives object.
            Type enumerable = listType.IsGenericType && listType.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? listType
                : listType.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? typeof(object) : enumerable.GetGenericArguments()[0];
        }

        private static object fromValue(object raw, Type type)
        {
            if (raw == null)
                return null;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (isSimple(target))
            {
                // A raw value that is already of the target type is returned as is; otherwise it
                // is rebuilt from its text.
                if (target.IsInstanceOfType(raw))
                    return raw;
                string text = raw.ToString();
                if (target.IsEnum)
                {
                    long number;
                    // Enums accept either the number toValue wrote or a member name matched
                    // without regard to case; "3" gives value 3 even if no member has it, and text
                    // that is neither throws.
                    return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                        ? Enum.ToObject(target, number)
                        : Enum.Parse(target, text, true);
                }
                // Guid is not IConvertible, so Convert.ChangeType cannot produce one; it is built
                // from its text instead.
                if (target == typeof(Guid))
                    return new Guid(text);
                // The invariant culture makes numbers and dates read the same on every machine;
                // text that cannot convert throws.
                return Convert.ChangeType(raw, target, CultureInfo.InvariantCulture);
            }
            ElementList elements = raw as ElementList;
            if (elements != null)
                return fromElementList(elements, type);
            // Anything that is neither an ElementList nor an Element becomes null through the as
            // cast and fromElement's null check.
            return fromElement(raw as Element, type);
        }

        private static object fromElementList(ElementList elements, Type listType)
        {
            Type dictionaryType = listType.IsGenericType && listType.GetGenericTypeDefinition() == typeof(IDictionary<,>)
                ? listType
                : listType.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
            // An interface target is created as Dictionary<,>; a concrete target is created
            // through its own parameterless constructor.
            if (dictionaryType != null)
            {
                Type[] arguments = dictionaryType.GetGenericArguments();
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(listType.IsInterface ? typeof(Dictionary<,>).MakeGenericType(arguments) : listType);
                foreach (Element element in elements)
                {
                    object key = fromValue(element[ITEM_KEY], arguments[0]);
                    // Entries whose key reads back as null are skipped, and a repeated key
                    // overwrites the earlier value.
                    if (key != null)
                        dictionary[key] = fromValue(element[ITEM_VALUE], arguments[1]);
                }
                return dictionary;
            }
            Type item = itemType(listType);
            // Interface targets such as IList<T> get a List<T>; a concrete type must have a
            // parameterless constructor and implement the non-generic IList.
            IList list = (IList)Activator.CreateInstance(listType.IsInterface ? typeof(List<>).MakeGenericType(item) : listType);
            foreach (Element element in elements)
            {
                // Simple items are read from their value property, mirroring how toValue wrapped
                // them; each other item is one element.
                list.Add(isSimple(item) ? fromValue(element[ITEM_VALUE], item) : fromElement(element, item));
            }
            return list;
        }

        private static object fromElement(Element element, Type type)
        {
            if (element == null)
                return null;
            object value = Activator.CreateInstance(type);
            foreach (PropertyInfo property in serializedProperties(type))
            {
                // Only properties present in the element are set, so missing ones keep their
                // constructor defaults.
                if (element.ContainsProperty(property.Name))
                    property.SetValue(value, fromValue(element[property.Name], property.PropertyType), null);
            }
            return value;
        }
    }
}
