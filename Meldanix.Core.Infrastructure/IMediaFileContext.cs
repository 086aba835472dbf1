/*
 * Declares mpmediafile reads and writes keyed by media file ID, by media ID plus caption, or by
 * document and revision IDs. A multi-document variant takes an InClauseList. The interface also
 * declares a user check that returns itemdata and a read of the database clock.
 */
using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IMediaFileContext. This interface is used to abstract OpenContext' MediaFile data access layer down to a series of static queries.
    /// </summary>
    public interface IMediaFileContext
    {
        void InsertMediaFile(mpmediafile mpMediaFile);

        void UpdateMediaFile(mpmediafile mpMediaFile);

        mpmediafile GetMediaFile(long mediaFileID);

        IEnumerable<mpmediafile> GetMediaFileList(long mediaID, long caption);

        IEnumerable<mpmediafile> GetMediaLiveStreams(long mediaID, long caption);

        IEnumerable<mpmediafile> GetCaptionFileList(long mediaID, long caption);

        long GetMediaFileCount(long mediaID, long caption);

        itemdata ValidateMediaFileUser(long mediaID, long userID);

        IEnumerable<mpmediafile> GetMediaFileListFromDocID(long documentID, long revisionID, long caption);

        void InsertMPMedia(mpmediafile mpMediaFile);

        System.DateTime GetDatabaseDateTime();

        /// <summary>
        /// Returns bool, while InsertMediaFile and InsertMPMedia above take the same mpmediafile
        /// type and return void. The update and delete below return long.
        /// </summary>
        bool InsertMpMediaFile(mpmediafile mpMediaFile);

        long UpdateMpMediaFile(mpmediafile mpMediaFile);

        long DeleteMpMediaFile(mpmediafile mpMediaFile);

        IEnumerable<mpmediafile> GetMediaFileListFromDocIDs(InClauseList documentIDs, long revisionID, long caption);
    }
}
