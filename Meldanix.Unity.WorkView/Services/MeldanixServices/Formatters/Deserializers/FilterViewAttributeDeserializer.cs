/*
 * Maps an Element to a FilterViewAttribute holding a column heading and its named dotted address,
 * and supplies an empty FilterViewAttributeList for gathering several.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class FilterViewAttributeDeserializer : FullDeserializer<FilterViewAttribute, FilterViewAttributeList>
    {
        public FilterViewAttributeDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override FilterViewAttributeList CreateItemList()
        {
            return new FilterViewAttributeList();
        }

        public override FilterViewAttribute Deserialize(Element element)
        {
            // Only the named dotted address is read here. The numeric address, which
            // FilterConstraintDeserializer also reads, is not.
            return new FilterViewAttribute(Application)
            {
                Heading = element.GetString("Heading"),
                DottedAddress = element.GetString("NamedDottedAddress")
            };
        }
    }
}
