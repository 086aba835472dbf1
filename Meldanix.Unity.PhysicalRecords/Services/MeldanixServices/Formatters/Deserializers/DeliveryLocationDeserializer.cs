/*
 * Maps one reply element to a new DeliveryLocation bound to the application given at construction.
 * It also names DeliveryLocationList as the list type that the FullDeserializer base is
 * parameterized on. The application reaches the inherited Application property through the base
 * constructor.
 */
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using static Meldanix.Unity.Services.MeldanixServices.Formatters.ElementExtensions;

namespace Meldanix.Unity.PhysicalRecords.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Reads a delivery location from its "ID" and "Name" fields.
    /// </summary>
    internal class DeliveryLocationDeserializer : FullDeserializer<DeliveryLocation, DeliveryLocationList>
    {
        public DeliveryLocationDeserializer(Application application) : base(application)
        {
        }

        public override DeliveryLocationList CreateItemList()
        {
            return new DeliveryLocationList();
        }

        /// <summary>
        /// Each call returns a fresh object. The ID and Name are read through GetID and GetName
        /// rather than as plain strings.
        /// </summary>
        public override DeliveryLocation Deserialize(Element element)
        {
            return new DeliveryLocation(Application)
            {
                ID = ElementExtensions.GetID(element, "ID"),
                Name = ElementExtensions.GetName(element, "Name"),
            };
        }
    }
}
