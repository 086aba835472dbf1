/*
 * Maps one Element to an Application item that holds only its ID and Name, and supplies a new,
 * empty ApplicationList when a collection is needed.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class ApplicationDeserializer : FullDeserializer<Application, ApplicationList>
    {
        public ApplicationDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override ApplicationList CreateItemList()
        {
            return new ApplicationList();
        }

        public override Application Deserialize(Element element)
        {
            // The inner Application argument is the inherited property; the outer Application is
            // the item type being built.
            return new Application(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name")
            };
        }
    }
}
