using System.Collections.Generic;

using Meldanix.Core.Media.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy.Extensions;
namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Adapter that turns stored media rows into MediaItem objects and writes MediaItem and
    /// MediaFile changes back through the injected context.
    /// </summary>
    internal class MediaItemDataAccessAdapter : IMediaItemDataAccess
    {

        private string _dataSourceName;
        private IMediaItemContext _context;

        internal MediaItemDataAccessAdapter(string dataSource, IMediaItemContext context)
        {
            _dataSourceName = dataSource;
            _context = context;
        }

        #region IMediaItemDataAccess Members

        /// <summary>
        /// Retrieves a MediaItem from the database
        /// </summary>
        /// <param name="mediaID">Media object id</param>
        /// <returns></returns>
        public MediaItem GetMediaItem(long mediaID)
        {
            var result = _context.GetMediaItem(mediaID);

            // A missing id gives null rather than an exception, so callers must check the result.
            if (result == null)
                return null;

            return result.ConvertTo<mpmedia, MediaItem>(_dataSourceName);
        }

        /// <summary>
        /// Retrieves a MediaItem from the database
        /// </summary>
        /// <returns></returns>
        public MediaItem GetMediaItem(string name)
        {
            var result = _context.GetMediaItem(name);
            if (result == null)
                return null;

            return result.ConvertTo<mpmedia, MediaItem>(_dataSourceName);
        }

        public MediaItemList GetMediaItemsByIDs(IEnumerable<long> mediaIDs)
        {
            // The ids are wrapped for an IN clause; duplicate or empty input is passed on as
            // given.
            IEnumerable<mpmedia> result = _context.GetMediaItemsByIDs(new InClauseList(mediaIDs));
            // Null from the context is passed through as null instead of an empty list.
            if (result == null)
                return null;

            return result.ConvertTo<mpmedia, MediaItemList>(_dataSourceName);
        }

        /// <summary>
        /// Always returns a list, possibly empty, and never null.
        /// </summary>
        public MediaItemList GetMediaItemsThatNeedCleanup()
        {
            var result = new MediaItemList();
            foreach (mpmedia item in _context.GetMediaItemsThatNeedCleanup())
            {
                result.Add(new MediaItem(_dataSourceName, item));
            }
            return result;
        }

        /// <summary>
        /// Inserts a Media object into the database
        /// </summary>
        /// <param name="media"></param>
        public void InsertMediaItem(MediaItem media)
        {
            mpmedia row = media.As<MediaItem, mpmedia>();

            _context.InsertMediaItem(row);
        }

        /// <summary>
        /// This method will update the mpmediafile element in the database
        /// </summary>
        /// <param name="mpMediaFile"></param>
        /// <returns></returns>
        public long Update(MediaFile mpMediaFile)
        {
            // Returns whatever count or id the context reports for the update.
            return _context.UpdateMpMediaFile(mpMediaFile.As<MediaFile, mpmediafile>());
        }

        /// <summary>
        /// This method will update the mpmedia element in the database
        /// </summary>
        /// <param name="mpMedia"></param>
        /// <returns></returns>
        public long Update(MediaItem mpMedia)
        {
            return _context.UpdateMpMedia(mpMedia.As<MediaItem, mpmedia>());
        }
        #endregion
    }
}
