/*
 * Converts a whole property bag to one XML string and back, and provides the static ToElement and
 * FromElement pair that the change-set serializer also uses for single values. Transform writes
 * one Property element per entry, with the key as its Name. TransformBack parses those elements
 * into a new dictionary and rebuilds each value through the value provider. Format and the
 * DateTime branch of FromElement are the matching text rules that let values round-trip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.PropertyBags
{
    /// <summary>
    /// The property bag as the XML text a suspended task, a script run or a document composition
    /// request carries, and back:
    /// &lt;PropertyBag&gt;&lt;Property Name="..." TypeCode="Int64" IsArray="false"&gt;&lt;Value&gt;...&lt;/Value&gt;&lt;/Property&gt;&lt;/PropertyBag&gt;.
    /// Values are written with the invariant culture (dates round-trip), one Value element each;
    /// a null value has none.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IXmlPropertyBagTransform))]
    internal class XmlPropertyBagTransform : IXmlPropertyBagTransform
    {
        /// <summary>
        /// These are internal because PropertyBagChangesSerialization writes the same names;
        /// renaming one changes both formats.
        /// </summary>
        internal const string BagElement = "PropertyBag";
        internal const string PropertyElement = "Property";
        internal const string ValueElement = "Value";
        internal const string NameAttribute = "Name";
        internal const string TypeCodeAttribute = "TypeCode";
        internal const string IsArrayAttribute = "IsArray";

        private readonly IPropertyBagValueProvider _valueProvider;

        public XmlPropertyBagTransform(IPropertyBagValueProvider valueProvider)
        {
            Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
            _valueProvider = valueProvider;
        }

        /// <summary>
        /// The XML text; T names the result the bag asked for, which for this transform is text.
        /// </summary>
        public object Transform<T>(IReadOnlyDictionary<string, IPropertyBagValue> propertyBag)
        {
            // Object is accepted as well, since the result is a string either way; any other T
            // throws before the bag is read.
            if (typeof(T) != typeof(string) && typeof(T) != typeof(object))
            {
                throw new NotSupportedException(string.Format("The XML property bag transform gives text, not {0}.", typeof(T)));
            }
            return Transform(propertyBag);
        }

        public string Transform(IReadOnlyDictionary<string, IPropertyBagValue> propertyBag)
        {
            var root = new XElement(BagElement);
            // A null bag gives an empty root element, which TransformBack reads as an empty
            // dictionary.
            if (propertyBag != null)
            {
                foreach (KeyValuePair<string, IPropertyBagValue> property in propertyBag)
                {
                    root.Add(ToElement(PropertyElement, property.Value, new XAttribute(NameAttribute, property.Key)));
                }
            }
            return root.ToString(SaveOptions.DisableFormatting);
        }

        public IDictionary<string, IPropertyBagValue> TransformBack(string xml)
        {
            // Keys use PropertyBagKeyComparer.Comparer, the same comparer the in-memory scoped
            // storage uses, so lookups behave alike in both.
            var contents = new Dictionary<string, IPropertyBagValue>(PropertyBagKeyComparer.Comparer);
            if (string.IsNullOrWhiteSpace(xml))
            {
                return contents;
            }

            foreach (XElement property in XElement.Parse(xml).Elements(PropertyElement))
            {
                // The indexer lets a later duplicate Name overwrite an earlier one; a missing Name
                // gives a null key, which the dictionary rejects with ArgumentNullException.
                contents[(string)property.Attribute(NameAttribute)] = FromElement(_valueProvider, property);
            }
            return contents;
        }

        /// <summary>
        /// An element holding the value: its type code, whether it is an array, and one Value
        /// child per value (none for a null value).
        /// </summary>
        internal static XElement ToElement(string name, IPropertyBagValue value, params object[] content)
        {
            var element = new XElement(name, content);
            // A null bag value and a bag value holding null both write TypeCode Empty and no Value
            // children.
            TypeCode typeCode = value?.Value == null ? TypeCode.Empty : value.TypeCode;
            bool isArray = value != null && value.IsArray;
            element.Add(new XAttribute(TypeCodeAttribute, typeCode), new XAttribute(IsArrayAttribute, isArray));
            if (value?.Value == null)
            {
                return element;
            }

            // A string is IEnumerable of chars, so it stays whole. An array writes one Value per
            // element, so int[] {1, 2} gives "1" and "2", and a single value is wrapped in a
            // one-item array.
            IEnumerable values = isArray && value.Value is IEnumerable list && !(value.Value is string)
                ? list
                : new[] { value.Value };
            foreach (object one in values)
            {
                element.Add(new XElement(ValueElement, Format(one)));
            }
            return element;
        }

        internal static IPropertyBagValue FromElement(IPropertyBagValueProvider valueProvider, XElement element)
        {
            // A missing TypeCode counts as Empty and a missing IsArray as false; an unknown type
            // code name makes Enum.Parse throw, since case is not ignored here.
            var typeCode = (TypeCode)Enum.Parse(typeof(TypeCode), (string)element.Attribute(TypeCodeAttribute) ?? "Empty");
            bool isArray = (bool?)element.Attribute(IsArrayAttribute) ?? false;
            // Texts are taken in document order, which is the element order ToElement wrote.
            List<string> values = element.Elements(ValueElement).Select(v => v.Value).ToList();
            if (typeCode == TypeCode.DateTime)
            {
                // Dates keep the kind their round-trip text names.
                DateTime[] dates = values.Select(v => DateTime.Parse(v, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)).ToArray();
                // With no Value element, a non-array date comes back as DateTime.MinValue, not as
                // null.
                return isArray ? valueProvider.Create(dates) : valueProvider.Create(dates.FirstOrDefault());
            }
            if (isArray)
            {
                // Non-date arrays are rebuilt from the texts, with the element type fixed by
                // typeCode.
                return valueProvider.Create(typeCode, values);
            }
            // For TypeCode Empty, which ToElement writes for null, the missing text gives a bag
            // value holding null.
            return valueProvider.Create(typeCode, values.FirstOrDefault());
        }

        private static string Format(object value)
        {
            switch (value)
            {
                case DateTime date:
                    // The "o" text carries the Kind, such as a trailing Z for UTC, which the
                    // RoundtripKind parse in FromElement restores.
                    return date.ToString("o", CultureInfo.InvariantCulture);
                case double number:
                    // "R" writes enough digits for the text to parse back to the same double; the
                    // float case does the same.
                    return number.ToString("R", CultureInfo.InvariantCulture);
                case float number:
                    return number.ToString("R", CultureInfo.InvariantCulture);
                default:
                    // Other values use the invariant culture, matching the invariant ChangeType on
                    // read, so decimal 1.5 writes "1.5" in any thread culture.
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
