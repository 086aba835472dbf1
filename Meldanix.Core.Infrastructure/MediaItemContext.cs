/*
 * Reads and updates mpmedia rows, the parent media items that own mpmediafile rows, through a
 * DatabaseContext that the static Create overloads either build or receive. Items can be fetched
 * by number, by MPMEDIAID, by a list of numbers, or as the set whose files have a nonzero
 * CLEANUPSTATUS. Query templates live in static fields built once and shared by all instances, and
 * call arguments fill the Value placeholders in order.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class MediaItemContext : IMediaItemContext
    {
        private DatabaseContext _context;

        internal MediaItemContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Create a MediaItemContext with a default database instance context
        /// </summary>
        /// <param name="dataSourceName">Data source name </param>
        /// <returns>return MediaItemContext with default database instance context</returns>
        public static IMediaItemContext Create(string dataSourceName)
        {
            DatabaseContext context = new DatabaseContext(dataSourceName);
            return Create(context);
        }

        /// <summary>
        /// Create a MediaItemContext
        /// </summary>
        /// <param name="context">Database context</param>
        /// <returns>MediaItemContext context</returns>
        public static IMediaItemContext Create(DatabaseContext context)
        {
            return new MediaItemContext(context);
        }

        ///<inheritdoc>
        public void InsertMediaItem(mpmedia media)
        {
            _context.Insert(media, false);
        }

        private static readonly IQuery _mediaLookupByID = Select.From<mpmedia>()
                         .Where.Column(mpmedia.Columns.MPMEDIANUM).Equals.Value
                         .EndQuery;

        ///<inheritdoc>
        public mpmedia GetMediaItem(long mediaID)
        {

            return _context.Execute(_mediaLookupByID, mediaID)
            .Select(x => x.GetDataObject<mpmedia>())
            .FirstOrDefault();

        }

        /// <summary>
        /// Matches on the string MPMEDIAID column instead of the numeric MPMEDIANUM used by the
        /// overload above; if several rows share the value, the first one returned wins.
        /// </summary>
        private static readonly IQuery _mediaLookupByName = Select.From<mpmedia>()
                        .Where.Column(mpmedia.Columns.MPMEDIAID).Equals.Value
                        .EndQuery;

        ///<inheritdoc>
        public mpmedia GetMediaItem(string name)
        {

            return _context.Execute(_mediaLookupByName, name)
            .Select(x => x.GetDataObject<mpmedia>())
            .FirstOrDefault();

        }

        /// <summary>
        /// Joins each media item to its files and keeps those with any file whose CLEANUPSTATUS is
        /// not 0; Distinct makes a media item with three such files appear only once.
        /// </summary>
        private static IQuery _mediaQueryNeedsCleanup = Select.Distinct.From<mpmedia>()
                .InnerJoin<mpmediafile>().On
                .Column(mpmedia.Columns.MPMEDIANUM).Equals.Column(mpmediafile.Columns.MPMEDIANUM)
                .Where.Column(mpmediafile.Columns.CLEANUPSTATUS).NotEquals.ConstantValue(0)
                .EndQuery;

        ///<inheritdoc>
        public IEnumerable<mpmedia> GetMediaItemsThatNeedCleanup()
        {

            return _context.Execute(_mediaQueryNeedsCleanup)
          .Select(x => x.GetDataObject<mpmedia>());

        }

        ///<inheritdoc>
        public long UpdateMpMediaFile(mpmediafile mpMediaFile)
        {
            // Writes an mpmediafile row, not an mpmedia row, through the same Update call that
            // MediaFileContext uses.
            return _context.Update(mpMediaFile);
        }

        /// <summary>
        /// Matches MPMEDIANUM against every value in the InClauseList, and numbers with no matching
        /// row are simply missing from the result.
        /// </summary>
        private static readonly IQuery _mediaLookupByIDs = Select.From<mpmedia>()
                         .Where.Column(mpmedia.Columns.MPMEDIANUM).In.Values
                         .EndQuery;

        ///<inheritdoc>
        public IEnumerable<mpmedia> GetMediaItemsByIDs(InClauseList mediaIDs)
        {

            return _context.Execute(_mediaLookupByIDs, mediaIDs)
          .Select(x => x.GetDataObject<mpmedia>());

        }

        ///<inheritdoc>
        public long UpdateMpMedia(mpmedia mpMedia)
        {
            return _context.Update(mpMedia);
        }
    }
}
