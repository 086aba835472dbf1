/*
 * Turns one response element into a LocatorCheckOut bound to the application given at
 * construction; PhysicalRecordsServiceAccess creates one of these for each check-out response it
 * reads.
 */
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using static Meldanix.Unity.Services.MeldanixServices.Formatters.ElementExtensions;

namespace Meldanix.Unity.PhysicalRecords.Services.MeldanixServices.Formatters.Deserializers
{
    internal class LocatorCheckOutDeserializer : IElementDeserializer<LocatorCheckOut>
    {
        public Application Application { get; }
        internal LocatorCheckOutDeserializer(Application application)
        {
            Application = application;
        }

        public LocatorCheckOut Deserialize(Element element)
        {
            // The element keys are the service's names and differ from the property names:
            // "CheckOutUser" fills CheckedOutUserID and "PosessionUser" fills UserWithPosessionID,
            // so both sides must change together. Status passes CheckedIn to GetEnum as its
            // fallback.
            return new LocatorCheckOut(Application)
            {
                CheckedOutDate = ElementExtensions.GetDateTime(element, "CheckOutDate"),
                CheckedOutUserID = ElementExtensions.GetID(element, "CheckOutUser"),
                DeliveryLocationID = ElementExtensions.GetID(element, "DeliveryLocation"),
                DocumentID = ElementExtensions.GetID(element, "DocID"),
                ExpectedReturnDate = ElementExtensions.GetDateTime(element, "ReturnDate"),
                Reason = ElementExtensions.GetString(element,"Reason"),
                Status = ElementExtensions.GetEnum(element, "Status", LocatorCheckOutStatus.CheckedIn),
                UniqueID = ElementExtensions.GetString(element,"UniqueID"),
                UserWithPosessionID = ElementExtensions.GetID(element, "PosessionUser"),
            };
        }
    }
}
