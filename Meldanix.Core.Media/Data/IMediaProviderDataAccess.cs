/*
 * Reads and updates media provider data through FenteLor data objects: media rows by status, media
 * files, physical platters, providers, item data pages and scheduler jobs. Writes cover external
 * media IDs, media statuses and item data page locations.
 */
namespace Meldanix.Core.Media.Data;

public interface IMediaProviderDataAccess
{
    Meldanix.Data.Legacy.DataObjectList<FenteLor.mpmedia> GetMediaItemsByStatus(long status);

    FenteLor.mpmediafile GetMediaFilesByMediaNum(long mediaNum);

    Meldanix.Data.Legacy.DataObjectList<FenteLor.physicalplatter> GetPhysicalPlatterByDg(long mediaNum);

    /// <summary>
    /// Library name, license key and base URL come back through out parameters. The provider-ID
    /// variant returns three strings as an unnamed tuple instead.
    /// </summary>
    void GetLicenseKeyAndLibraryByDocID(string dataSourceName, long documentID, out string libraryName, out string licenseKey, out string baseURL);

    void GetLicenseKeyAndLibraryByDocTypeID(string dataSourceName, long docTypeID, out string libraryName, out string licenseKey, out string baseURL);

    FenteLor.mpprovider GetMediaProviderByDocTypeID(long docTypeID);

    FenteLor.mpprovider GetMediaProviderByID(long providerID);

    FenteLor.itemdatapage GetItemDataPageByItemNum(long itemNum);

    (string, string, string) GetLicenseKeyAndBaseURLByProviderID(string dataSourceName, long providerID);

    /// <summary>
    /// The status is a raw long here, unlike the MediaStatus used in IMediaDataAccess.
    /// </summary>
    void UpdateExternalMediaIDAndStatus(long mediaNum, string externalMediaID, long status);

    void UpdateMediaStatus(long mediaNum, long status);

    void UpdateExternalMediaID(long mediaNum, string externalMediaID);

    /// <summary>
    /// Sets an item data page's diskgroup number, logical platter number and file path in one call.
    /// </summary>
    void UpdateItemDataPage(long itemNum, long diskGroupNum, long logicalPlatterNum, string filePath);

    Meldanix.Data.Legacy.DataObjectList<FenteLor.schedulerjob> GetSchedulerJobByTaskType(long taskType);
}
