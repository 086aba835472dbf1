/*
 * Media data access covering publishers, address maps, settings, event point publishing, external
 * media IDs, the player license key and media items looked up by document or status. Lookups by
 * document return items paired with a long per tuple, so results can be matched back to the
 * document IDs passed in.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Media.Data;

public interface IMediaDataAccess
{
    void InsertAccessToken(MediaAccessToken token);

    MediaPublisherList GetMediaPublisherList();

    MediaPublisherServer GetMediaPublisher(string publisherName);

    MediaAddressMapList GetMediaAddressMapList();

    MediaSettings GetMediaSettings();

    MediaPublisher GetMediaPublisherByUserID(long userID);

    void PublishEventPoints(long mediaID);

    string GetExternalMediaID(string mediaIdentifier);

    /// <summary>
    /// Sets the status along with the external ID and returns nothing, whereas
    /// UpdateExternalMediaID below leaves the status alone and returns a bool.
    /// </summary>
    void UpdateExternalMediaIDAndStatus(string mediaIdentifier, string externalMediaID, long mediaServerType, Meldanix.Common.Core.Media.MediaStatus status);

    bool UpdateExternalMediaID(string mediaIdentifier, string externalMediaID, long mediaServerType);

    string GetMediaPlayerLicenseKey(string playerVersion);

    IEnumerable<Tuple<MediaItem, long>> GetMediaItemsWithDocumentIdForDocumentIds(IEnumerable<long> documentIds);

    void UpdateDocumentStatusForDocumentId(long documentId, Meldanix.DocumentStatus documentStatus);

    /// <summary>
    /// Statuses are passed as long values, not as MediaStatus.
    /// </summary>
    IEnumerable<MediaItem> GetMediaItemsByStatuses(IEnumerable<long> statuses);

    /// <summary>
    /// Same status filter as GetMediaItemsByStatuses, but each item comes paired with a long, as in
    /// the document ID lookup.
    /// </summary>
    IEnumerable<Tuple<MediaItem, long>> GetMediaItemsAndDocIdByStatuses(IEnumerable<long> statuses);

    IEnumerable<MediaItem> GetAllMediaItems();

    /// <summary>
    /// Takes a nullable media ID and returns the document ID as a string, not a long.
    /// </summary>
    string GetDocumentIdForMediaId(long? mediaID);
}
