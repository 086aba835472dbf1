/*
 * Converts one reply element into a Repository for the given application, reading sixteen fields
 * by fixed name, with RepositoryList as the list type for the FullDeserializer base. Construction
 * also builds a DeliveryLocationDeserializer and keeps it as a list deserializer for delivery
 * locations. Numeric limits are read with GetLong, the default flag with GetBool, and the custody
 * type with GetEnum.
 */
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using static Meldanix.Unity.Services.MeldanixServices.Formatters.ElementExtensions;

namespace Meldanix.Unity.PhysicalRecords.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Builds repository objects. Custody type falls back to Self when the reply has no usable
    /// value.
    /// </summary>
    internal class RepositoryDeserializer : FullDeserializer<Repository, RepositoryList>
    {
        /// <summary>
        /// The single place that sets the custody fallback passed to GetEnum in Deserialize.
        /// Changing it changes the value every repository gets when the reply gives none.
        /// </summary>
        private const CustodyType DefaultCustodyType = CustodyType.Self;
        /// <summary>
        /// Read-only after construction. It is typed by the list-deserializer interface, which the
        /// DeliveryLocationDeserializer class satisfies through its FullDeserializer base.
        /// </summary>
        private IElementListDeserializer<DeliveryLocation, DeliveryLocationList> DeliveryLocationDeserializer { get; }

        public RepositoryDeserializer(Application application) : base(application)
        {
            // Constructed here once and kept, so every repository deserialized by this instance
            // uses the same delivery-location deserializer.
            DeliveryLocationDeserializer = new DeliveryLocationDeserializer(application);
        }

        public override RepositoryList CreateItemList()
        {
            return new RepositoryList();
        }

        /// <summary>
        /// Field names are read exactly as written and do not match the other readers. UniqueID
        /// comes from "UniqueId" here but from "UniqueID" in the locator reader. The location
        /// description name comes from "LocationDescName", and the four sub-location labels come
        /// from "SubLocation1Name" to "SubLocation4Name".
        /// </summary>
        public override Repository Deserialize(Element element)
        {
            return new Repository(Application)
            {
                ContentsDescription = ElementExtensions.GetString(element, "ContentsDescription"),
                CustodyType = ElementExtensions.GetEnum(element, "CustodyType", DefaultCustodyType),
                Description = ElementExtensions.GetString(element, "Description"),
                ID = ElementExtensions.GetID(element, "ID"),
                LocationDescriptionName = ElementExtensions.GetString(element, "LocationDescName"),
                MaxCheckOutDays = ElementExtensions.GetLong(element, "MaxCheckOutDays"),
                MaximumIsDefault = ElementExtensions.GetBool(element, "MaxIsDefault"),
                Name = ElementExtensions.GetName(element, "Name"),
                Rules = ElementExtensions.GetString(element, "Rules"),
                SubLocation1Name = ElementExtensions.GetString(element, "SubLocation1Name"),
                SubLocation2Name = ElementExtensions.GetString(element, "SubLocation2Name"),
                SubLocation3Name = ElementExtensions.GetString(element, "SubLocation3Name"),
                SubLocation4Name = ElementExtensions.GetString(element, "SubLocation4Name"),
                SubLocationMaxLength = ElementExtensions.GetLong(element, "SubLocationMaxLength"),
                TransferOfCustody = ElementExtensions.GetLong(element, "TransferOfCustody"),
                UniqueID = ElementExtensions.GetString(element, "UniqueId")
            };
        }
    }
}
