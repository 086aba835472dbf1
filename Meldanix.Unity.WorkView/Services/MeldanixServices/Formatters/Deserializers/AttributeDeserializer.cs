/*
 * Builds an Attribute from an Element by reading its data length, owning class, related class, ID,
 * name and type. CreateItemList gives a new, empty AttributeList for gathering several attributes.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class AttributeDeserializer : FullDeserializer<Attribute, AttributeList>
    {
        /// <summary>
        /// Default handed to GetEnum for the AttributeType property, so the fallback type is
        /// alphanumeric.
        /// </summary>
        private const AttributeType DefaultAttributeType = AttributeType.Alphanumeric;

        public AttributeDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override AttributeList CreateItemList()
        {
            return new AttributeList();
        }

        public override Attribute Deserialize(Element element)
        {
            // RelatedClassID is read with GetLong, while ClassID and ID go through GetID.
            return new Attribute(Application)
            {
                DataLength = element.GetLong("DataLength"),
                ClassID = element.GetID("ClassID"),
                RelatedClassID = element.GetLong("RelatedClassID"),
                ID = element.GetID("ID"),
                Name = element.GetName("Name"),
                AttributeType = element.GetEnum("AttributeType", DefaultAttributeType)
            };
        }
    }
}
