/*
 * Offers document type group data objects in two ways: through the DocumentTypeGroupDataObjects
 * property and through GetAllDocumentTypeGroupDataObjects.
 */
namespace Meldanix.Common.Core.Data
{
    public interface IDocumentTypeGroupProviderDataAccess
    {
        System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Data.IDocumentTypeGroupDataObject> DocumentTypeGroupDataObjects { get; }
        System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Data.IDocumentTypeGroupDataObject> GetAllDocumentTypeGroupDataObjects();
    }
}
