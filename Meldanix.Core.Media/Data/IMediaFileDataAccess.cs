/*
 * Media file data access: insert, update, delete and lookups by file ID, media ID or document ID,
 * plus live stream and caption lists.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Media.Data;

public interface IMediaFileDataAccess
{
    /// <summary>
    /// Two insert paths exist: this one returns nothing, while Insert reports a bool. Likewise,
    /// UpdateMediaFile returns nothing while Update returns a long.
    /// </summary>
    void InsertMediaFile(MediaFile mediaFile);

    void UpdateMediaFile(MediaFile mediaFile);

    MediaFile GetMediaFile(long mediaFileID);

    MediaFileList GetMediaFileList(long mediaID);

    MediaFileList GetMediaLiveStreams(long mediaID);

    MediaFileList GetCaptionFileList(long mediaID);

    long GetMediaFileCount(long mediaID);

    bool ValidateMediaFileUser(long mediaID, long userID);

    /// <summary>
    /// Document lookups also take a revision ID; the plural form applies one revision ID to every
    /// document ID in the list.
    /// </summary>
    MediaFileList GetMediaFileListFromDocID(long documentID, long revisionID);

    void CreateEntryForCaptionFile(string mediaIdentifier, Meldanix.Core.Document document);

    bool Insert(MediaFile mpMediaFile);

    long Update(MediaFile mpMediaFile);

    MediaFileList GetMediaFileListFromDocIDs(IEnumerable<long> documentIDs, long revisionID);

    bool Delete(MediaFile mpMediaFile);
}
