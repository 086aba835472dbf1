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
        private const CustodyType DefaultCustodyType = CustodyType.Self;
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

        public override Repository Deserialize(Element element)
        {
            return new Repository(Application)
            {
                ContentsDescription = GetString(element, "ContentsDescription"),
                CustodyType = GetEnum(element, "CustodyType", DefaultCustodyType),
                Description = GetString(element, "Description"),
                ID = GetID(element, "ID"),
                LocationDescriptionName = GetString(element, "LocationDescName"),
                MaxCheckOutDays = GetLong(element, "MaxCheckOutDays"),
                MaximumIsDefault = GetBool(element, "MaxIsDefault"),
                Name = GetName(element, "Name"),
                Rules = GetString(element, "Rules"),
                SubLocation1Name = GetString(element, "SubLocation1Name"),
                SubLocation2Name = GetString(element, "SubLocation2Name"),
                SubLocation3Name = GetString(element, "SubLocation3Name"),
                SubLocation4Name = GetString(element, "SubLocation4Name"),
                SubLocationMaxLength = GetLong(element, "SubLocationMaxLength"),
                TransferOfCustody = GetLong(element, "TransferOfCustody"),
                UniqueID = GetString(element, "UniqueId")
            };
        }
    }
}
