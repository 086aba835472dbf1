/*
 * Maps an Element to a Filter with its ID, Name and the ClassID it belongs to, and supplies an
 * empty FilterList for collecting several filters.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class FilterDeserializer : FullDeserializer<Filter, FilterList>
    {
        public FilterDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override FilterList CreateItemList()
        {
            return new FilterList();
        }

        public override Filter Deserialize(Element element)
        {
            // No constraints, sorts or view attributes are read here, since those have their own
            // deserializers.
            return new Filter(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name"),
                ClassID = element.GetID("ClassID")
            };
        }
    }
}
