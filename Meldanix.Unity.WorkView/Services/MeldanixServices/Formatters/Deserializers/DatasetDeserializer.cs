/*
 * Maps an Element to a Dataset that carries its ID and Name, and gives out a new, empty
 * DatasetList whenever a list is needed for several datasets.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class DatasetDeserializer : FullDeserializer<Dataset, DatasetList>
    {
        public DatasetDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override DatasetList CreateItemList()
        {
            return new DatasetList();
        }

        public override Dataset Deserialize(Element element)
        {
            // Only these two properties are read, and any other data on the element is ignored.
            return new Dataset(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name")
            };
        }
    }
}
