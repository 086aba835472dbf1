/*
 * Builds a ClientFilterQuery from one Element. It first makes a Filter from the element's ID, Name
 * and ClassID, then wraps that Filter in the query and copies the filter ID, base object class,
 * base object ID and class ID onto the query.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Types;
    using Unity.Services.MeldanixServices.Formatters;

    internal class ClientFilterQueryDeserializer : IElementDeserializer<ClientFilterQuery>
    {
        private Meldanix.Unity.Application Application { get; }

        public ClientFilterQueryDeserializer(Meldanix.Unity.Application application)
        {
            Application = application;
        }

        public ClientFilterQuery Deserialize(Element element)
        {
            var filterID = element.GetID("ID");
            var filterName = element.GetName("Name");
            var filterClassID = element.GetID("ClassID");
            Filter filter = new Filter(Application, filterID, filterName, filterClassID);

            // BaseObjectId is read with GetRequestProperty, using 0L as the default, unlike the
            // GetID reads around it.
            return new ClientFilterQuery(Application, filter)
            {
                FilterID = element.GetID("ID"),
                BaseObjectClassID = element.GetID("BaseObjectClassId"),
                BaseObjectID = element.GetRequestProperty("BaseObjectId", 0L),
                ClassID = element.GetID("ClassID")

            };
        }
    }
}
