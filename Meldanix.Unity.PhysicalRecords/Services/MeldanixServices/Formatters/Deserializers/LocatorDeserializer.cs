/*
 * Turns one reply element into a Locator tied to the application given at construction, and names
 * LocatorList as the list type for the FullDeserializer base. Every field is read by a fixed name,
 * and several names differ from the property they fill: "ContentsDesc" and "LocationDesc" fill the
 * two descriptions.
 */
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

        /// <summary>
        /// Returns a new, empty list on each call rather than a shared instance.
        /// </summary>
        public override LocatorList CreateItemList()
        {
            return new LocatorList();
        }

        /// <summary>
        /// ID and RepositoryID go through GetID, while the descriptions, sub-locations and UniqueID
        /// go through GetString. Changing a quoted name here changes which reply field is read.
        /// </summary>
        public override Locator Deserialize(Element element)
        {
            return new Locator(Application)
            {
                ContentsDescription = ElementExtensions.GetString(element,"ContentsDesc"),
                ID = ElementExtensions.GetID(element, "DocID"),
                LocationDescription = ElementExtensions.GetString(element,"LocationDesc"),
                RepositoryID = ElementExtensions.GetID(element, "repoID"),
                SubLocation1 = ElementExtensions.GetString(element,"Subloc1"),
                SubLocation2 = ElementExtensions.GetString(element,"Subloc2"),
                SubLocation3 = ElementExtensions.GetString(element,"Subloc3"),
                SubLocation4 = ElementExtensions.GetString(element,"Subloc4"),
                UniqueID = ElementExtensions.GetString(element,"UniqueID")
            };
        }
    }
}
