/*
 * Rebuilds a SaveObject from an element: the object itself, then its stored attribute values and,
 * as a separate list, its modified attribute values, both lists read through
 * AttributeValueDeserializer.
 */
using System;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    internal class SaveObjectDeserializer : ItemDeserializer<SaveObject>
    {
        public SaveObjectDeserializer(Meldanix.Unity.Application application) : base(application){}

        public override SaveObject Deserialize(Element element)
        {
            ElementList valueList = (ElementList) element.GetProperty("StoredAttributeValues");
            Object updatedObject = new ObjectDeserializer(Application).Deserialize(element);
            // Replaces any AttributeValues on the deserialized object with the stored values; a
            // missing StoredAttributeValues property gives an empty list rather than null.
            updatedObject.AttributeValues = (valueList != null) ? new AttributeValueDeserializer(Application).DeserializeList(valueList) : new AttributeValueList();

            ElementList modifiedValueList = (ElementList) element.GetProperty("ModifiedAttributeValues");
            // Modified values follow the same rule, so SaveObject always receives a list, possibly
            // empty.
            AttributeValueList modifiedValues = (modifiedValueList != null) ? new AttributeValueDeserializer(Application).DeserializeList(modifiedValueList) : new AttributeValueList();
            return new SaveObject(Application, updatedObject, modifiedValues);
        }
    }
}
