/*
 * Offers document type data objects through a property and through GetAllDocumentTypeDataObjects,
 * and looks up the icon ID for a document type ID.
 */
namespace Meldanix.Common.Core.Data
{
    public interface IDocumentTypeProviderDataAccess
    {
        System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Data.IDocumentTypeDataObject> DocumentTypeDataObjects { get; }
        System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Data.IDocumentTypeDataObject> GetAllDocumentTypeDataObjects();
        long GetIconIDForDocumentTypeID(long iD);
    }
}
