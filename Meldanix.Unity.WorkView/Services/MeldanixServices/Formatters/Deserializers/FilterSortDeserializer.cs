/*
 * Maps an Element to a FilterSort holding the attribute's named dotted address and its sort
 * direction. CreateItemList supplies an empty FilterSortList for gathering several sorts.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class FilterSortDeserializer : FullDeserializer<FilterSort, FilterSortList>
    {
        public FilterSortDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override FilterSortList CreateItemList()
        {
            return new FilterSortList();
        }

        public override FilterSort Deserialize(Element element)
        {
            // DESCENDING, not ascending, is the default handed to GetEnum for SortType.
            return new FilterSort(Application)
            {
                DottedAddress = element.GetString("NamedDottedAddress"),
                SortType = element.GetEnum("SortType", SortType.DESCENDING)
            };
        }
    }
}
