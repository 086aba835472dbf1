/*
 * Maps an Element to a FullTextCatalog with only its ID and Name, and supplies an empty
 * FullTextCatalogList when several catalogs are read.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class FullTextCatalogDeserializer : FullDeserializer<FullTextCatalog, FullTextCatalogList>
    {
        public FullTextCatalogDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override FullTextCatalogList CreateItemList()
        {
            return new FullTextCatalogList();
        }

        public override FullTextCatalog Deserialize(Element element)
        {
            // Any other properties on the element are left unread.
            return new FullTextCatalog(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name")
            };
        }
    }
}
