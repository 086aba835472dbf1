/*
 * Reads and writes mpmediafile rows, the files or renditions that belong to a media item, through
 * a DatabaseContext, plus one lookup that joins to itemdata. Callers get an instance through the
 * static Create overloads, which wrap either a new DatabaseContext built from a data source name
 * or one they pass in. Each lookup uses a query template built once in a static readonly field and
 * shared by all instances, and call arguments fill its Value placeholders in order. Several
 * lookups take a caption value that is compared with MPCONTENTTYPE, either to leave that content
 * type out or, for caption lists, to keep only it.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class MediaFileContext : IMediaFileContext
    {
        /// <summary>
        /// Every method in this class goes through this context; it is assigned once in the
        /// constructor.
        /// </summary>
        private DatabaseContext _context;

        internal MediaFileContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Create a MediaFileContext with a default database instance context
        /// </summary>
        /// <param name="dataSourceName">Data source name </param>
        /// <returns>return MediaFileContext with default database instance context</returns>
        public static IMediaFileContext Create(string dataSourceName)
        {
            DatabaseContext context = new DatabaseContext(dataSourceName);
            return Create(context);
        }

        /// <summary>
        /// Create a MediaFileContext
        /// </summary>
        /// <param name="context">Database context</param>
        /// <returns>MediaFileContext context</returns>
        public static IMediaFileContext Create(DatabaseContext context)
        {
            return new MediaFileContext(context);
        }

        /// <summary>
        /// This method inserts mediafile (rendition) record into the database.
        /// </summary>
        /// <param name="mpMediaFile">Media file object</param>
        public void InsertMediaFile(mpmediafile mpMediaFile)
        {
            // The bool that Insert returns is dropped here, while InsertMpMediaFile makes the same
            // call and hands the bool back.
            _context.Insert(mpMediaFile, false);
        }

        ///<inheritdoc>
        public void UpdateMediaFile(mpmediafile mpMediaFile)
        {
            _context.Update(mpMediaFile);
        }

        private static readonly IQuery _mediaFileLookup = Select.From<mpmediafile>()
                 .Where.Column(mpmediafile.Columns.MPMEDIAFILENUM).Equals.Value
                 .EndQuery;

        ///<inheritdoc>
        public mpmediafile GetMediaFile(long mediaFileID)
        {

            return _context.Execute(_mediaFileLookup, mediaFileID)
            .Select(x => x.GetDataObject<mpmediafile>())
            .FirstOrDefault();

        }

        /// <summary>
        /// Sorts newest first by DATEMODIFIED, and the second placeholder is the content type to
        /// leave out, so the caption argument removes files of that type.
        /// </summary>
        private static readonly IQuery _mediaFileLookupByMediaID = Select.From<mpmediafile>()
                 .Where.Column(mpmediafile.Columns.MPMEDIANUM).Equals.Value
                 .And.Column(mpmediafile.Columns.MPCONTENTTYPE).NotEquals.Value
                 .OrderDescendingBy.Column(mpmediafile.Columns.DATEMODIFIED)
                 .EndQuery;

        ///<inheritdoc> 
        public IEnumerable<mpmediafile> GetMediaFileList(long mediaID, long caption)
        {

            return _context.Execute(_mediaFileLookupByMediaID, mediaID, caption)
          .Select(x => x.GetDataObject<mpmediafile>());

        }

        public IEnumerable<mpmediafile> GetMediaLiveStreams(long mediaID, long caption)
        {

            // Runs the same query with the same arguments as GetMediaFileList, so both methods
            // return the same rows.
            return _context.Execute(_mediaFileLookupByMediaID, mediaID, caption)
          .Select(x => x.GetDataObject<mpmediafile>());

        }

        /// <summary>
        /// Mirrors the previous template with Equals instead of NotEquals on MPCONTENTTYPE, so only
        /// files of the given content type come back, newest first.
        /// </summary>
        private static readonly IQuery _captionFileLookupByMediaID = Select.From<mpmediafile>()
                 .Where.Column(mpmediafile.Columns.MPMEDIANUM).Equals.Value
                 .And.Column(mpmediafile.Columns.MPCONTENTTYPE).Equals.Value
                 .OrderDescendingBy.Column(mpmediafile.Columns.DATEMODIFIED)
                 .EndQuery;

        ///<inheritdoc> 
        public IEnumerable<mpmediafile> GetCaptionFileList(long mediaID, long caption)
        {
            return _context.Execute(_captionFileLookupByMediaID, mediaID, caption)
          .Select(x => x.GetDataObject<mpmediafile>());
        }

        /// <summary>
        /// Counts ITEMNUM over one media item's files, skipping rows whose ITEMNUM is 0 and rows of
        /// the given content type. For example, files with ITEMNUM 5, 0 and 7, where the 7 row has
        /// the excluded type, give a count of 1.
        /// </summary>
        private static readonly IQuery getMediaFileCount = Select
                .Columns(FunctionExtensions.SQLCountOf(mpmediafile.Columns.ITEMNUM))
                .From<mpmediafile>()
                .Where.Column(mpmediafile.Columns.MPMEDIANUM).Equals.Value
                .And.Column(mpmediafile.Columns.ITEMNUM).NotEquals.ConstantValue(0)
                .And.Column(mpmediafile.Columns.MPCONTENTTYPE).NotEquals.Value
            .EndQuery;

        /// <summary>
        /// This method returns count of mediafile
        /// </summary>
        /// <param name="mediaID">parent media item id</param>
        /// <param name="caption">media file type caption or non-caption.</param>
        /// <returns>media file count.</returns>
        public long GetMediaFileCount(long mediaID, long caption)
        {
            // Reads the ITEMNUM count from the single aggregate row the query returns.
            return _context.Execute(getMediaFileCount, mediaID, caption).FirstOrDefault().GetSqlCount(mpmediafile.Columns.ITEMNUM).Value;
        }

        /// <summary>
        /// Joins itemdata to mpmediafile on ITEMNUM and keeps rows where the file belongs to the
        /// given media and the item's USERNUM is the given user.
        /// </summary>
        private static readonly IQuery _mediaDocumentLookupByUser = Select.From<itemdata>()
                        .InnerJoin<mpmediafile>().On
                        .Column(itemdata.Columns.ITEMNUM).Equals.Column(mpmediafile.Columns.ITEMNUM)
                        .Where.Column(mpmediafile.Columns.MPMEDIANUM).Equals.Value
                        .And.Column(itemdata.Columns.USERNUM).Equals.Value
                        .EndQuery;

        ///<inheritdoc>
        public itemdata ValidateMediaFileUser(long mediaID, long userID)
        {
            // Returns the first matching itemdata, or the default value when no item linked to
            // that media has the given user number.
            return _context.Execute(_mediaDocumentLookupByUser, mediaID, userID)
            .Select(x => x.GetDataObject<itemdata>())
            .FirstOrDefault();
        }

        /// <summary>
        /// Selects files made from one document revision, with ITEMNUM as the document number and
        /// REVISIONNUM as the revision, leaving out the given content type.
        /// </summary>
        private static readonly IQuery _mediaLookupByDocumentID = Select.From<mpmediafile>()
                        .Where.Column(mpmediafile.Columns.ITEMNUM).Equals.Value
                        .And.Column(mpmediafile.Columns.REVISIONNUM).Equals.Value
                        .And.Column(mpmediafile.Columns.MPCONTENTTYPE).NotEquals.Value
                        .EndQuery;

        ///<inheritdoc>
        public IEnumerable<mpmediafile> GetMediaFileListFromDocID(long documentID, long revisionID, long caption)
        {

            return _context.Execute(_mediaLookupByDocumentID, documentID, revisionID, caption)
          .Select(x => x.GetDataObject<mpmediafile>());

        }

        ///<inheritdoc>
        public DateTime GetDatabaseDateTime()
        {
            // Uses the database's current time instead of the local clock; .DateTime drops the
            // offset, so 10:00 at +02:00 becomes a plain 10:00 with no zone.
            return _context.GetDatabaseDateTimeOffset().DateTime;
        }

        ///<inheritdoc>
        public void InsertMPMedia(mpmediafile mpMediaFile)
        {
            _context.Insert(mpMediaFile, false);
        }

        ///<inheritdoc>
        public bool InsertMpMediaFile(mpmediafile mpMediaFile)
        {
            return _context.Insert(mpMediaFile, false);
        }

        ///<inheritdoc>
        public long UpdateMpMediaFile(mpmediafile mpMediaFile)
        {
            return _context.Update(mpMediaFile);
        }

        ///<inheritdoc>
        public long DeleteMpMediaFile(mpmediafile mpMediaFile)
        {
            return _context.Delete(mpMediaFile);
        }

        /// <summary>
        /// Applies the same filter as the single-document lookup but matches ITEMNUM against a list
        /// through In.Values, so the first argument must be an InClauseList.
        /// </summary>
        private static readonly IQuery _mediaLookupByDocumentIDs = Select.From<mpmediafile>()
                        .Where.Column(mpmediafile.Columns.ITEMNUM).In.Values
                        .And.Column(mpmediafile.Columns.REVISIONNUM).Equals.Value
                        .And.Column(mpmediafile.Columns.MPCONTENTTYPE).NotEquals.Value
                        .EndQuery;

        ///<inheritdoc>
        public IEnumerable<mpmediafile> GetMediaFileListFromDocIDs(InClauseList documentIDs, long revisionID, long caption)
        {

            return _context.Execute(_mediaLookupByDocumentIDs, documentIDs, revisionID, caption)
          .Select(x => x.GetDataObject<mpmediafile>());

        }
    }
}
