/*
 * Builds a Request for the given application from one reply element. Unlike the
 * FullDeserializer-based readers, it implements only IElementDeserializer, so it has no
 * CreateItemList and yields single items.
 */
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using static Meldanix.Unity.Services.MeldanixServices.Formatters.ElementExtensions;

namespace Meldanix.Unity.PhysicalRecords.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Reads only the request's ID and status; the status falls back to Pending.
    /// </summary>
    internal class RequestDeserializer : IElementDeserializer<Request>
    {
        public Application Application { get; }

        public RequestDeserializer(Application application)
        {
            Application = application;
        }

        /// <summary>
        /// Returns a new Request on each call. Properties other than ID and Status keep whatever
        /// the Request type sets by default.
        /// </summary>
        public Request Deserialize(Element element)
        {
            return new Request(Application)
                         {
                             ID = ElementExtensions.GetID(element, "ID"),
                             Status = ElementExtensions.GetEnum(element, "Status", RequestStatus.Pending)
                         };
        }
    }
}
