using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using static Meldanix.Unity.Services.MeldanixServices.Formatters.ElementExtensions;

namespace Meldanix.Unity.PhysicalRecords.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Field names are case sensitive as written. The ID comes from "DocID", the repository from
    /// "repoID", and the sub-locations from "Subloc1" to "Subloc4".
    /// </summary>
    internal class LocatorDeserializer : FullDeserializer<Locator, LocatorList>
    {
        public LocatorDeserializer(Application application) : base(application)
        {
        }

        public override LocatorList CreateItemList()
        {
            return new LocatorList();
        }

        public override Locator Deserialize(Element element)
        {
            return new Locator(Application)
            {
                ContentsDescription = GetString(element,"ContentsDesc"),
                ID = GetID(element, "DocID"),
                LocationDescription = GetString(element,"LocationDesc"),
                RepositoryID = GetID(element, "repoID"),
                SubLocation1 = GetString(element,"Subloc1"),
                SubLocation2 = GetString(element,"Subloc2"),
                SubLocation3 = GetString(element,"Subloc3"),
                SubLocation4 = GetString(element,"Subloc4"),
                UniqueID = GetString(element,"UniqueID")
            };
        }
    }
}
