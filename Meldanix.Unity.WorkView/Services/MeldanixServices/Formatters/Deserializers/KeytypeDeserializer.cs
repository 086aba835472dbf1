/*
 * Maps an Element to a Keytype with its data address, ID, keyword number, comparison operator and
 * value, and supplies an empty KeytypeList for collecting several.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class KeytypeDeserializer : FullDeserializer<Keytype, KeytypeList>
    {
        public KeytypeDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override KeytypeList CreateItemList()
        {
            return new KeytypeList();
        }

        public override Keytype Deserialize(Element element)
        {
            // Equal is the default handed to GetEnum for Operator. KeyWordNum is read with
            // GetLong, and Value is read as a string.
            return new Keytype(Application)
            {
                DataAddress = element.GetString("DataAddress"),
                ID = element.GetID("ID"),
                KeyWordNum = element.GetLong("KeyWordNum"),
                Operator = element.GetEnum("Operator", Operator.Equal),
                Value = element.GetString("Value")
            };
        }
    }
}
