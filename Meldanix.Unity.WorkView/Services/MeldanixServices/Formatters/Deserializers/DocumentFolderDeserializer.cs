/*
 * Maps an Element to a DocumentFolder holding its ID, Name and KeyMapID, and supplies an empty
 * DocumentFolderList when several folders are read.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class DocumentFolderDeserializer : FullDeserializer<DocumentFolder, DocumentFolderList>
    {
        public DocumentFolderDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override DocumentFolderList CreateItemList()
        {
            return new DocumentFolderList();
        }

        public override DocumentFolder Deserialize(Element element)
        {
            // KeyMapID goes through GetID, the same reader used for the folder's own ID.
            return new DocumentFolder(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name"),
                KeyMapID = element.GetID("KeyMapID")
            };
        }
    }
}
