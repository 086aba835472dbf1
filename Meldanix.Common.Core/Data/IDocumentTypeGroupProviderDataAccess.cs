namespace Meldanix.Common.Core.Data
{
    public interface IDocumentTypeGroupProviderDataAccess
    {
        System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Data.IDocumentTypeGroupDataObject> DocumentTypeGroupDataObjects { get; set; }
        System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Data.IDocumentTypeGroupDataObject> GetAllDocumentTypeGroupDataObjects();
    }
}
