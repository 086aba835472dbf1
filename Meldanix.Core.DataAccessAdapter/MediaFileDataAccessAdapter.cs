/*
 * Maps media files between MediaFile domain objects and mpmediafile rows for one data source. It
 * uses an IMediaFileContext for storage and a MediaItemCache to resolve media identifiers to media
 * ids. Writes convert with As and pass the row to the context; reads convert rows back with
 * ConvertTo. Several queries pass the fixed value 4L alongside the media or document id, and two
 * list queries split their results by IsLive after conversion. The factory's one-argument Create
 * supplies a MediaFileContext for the data source and a new MediaItemCache.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Media;
using Meldanix.Core.Media.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    public class MediaFileDataAccessAdapterFactory
        : IMediaFileDataAccessFactory
    {
        public IMediaFileDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, MediaFileContext.Create(dataSourceName), new MediaItemCache());
        }

        public IMediaFileDataAccess Create(string dataSourceName, IMediaFileContext context, MediaItemCache mediaItemCache)
        {
            return new MediaFileDataAccessAdapter(dataSourceName, context, mediaItemCache);
        }
    }

    public class MediaFileDataAccessAdapter : IMediaFileDataAccess
    {
        private string _dataSourceName;
        private IMediaFileContext _context;
        private MediaItemCache _mediaItemCache;

        #region Constructors

        public MediaFileDataAccessAdapter(string dataSourceName, IMediaFileContext context, MediaItemCache mediaItemCache)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _mediaItemCache = mediaItemCache;
        }

        #endregion Constructors

        public void InsertMediaFile(MediaFile mediaFile)
        {
            mpmediafile schemaFile = mediaFile.As<MediaFile, mpmediafile>();
            _context.InsertMediaFile(schemaFile);
        }

        public void UpdateMediaFile(MediaFile mediaFile)
        {
            mpmediafile schemaFile = mediaFile.As<MediaFile, mpmediafile>();
            _context.UpdateMediaFile(schemaFile);
        }

        public Media.Data.MediaFile GetMediaFile(long mediaFileID)
        {
            mpmediafile schemaMPMedia = _context.GetMediaFile(mediaFileID);
            // A missing row returns null before any conversion is attempted.
            if (schemaMPMedia == null)
            {
                return null;
            }

            return schemaMPMedia.ConvertTo<mpmediafile, MediaFile>(_dataSourceName);
        }

        public MediaFileList GetMediaFileList(long mediaID)
        {
            var schemaMPMedia = _context.GetMediaFileList(mediaID, 4L);
            var list = schemaMPMedia.ConvertTo<mpmediafile, MediaFileList>(_dataSourceName);

            // Only files whose IsLive is false are copied into the result. If three files are
            // converted and one is live, two are returned.
            MediaFileList result = new MediaFileList();
            foreach (var file in list)
            {
                if (!file.IsLive)
                {
                    result.Add(file);
                }
            }
            return result;
        }

        public MediaFileList GetMediaLiveStreams(long mediaID)
        {
            var schemaMPMedia = _context.GetMediaLiveStreams(mediaID, 4L);
            var list = schemaMPMedia.ConvertTo<mpmediafile, MediaFileList>(_dataSourceName);

            MediaFileList result = new MediaFileList();

            foreach (var file in list)
            {
                // This mirrors GetMediaFileList: only live files are kept, even though the context
                // query is already named for live streams.
                if (file.IsLive)
                {
                    result.Add(file);
                }
            }
            return result;
        }

        public MediaFileList GetCaptionFileList(long mediaID)
        {
            var schemaMPMedia = _context.GetCaptionFileList(mediaID, 4L);
            // Caption files are returned as converted, with no IsLive filtering.
            return schemaMPMedia.ConvertTo<mpmediafile, MediaFileList>(_dataSourceName);
        }

        public long GetMediaFileCount(long mediaID)
        {
            return _context.GetMediaFileCount(mediaID, 4L);
        }

        public bool ValidateMediaFileUser(long mediaID, long userID)
        {
            bool ret = false;
            // Any non-null result from the context counts as a valid user; the value itself is not
            // inspected.
            if (_context.ValidateMediaFileUser(mediaID, userID) != null)
            {
                ret = true;
            }
            return ret;
        }

        public MediaFileList GetMediaFileListFromDocID(long documentID, long revisionID)
        {
            return _context.GetMediaFileListFromDocID(documentID, revisionID, 4L)
                .ConvertTo<mpmediafile, MediaFileList>(_dataSourceName);
        }

        public void CreateEntryForCaptionFile(string mediaIdentifier, long iD, long latestRevisionID)
        {
            // Starts from a new MediaFile for this data source, converted to a row, and then
            // overwrites the fields a caption entry needs. These are the media id resolved from
            // the identifier through the cache, the item number and revision, the fixed 4L values
            // for format and content type, and the database's current time.
            mpmediafile mp = new MediaFile(_dataSourceName).As<MediaFile, mpmediafile>();
            mp.mpmedianum = _mediaItemCache.GetMediaIDFromMediaIdentifier(_dataSourceName, mediaIdentifier);
            mp.itemnum = iD;
            mp.revisionnum = latestRevisionID;
            mp.mediaformat = 4L;
            mp.mpcontenttype = 4L;
            mp.datemodified = _context.GetDatabaseDateTime();
            // The row goes to InsertMPMedia, not to the InsertMediaFile call that InsertMediaFile
            // uses.
            _context.InsertMPMedia(mp);
        }

        public void CreateEntryForCaptionFile(string mediaIdentifier, Document document)
        {
            // Passes the document's ID and LatestRevisionID to the overload above.
            CreateEntryForCaptionFile(mediaIdentifier, document.ID, document.LatestRevisionID);
        }

        public bool Insert(MediaFile mpMediaFile)
        {
            return this._context.InsertMpMediaFile(mpMediaFile.As<MediaFile, mpmediafile>());
        }

        public long Update(MediaFile mpMediaFile)
        {
            return this._context.UpdateMpMediaFile(mpMediaFile.As<MediaFile, mpmediafile>());
        }

        public MediaFileList GetMediaFileListFromDocIDs(System.Collections.Generic.IEnumerable<long> documentIDs, long revisionID)
        {
            // All document ids go into one InClauseList, so one query covers the whole set with a
            // single revision id.
            InClauseList list = new InClauseList(documentIDs);
            return this._context.GetMediaFileListFromDocIDs(list, revisionID, 4L)
                .ConvertTo<mpmediafile, MediaFileList>(_dataSourceName);
        }

        public bool Delete(MediaFile mpMediaFile)
        {
            // True when the context reports more than zero rows deleted.
            return this._context.DeleteMpMediaFile(mpMediaFile.As<MediaFile, mpmediafile>()) > 0;
        }
    }
}
