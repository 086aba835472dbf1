/*
 * Builds an EISMessageItem from a reply element, setting only ID and Name; the message payload is
 * fetched separately by ID when GetMessageData is called.
 */
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
namespace Meldanix.Unity.EnterpriseIntegrationServer.Services.MeldanixServices.Formatters.Deserializers
{
    internal class EISMessageItemDeserializer : ItemDeserializer<EISMessageItem>
    {
        public EISMessageItemDeserializer(Application application) : base(application) { }
        public override EISMessageItem Deserialize(Element element)
        {
            return new EISMessageItem(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name"),
            };
        }
    }
}
