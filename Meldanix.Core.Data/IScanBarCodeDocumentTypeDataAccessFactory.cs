/*
 * Factory returning an IScanBarCodeDocumentTypeDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IScanBarCodeDocumentTypeDataAccessFactory
    {
        IScanBarCodeDocumentTypeDataAccess Create(string datasourceName);
    }
}
