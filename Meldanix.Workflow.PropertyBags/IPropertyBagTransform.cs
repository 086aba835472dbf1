/*
 * Converts a read-only view of bag values into another form; the XML variant can also rebuild a
 * value dictionary from an XML string.
 */
using System.Collections.Generic;

namespace Meldanix.Workflow.PropertyBags {
    public interface IPropertyBagTransform {
        object Transform<T>(IReadOnlyDictionary<string, IPropertyBagValue> propertyBag);
    }

    public interface IXmlPropertyBagTransform : IPropertyBagTransform {
        string Transform(IReadOnlyDictionary<string, IPropertyBagValue> propertyBag);
        IDictionary<string, IPropertyBagValue> TransformBack(string xml);
    }
}
