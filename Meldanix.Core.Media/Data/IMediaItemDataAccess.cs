/*
 * Inserts, updates and fetches media items by ID, name or a list of IDs, and lists items that need
 * cleanup.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Media.Data;

public interface IMediaItemDataAccess
{
    void InsertMediaItem(MediaItem media);

    MediaItem GetMediaItem(long mediaID);

    MediaItem GetMediaItem(string name);

    MediaItemList GetMediaItemsThatNeedCleanup();

    /// <summary>
    /// This overload takes a MediaFile, not a MediaItem like the other Update.
    /// </summary>
    long Update(MediaFile mpMediaFile);

    MediaItemList GetMediaItemsByIDs(IEnumerable<long> mediaIDs);

    long Update(MediaItem mpMedia);
}
