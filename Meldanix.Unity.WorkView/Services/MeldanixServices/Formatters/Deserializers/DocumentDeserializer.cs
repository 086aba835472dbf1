/*
 * Maps an Element to a Document carrying its stored date, document date, type, ID, latest revision
 * and name. CreateItemList gives an empty DocumentList.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class DocumentDeserializer : FullDeserializer<Document, DocumentList>
    {
        public DocumentDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override DocumentList CreateItemList()
        {
            return new DocumentList();
        }

        public override Document Deserialize(Element element)
        {
            // Two keys differ from their property names: DocumentTypeID comes from "DocumentType"
            // and LatestAllowedRevisionID from "LatestRevisionID". Both dates are read with
            // GetDateTime rather than a nullable getter.
            return new Document(Application)
            {
                DateStored = element.GetDateTime("DateStored"),
                DocumentDate = element.GetDateTime("DocumentDate"),
                DocumentTypeID = element.GetID("DocumentType"),
                ID = element.GetID("ID"),
                LatestAllowedRevisionID = element.GetID("LatestRevisionID"),
                Name = element.GetName("Name")
            };
        }
    }
}
