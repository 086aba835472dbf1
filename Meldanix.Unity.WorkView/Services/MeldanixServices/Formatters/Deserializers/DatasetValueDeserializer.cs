/*
 * Reads a single string value into a DatasetValue, and supplies an empty DatasetValueList for
 * collecting several values.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class DatasetValueDeserializer : FullDeserializer<DatasetValue, DatasetValueList>
    {
        public DatasetValueDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override DatasetValueList CreateItemList()
        {
            return new DatasetValueList();
        }

        public override DatasetValue Deserialize(Element element)
        {
            // The property key is the lower-case "datavalue", unlike the capitalized keys that
            // most other deserializers here use.
            return new DatasetValue(Application)
            {
                Value = element.GetString("datavalue")
            };
        }
    }
}
