/*
 * Declares media data operations keyed by a numeric media or document ID, or by a string media
 * identifier. They cover publisher, address map and settings reads, and external-ID and status
 * updates. There is also a player license lookup by version string, plus item queries that take an
 * InClauseList of statuses or document IDs.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IMediaContext. This interface is used to abstract OpenContext's media data access down to a series of static queries.
    /// </summary>
    public interface IMediaContext
    {
        void InsertAccessToken(mpaccesstoken token);

        IEnumerable<mppublishserver> GetMediaPublisherList();

        mppublishserver GetMediaPublisher(string publisherName);

        IEnumerable<mpaddressmap> GetMediaAddressMapList();

        mpsettings GetMediaSettings();

        mppublisher GetMediaPublisherByUserID(long userID);

        void PublishEventPoints(long mediaID);

        mpmedia GetExternalMediaID(string mediaIdentifier);

        /// <summary>
        /// Unlike UpdateExternalMediaID below, this variant also sets a status and returns nothing.
        /// </summary>
        void UpdateExternalMediaIDAndStatus(string mediaIdentifier, string externalMediaID, long mediaServerType, long status);

        long UpdateExternalMediaID(string mediaIdentifier, string externalMediaID, long mediaServerType);

        mpviewerlicense GetMediaPlayerLicenseKey(string playerVersion);

        IEnumerable<AggregateDataObject> GetMediaItemsWithDocumentIdForDocumentIds(long caption, InClauseList documentIDs);

        void UpdateDocumentStatusForDocumentId(long documentId, long documentStatus);

        IEnumerable<mpmedia> GetMediaItemsByStatuses(InClauseList statuses);

        IEnumerable<AggregateDataObject> GetMediaItemsAndDocIdByStatuses(InClauseList statuses);

        IEnumerable<mpmedia> GetAllMediaItems();

        long GetDocumentIdForMediaId(long mediaID, long caption);
    }
}
