/*
 * Maps an Element to a KeytypeMap with its ID, Name and ClassID, and supplies an empty
 * KeytypeMapList when several maps are read.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class KeytypeMapDeserializer : FullDeserializer<KeytypeMap, KeytypeMapList>
    {
        public KeytypeMapDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override KeytypeMapList CreateItemList()
        {
            return new KeytypeMapList();
        }

        public override KeytypeMap Deserialize(Element element)
        {
            // The map's ClassID is read alongside its own ID, both through GetID.
            return new KeytypeMap(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name"),
                ClassID = element.GetID("ClassID")
            };
        }
    }
}
