/*
 * Declares provider-side media queries: lookups by status or media number, platter and page
 * lookups, and provider and license data by document or document type ID. It also declares
 * single-field updates to media status and external ID, an update of an item page's disk group,
 * platter and file path, and scheduler jobs by task type.
 */
using FenteLor;
namespace Meldanix.Core.Infrastructure
{
    using System.Collections.Generic;
    using Meldanix.Data.StaticQuery;
    using FenteLor;

    /// <summary>
    /// MediaProviderContext interface.
    /// </summary>
    public interface IMediaProviderContext
    {
        IEnumerable<AggregateDataObject> MediaQueryByStatus(long status);

        mpmediafile MediaFileQueryByMediaNum(long mediaNum);

        IEnumerable<physicalplatter> PhysicalPlatterQueryBydgNum(long diskGroupNum);

        itemdatapage ItemdataQueryBydgNum(long itemNum);

        AggregateDataObject QueryUserLicenseKeyAndProviderLibraryByDocID(long documentID);

        mpprovider QueryProviderByDocTypeID(long docTypeID);

        mpprovider QueryProviderByID(long providerID);

        AggregateDataObject QueryUserLicenseKeyAndProviderLibraryByDocTypeID(long docTypeID);

        /// <summary>
        /// Parameter order puts mediaNum last, after the values being written.
        /// </summary>
        long QueryUpdateMediaExternalIDAndStatus(string externalMediaID, long status, long mediaNum);

        long QueryUpdateMediaStatus(long status, long mediaNum);

        long QueryUpdateExternalMediaID(string externalMediaID, long mediaNum);

        long QueryUpdateItemDataPage(long diskGroupNum, long logicalPlatterNum, string filePath, long itemNum);

        IEnumerable<schedulerjob> GetSchedulerJobForTaskType(long taskType);
    }
}
