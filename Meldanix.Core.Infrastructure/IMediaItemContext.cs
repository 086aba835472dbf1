using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IMediaItemContext. This interface is used to abstract OpenContext's media item data access down to a series of static queries.
    /// </summary>
    public interface IMediaItemContext
    {
        /// <summary>
        /// Media items can be fetched by numeric ID or by name.
        /// </summary>
        void InsertMediaItem(mpmedia media);

        mpmedia GetMediaItem(long mediaID);

        mpmedia GetMediaItem(string name);

        /// <summary>
        /// Returns the media items that are flagged for cleanup.
        /// </summary>
        IEnumerable<mpmedia> GetMediaItemsThatNeedCleanup();

        /// <summary>
        /// Updates a media file row from the media item context and returns the rows changed.
        /// </summary>
        long UpdateMpMediaFile(mpmediafile mpMediaFile);

        /// <summary>
        /// IDs are bound as an IN clause list so many items load in one query.
        /// </summary>
        IEnumerable<mpmedia> GetMediaItemsByIDs(InClauseList mediaIDs);

        long UpdateMpMedia(mpmedia mpMedia);
    }
}
