/*
 * Serializes an external object as an "ExternalObject" element with its ID and a "Values" list
 * built by AttributeValueSerializer.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class ExternalObjectSerializer : 
        FullSerializer<ExternalObject>
    {
        public override Element Serialize(ExternalObject item)
        {
            Element serializedExternalObject = new Element("ExternalObject");
            // Positive IDs are negated on the item itself, so the caller's object keeps the
            // negative ID afterwards. Zero and negative IDs pass unchanged, so a second call
            // leaves -5 as -5.
            if (item.ID > 0)
            {
                item.ID = checked(0 - item.ID);
            }

            serializedExternalObject.SetProperty("ID", item.ID);

            AttributeValueSerializer attributeValueSerializer = new AttributeValueSerializer();
            serializedExternalObject.SetProperty("Values", attributeValueSerializer.SerializeList(item.AttributeValues));

            return serializedExternalObject;
        }

        protected override string ElementListName
        {
            get
            {
                return "ExternalObjectList";
            }
        }
    }
}
