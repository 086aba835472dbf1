/*
 * Returns scan bar code document types, either unfiltered or for one scan bar code process ID.
 */
using Meldanix.Core.Batch;

namespace Meldanix.Core.Data {
    public interface IScanBarCodeDocumentTypeDataAccess{
        ScanBarCodeDocumentTypeList GetScanBarCodeDocumentTypes();

        ScanBarCodeDocumentTypeList GetScanBarCodeDocumentTypesForScanBarCodeProcess(long id);
    }

}
