/*
 * Turns a set of property bag changes into compact XML text and back. Serialize writes one Change
 * element per change, holding its type and property name, and passes each value to
 * XmlPropertyBagTransform.ToElement. Deserialize parses the text and reads each Change element
 * through ReadChange and ReadValue, which rebuild values with XmlPropertyBagTransform.FromElement.
 * It then hands the list to the changes provider, which builds the set. Both directions use the
 * same element and attribute names, so a renamed name must suit both paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.PropertyBags
{
    /// <summary>
    /// A property bag change set as the XML text a suspended task brings back from the client:
    /// &lt;PropertyBagChanges&gt;&lt;Change Type="Add|Update|Remove" Name="..."&gt; with the value
    /// elements the XML property bag transform writes (Value for Add and Remove, OldValue and
    /// NewValue for Update).
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IPropertyBagChangesSerialization))]
    internal class PropertyBagChangesSerialization : IPropertyBagChangesSerialization
    {
        /// <summary>
        /// These names belong to change sets only; Name and Value come from
        /// XmlPropertyBagTransform, so a change's value elements have the same shape as a bag
        /// property.
        /// </summary>
        private const string ChangesElement = "PropertyBagChanges";
        private const string ChangeElement = "Change";
        private const string TypeAttribute = "Type";
        private const string OldValueElement = "OldValue";
        private const string NewValueElement = "NewValue";

        /// <summary>
        /// Serialize uses neither provider. On read, the value provider rebuilds values and the
        /// changes provider builds the change objects and the final set.
        /// </summary>
        private readonly IPropertyBagValueProvider _valueProvider;
        private readonly IPropertyBagChangesProvider _changesProvider;

        public PropertyBagChangesSerialization(IPropertyBagValueProvider valueProvider, IPropertyBagChangesProvider changesProvider)
        {
            Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
            Guard.VerifyArgumentNotNull(changesProvider, nameof(changesProvider));
            _valueProvider = valueProvider;
            _changesProvider = changesProvider;
        }

        public string Serialize(IPropertyBagChanges changes)
        {
            var root = new XElement(ChangesElement);
            // A null change set writes an empty PropertyBagChanges element, which Deserialize
            // reads back as an empty set.
            foreach (IPropertyBagChange change in changes ?? Enumerable.Empty<IPropertyBagChange>())
            {
                // The type is written as the enum member's name, such as "Update", which
                // ReadChange parses ignoring case.
                var element = new XElement(ChangeElement,
                    new XAttribute(TypeAttribute, change.Type),
                    new XAttribute(XmlPropertyBagTransform.NameAttribute, change.PropertyName));
                switch (change.Type)
                {
                    case PropertyBagChangeType.Add:
                        // The cast expects an Add-typed change to implement IPropertyBagChangeAdd;
                        // any other object throws InvalidCastException here.
                        element.Add(XmlPropertyBagTransform.ToElement(XmlPropertyBagTransform.ValueElement, ((IPropertyBagChangeAdd)change).Value));
                        break;
                    case PropertyBagChangeType.Update:
                        var update = (IPropertyBagChangeUpdate)change;
                        // Both sides are kept, OldValue before NewValue, each with its own type
                        // code and array flag.
                        element.Add(XmlPropertyBagTransform.ToElement(OldValueElement, update.OldValue),
                            XmlPropertyBagTransform.ToElement(NewValueElement, update.NewValue));
                        break;
                    case PropertyBagChangeType.Remove:
                        element.Add(XmlPropertyBagTransform.ToElement(XmlPropertyBagTransform.ValueElement, ((IPropertyBagChangeRemove)change).Value));
                        break;
                }
                root.Add(element);
            }
            // DisableFormatting writes the whole set on one line, with no indentation whitespace.
            return root.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// No text (a client that changed nothing) is an empty change set.
        /// </summary>
        public IPropertyBagChanges Deserialize(string xml)
        {
            var changes = new List<IPropertyBagChange>();
            // Null, empty or whitespace text skips parsing but still goes through the provider,
            // with an empty list.
            if (!string.IsNullOrWhiteSpace(xml))
            {
                // Only direct Change children are read; the root's own name is not checked and
                // other children are ignored. Malformed text throws from XElement.Parse.
                foreach (XElement element in XElement.Parse(xml).Elements(ChangeElement))
                {
                    changes.Add(ReadChange(element));
                }
            }
            return _changesProvider.Create(changes);
        }

        private IPropertyBagChange ReadChange(XElement element)
        {
            // A missing Name attribute gives a null name, passed to the provider as it is.
            string name = (string)element.Attribute(XmlPropertyBagTransform.NameAttribute);
            // Parsing ignores case, so "add" works; a missing Type attribute or an unknown name
            // makes Enum.Parse throw.
            var type = (PropertyBagChangeType)Enum.Parse(typeof(PropertyBagChangeType), (string)element.Attribute(TypeAttribute), true);
            switch (type)
            {
                case PropertyBagChangeType.Add:
                    return _changesProvider.CreateAddChange(name, ReadValue(element, XmlPropertyBagTransform.ValueElement));
                case PropertyBagChangeType.Update:
                    return _changesProvider.CreateUpdateChange(name, ReadValue(element, OldValueElement), ReadValue(element, NewValueElement));
                case PropertyBagChangeType.Remove:
                    return _changesProvider.CreateRemoveChange(name, ReadValue(element, XmlPropertyBagTransform.ValueElement));
                // Reached only by a parsed enum value that is not Add, Update or Remove, such as a
                // numeric string.
                default:
                    throw new FormatException(string.Format("Unsupported property bag change type: {0}", type));
            }
        }

        private IPropertyBagValue ReadValue(XElement change, string name)
        {
            // A missing child gives a null value instead of throwing. Serialize always writes the
            // child, so a null value it wrote returns as a bag value holding null, not as a null
            // reference.
            XElement value = change.Element(name);
            return value == null ? null : XmlPropertyBagTransform.FromElement(_valueProvider, value);
        }
    }
}
