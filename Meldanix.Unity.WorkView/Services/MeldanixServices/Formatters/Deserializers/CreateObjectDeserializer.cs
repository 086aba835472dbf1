/*
 * Builds a CreateObject from one Element. It first deserializes the base object with
 * ObjectDeserializer, then reads the element's DefaultValues list with AttributeValueDeserializer.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class CreateObjectDeserializer : ItemDeserializer<CreateObject>
    {
        public CreateObjectDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override CreateObject Deserialize(Element element)
        {
            var baseObject = new ObjectDeserializer(Application).Deserialize(element);
            ElementList attributeValuesList = (ElementList)element.GetProperty("DefaultValues");
            // When DefaultValues comes back null, an empty AttributeValueList is passed instead,
            // so CreateObject always receives a list.
            var attributeValues = attributeValuesList is null
                ? new AttributeValueList()
                : new AttributeValueDeserializer(Application).DeserializeList(attributeValuesList);

            return new CreateObject(Application, baseObject, attributeValues);
        }
    }
}
