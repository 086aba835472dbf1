using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using StaticQuery = Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Data access for media publishing: each method runs one of the static queries below against
    /// the wrapped database context and maps rows to schema objects. Single-row lookups return the
    /// first row found or null, and they do not check whether more than one row matched.
    /// </summary>
    public class MediaContext : IMediaContext
    {
        #region Private Members

        /// <summary>
        /// Holds the connection wrapper that every method runs through. It is set once by the
        /// constructor and never replaced.
        /// </summary>
        private DatabaseContext _context;

        #endregion

        #region Static Queries

        /// <summary>
        /// A query to gets all the media publishers
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _mediaPublisherQuery =
            StaticQuery.Select
                .From<mppublishserver>()
                    .OrderAscendingBy.Column(mppublishserver.Columns.MPDISPLAYNAME)
                .EndQuery;
        /// <summary>
        /// A static query to gets the media publisher based on the publisher name
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _mediaPublisherByName =
            StaticQuery.Select
                .From<mppublishserver>()
                    .Where.Column(mppublishserver.Columns.MPPUBLISHSERVERNAME).Equals.Value
                .EndQuery;
        /// <summary>
        /// A static query to gett all address map
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _mediaAddressMapQuery =
            StaticQuery.Select
                .From<mpaddressmap>()
                .EndQuery;
        /// <summary>
        /// A static query to get all media settings
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _mediaSettingsQuery =
            StaticQuery.Select
                .From<mpsettings>()
                .EndQuery;
        /// <summary>
        /// A static query to get a media publisher based on a publisher's user number
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _publisherQueryByUserID =
            StaticQuery.Select
                .From<mppublisher>()
                    .Where.Column(mppublisher.Columns.USERNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Modifier query to update eventpoint
        /// </summary>
        private static IModifierQuery _publishEventPointsUpdateQuery =
            Update<mpeventpoint>
                .Set.Column(mpeventpoint.Columns.EVENTTIMEOFFSET).Equals.Column(mpeventpoint.Columns.TRIMTIMEOFFSET)
                .Where.Column(mpeventpoint.Columns.MPMEDIANUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// A static query to get external media number for given ID
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getExternalMediaIDQuery =
             StaticQuery.Select
                .From<mpmedia>()
                    .Where.Column(mpmedia.Columns.MPMEDIAID).Equals.Value
                .EndQuery;

        /// <summary>
        /// A static modifier query to update the external media ID based upon the GUID 
        /// </summary>
        private static IModifierQuery _queryUpdateMediaExternalID =
             Update<mpmedia>
                .Set
                    .Column(mpmedia.Columns.EXTERNALMEDIAID).Equals.Value
                    .Column(mpmedia.Columns.MEDIASERVERTYPE).Equals.Value
                .Where.Column(mpmedia.Columns.MPMEDIAID).Equals.Value
            .EndQuery;

        /// <summary>
        /// A static modifier query to update the external media ID and Media Status based upon the GUID 
        /// </summary>
        private static IModifierQuery _queryUpdateMediaExternalIDAndStatus =
             Update<mpmedia>
                .Set
                    .Column(mpmedia.Columns.EXTERNALMEDIAID).Equals.Value
                    .Column(mpmedia.Columns.MEDIASERVERTYPE).Equals.Value
                    .Column(mpmedia.Columns.STATUS).Equals.Value
                .Where.Column(mpmedia.Columns.MPMEDIAID).Equals.Value
            .EndQuery;

        /// <summary>
        /// A static query to get player license by name
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _playerLicenseQuery =
             StaticQuery.Select
                .From<mpviewerlicense>()
                .Where.Column(mpviewerlicense.Columns.MPVIEWERNAME).Equals.Value
                .EndQuery;

        /// <summary>
        /// A static query to get mpmediafiles and mpmedia objects for given mpmediafile document IDs
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getMediaAndDocumentIdForDocumentIds =
             StaticQuery.Select.Columns(mpmediafile.Columns.ITEMNUM, mpmedia.Columns.MPMEDIANUM, mpmedia.Columns.EXTERNALMEDIAID, mpmedia.Columns.STATUS)
                .From<mpmediafile>()
                    .InnerJoin<mpmedia>().On
                        .Column(mpmedia.Columns.MPMEDIANUM).Equals.Column(mpmediafile.Columns.MPMEDIANUM)
                    .Where.Column(mpmediafile.Columns.MPCONTENTTYPE).NotEquals.Value
                        .And.Column(mpmediafile.Columns.ITEMNUM).In.Values
                .EndQuery;

        /// <summary>
        /// A static modifier query to update the status of a given document
        /// </summary>
        private static IModifierQuery _UpdateDocumentStatusForDocumentId =
             Update<itemdata>
                .Set.Column(itemdata.Columns.STATUS).Equals.Value
                .Where.Column(itemdata.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// A static query to get mpmedia obhects based on the status
        /// </summary>
        private static readonly Meldanix.Data.StaticQuery.IQuery _getMediItemByStatuses =
            StaticQuery.Select
                .Columns(mpmedia.Columns.MPMEDIANUM, mpmedia.Columns.EXTERNALMEDIAID, mpmedia.Columns.STATUS)
                .From<mpmedia>()
                .Where.Column(mpmedia.Columns.STATUS).In.Values
                .EndQuery;

        /// <summary>
        /// A static query to get mpmedia obhects based on the status
        /// </summary>
        private static readonly Meldanix.Data.StaticQuery.IQuery _getMediItemAndDocIdByStatuses =
             StaticQuery.Select.Columns(mpmediafile.Columns.ITEMNUM, mpmedia.Columns.MPMEDIANUM, mpmedia.Columns.EXTERNALMEDIAID, mpmedia.Columns.STATUS)
                .From<mpmediafile>()
                    .InnerJoin<mpmedia>().On
                        .Column(mpmedia.Columns.MPMEDIANUM).Equals.Column(mpmediafile.Columns.MPMEDIANUM)
                    .Where.Column(mpmedia.Columns.STATUS).In.Values
                .EndQuery;

        /// <summary>
        /// A static query to get all the mpmedia items
        /// </summary>
        private static readonly Meldanix.Data.StaticQuery.IQuery _getAllMediaItems =
           StaticQuery.Select
                .Columns(mpmedia.Columns.MPMEDIANUM, mpmedia.Columns.EXTERNALMEDIAID, mpmedia.Columns.STATUS)
                .From<mpmedia>()
                .EndQuery;

        /// <summary>
        /// A static query to get the document number for a given mpmedia whose content type is not the given one
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getDocumentIdFromMediaId =
                StaticQuery.Select.Columns(mpmediafile.Columns.ITEMNUM)
                    .From<mpmediafile>()
                    .Where.Column(mpmediafile.Columns.MPMEDIANUM).Equals.Value
                        .And.Column(mpmediafile.Columns.MPCONTENTTYPE).NotEquals.Value
                .EndQuery;

        #endregion

        #region Private Constructor

        /// <summary>
        /// Internal, so callers outside the assembly must go through Create. The context is stored
        /// as given, without a null check.
        /// </summary>
        internal MediaContext(DatabaseContext context)
        {
            _context = context;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a media context object
        /// </summary>
        /// <param name="dataSourceName">The data source name to use for the database connection, if any</param>
        public static IMediaContext Create(string dataSourceName)
        {
            // Builds a new database context for the named data source and passes it on to the
            // overload below.
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IMediaContext Create(DatabaseContext context)
        {
            return new MediaContext(context);
        }

        /// <summary>
        /// Retrieve the mp media from database using media identifier.
        /// </summary>
        /// <param name="mediaIdentifier">The media identifier</param>
        public mpmedia GetExternalMediaID(string mediaIdentifier)
        {
            // The query filters on the media identifier rather than the external id, so this
            // returns the whole mpmedia row, or null when nothing matches.
            return _context.Execute(_getExternalMediaIDQuery, mediaIdentifier)
                .Select(x => x.GetDataObject<mpmedia>()).FirstOrDefault();
        }

        /// <summary>
        /// Retrieves a collection of mp address maps from the database.
        /// </summary>
        public IEnumerable<mpaddressmap> GetMediaAddressMapList()
        {
            // The query has no ordering, so rows come back in whatever order the database returns
            // them.
            return _context.Execute(_mediaAddressMapQuery)
                .Select(x => x.GetDataObject<mpaddressmap>());
        }

        /// <summary>
        /// Retrieves the mp media viewer license from the database for a specific player version.
        /// </summary>
        /// <param name="playerVersion">The player version to search for.</param>
        public mpviewerlicense GetMediaPlayerLicenseKey(string playerVersion)
        {
            // The query matches the viewer name column against playerVersion, so the version
            // string must equal the stored name exactly.
            return _context.Execute(_playerLicenseQuery, playerVersion)
                .Select(x => x.GetDataObject<mpviewerlicense>()).FirstOrDefault();
        }

        /// <summary>
        /// Retrieves the mp media publisher from the database using the publisher name.
        /// </summary>
        /// <param name="publisherName">The publisher name to search the database for.</param>
        public mppublishserver GetMediaPublisher(string publisherName)
        {
            // The match on the server name is exact, and a missing name yields null.
            return _context.Execute(_mediaPublisherByName, publisherName)
                .Select(x => x.GetDataObject<mppublishserver>()).FirstOrDefault();
        }

        /// <summary>
        /// Retrieves the mp media publisher using the publishers user number
        /// </summary>
        /// <param name="userID">The User number to search for</param>
        public mppublisher GetMediaPublisherByUserID(long userID)
        {
            // Filters mppublisher on USERNUM, so userID is the user number and not a publish
            // server number.
            return _context.Execute(_publisherQueryByUserID, userID)
               .Select(x => x.GetDataObject<mppublisher>()).FirstOrDefault();
        }

        /// <summary>
        /// Retrieves a collection of mp media publishers from the database.
        /// </summary>
        public IEnumerable<mppublishserver> GetMediaPublisherList()
        {
            // This is the only list query with an ordering: ascending by display name.
            return _context.Execute(_mediaPublisherQuery)
                .Select(x => x.GetDataObject<mppublishserver>());
        }

        /// <summary>
        /// Retrieves the MP settings for this instance.
        /// </summary>
        public mpsettings GetMediaSettings()
        {
            // Settings are treated as a single row; if the table holds several, only the first
            // returned is used and the rest are ignored.
            return _context.Execute(_mediaSettingsQuery)
                .Select(x => x.GetDataObject<mpsettings>()).FirstOrDefault();
        }

        /// <summary>
        /// Insert an access token into the database.
        /// </summary>
        /// <param name="token">The token to insert.</param>
        public void InsertAccessToken(mpaccesstoken token)
        {
            // The second argument is passed as false to the context's Insert; its effect is
            // defined by DatabaseContext.
            _context.Insert(token, false);
        }

        /// <summary>
        /// Copies each event point's trim offset into its event time offset, for all points of the
        /// given media number. The update is column to column, so an unset trim offset overwrites
        /// the event offset as it stands.
        /// </summary>
        public void PublishEventPoints(long mediaID)
        {
            // The only value bound is the media number, which serves as the WHERE parameter.
            _context.Execute(_publishEventPointsUpdateQuery, mediaID);
        }

        /// <summary>
        /// Update External Media ID with media identifier which is GUID
        /// </summary>
        /// <param name="mediaIdentifier">GUID</param>
        /// <param name="externalMediaID">externalMediaID</param>
        /// <param name="mediaServerType">Media server type</param>
        public long UpdateExternalMediaID(string mediaIdentifier, string externalMediaID, long mediaServerType)
        {
            // Values bind in the order the query declares them: external id, server type, then the
            // identifier in the WHERE clause. Reordering the arguments would write the wrong
            // columns. Returns the context's result for the update.
            return _context.Execute(_queryUpdateMediaExternalID, externalMediaID, mediaServerType, mediaIdentifier);
        }

        /// <summary>
        /// Update External Media ID and status with media identifier which is GUID
        /// </summary>
        /// <param name="mediaIdentifier">GUID</param>
        /// <param name="externalMediaID">externalMediaID</param>
        /// <param name="mediaServerType">Media server type</param>
        /// <param name="status">status</param>
        public void UpdateExternalMediaIDAndStatus(string mediaIdentifier, string externalMediaID, long mediaServerType, long status)
        {
            // Binding order follows the SET list and then the WHERE value: external id, server
            // type, status, identifier.
            _context.Execute(_queryUpdateMediaExternalIDAndStatus, externalMediaID, mediaServerType, status, mediaIdentifier);
        }

        /// <summary>
        /// Given a list of mpmediafile document IDs return mpmedia and mpmediafile object
        /// </summary>
        /// <param name="caption">mpmediafile.mpcontenttype</param>
        /// <param name="documentIDs">list of mpmediafile document IDs</param>
        public IEnumerable<StaticQuery.AggregateDataObject> GetMediaItemsWithDocumentIdForDocumentIds(long caption, InClauseList documentIDs)
        {
            // caption is bound to the content type that is excluded (NotEquals), so the rows of
            // that content type are left out. The IN list then restricts the results to the given
            // document numbers.
            return _context.Execute(_getMediaAndDocumentIdForDocumentIds, caption, documentIDs);
        }

        /// <summary>
        /// Update Document Status for given document ID
        /// </summary>
        /// <param name="documentId">document ID</param>
        /// <param name="documentStatus">status</param>
        public void UpdateDocumentStatusForDocumentId(long documentId, long documentStatus)
        {
            // Status comes first because the SET value precedes the WHERE value in the query.
            _context.Execute(_UpdateDocumentStatusForDocumentId, documentStatus, documentId);
        }

        /// <summary>
        /// Get media which has given statuses
        /// </summary>
        public IEnumerable<mpmedia> GetMediaItemsByStatuses(InClauseList statuses)
        {
            // Selects only the media number, external id and status, so the other mpmedia fields
            // are left unfilled.
            return _context.Execute(_getMediItemByStatuses, statuses)
                .Select(x => x.GetDataObject<mpmedia>());
        }

        /// <summary>
        /// Get media which has given statuses
        /// </summary>
        public IEnumerable<StaticQuery.AggregateDataObject> GetMediaItemsAndDocIdByStatuses(InClauseList statuses)
        {
            // Joins each media row to its media files, so one media item with several files yields
            // one row per file.
            return _context.Execute(_getMediItemAndDocIdByStatuses, statuses);
        }

        /// <summary>
        /// Get all media items
        /// </summary>
        public IEnumerable<mpmedia> GetAllMediaItems()
        {
            // Like the status query, this fills only the media number, external id and status.
            return _context.Execute(_getAllMediaItems)
                .Select(x => x.GetDataObject<mpmedia>());
        }

        /// <summary>
        /// Given a media ID return the DocumentId related to that media.
        /// </summary>
        /// <param name="mediaID">Media Identifier</param>
        /// <param name="caption">caption</param>
        public long GetDocumentIdForMediaId(long mediaID, long caption)
        {
            // Takes the first file whose content type differs from caption. If none exists, the
            // default number is returned.
            return _context.Execute(_getDocumentIdFromMediaId, mediaID, caption)
                   .Select(x => x.GetDataObject<mpmediafile>().itemnum)
                   .FirstOrDefault();
        }

        #endregion

    }
}
