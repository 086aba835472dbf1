/*
 * Reads and writes media records for one data source: publish servers, address maps, settings,
 * media items and their files, event points, viewer licenses and document status. Each query is
 * built once as a static IQuery or IModifierQuery with positional Value slots. The arguments
 * passed at execution fill those slots in order, so they must match the order the slots appear in
 * the query. Most methods run on a fresh NewDataOperation(), while the document-id lookups open a
 * DatabaseContext on DataSourceName instead. When the object is built from a Session,
 * OnSessionAttach hands that session to the session state.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Media;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Core.Data;
using FenteLor;
using Select = Meldanix.Data.StaticQuery.Select;
using System.Linq;

namespace Meldanix.Core.Media.Data
{
    internal class MediaDataAccess : DataAccessBase, IMediaDataAccess
    {
        /// <summary>
        /// Set only by the Session constructor; with the data-source-name constructor it stays
        /// null, and OnSessionAttach then assigns null.
        /// </summary>
        private readonly Session _session;
        internal MediaDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
            
        }
        public MediaDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        public void InsertAccessToken(MediaAccessToken token)
        {
            NewDataOperation().Insert(token);
        }

        #region Media Publisher Info

        /// <summary>
        /// Returns every publish server row, sorted ascending by display name.
        /// </summary>
        private static IQuery _mediaPublisherQuery =
            Select.From(new mppublishserver())
                    .OrderAscendingBy.Column(mppublishserver.Columns.MPDISPLAYNAME)
                    .EndQuery;

        /// <summary>
        /// Has one Value slot, which is filled with the publish server name.
        /// </summary>
        private static IQuery _mediaPublisherByName =
            Select.From(new mppublishserver())
                    .Where.Column(mppublishserver.Columns.MPPUBLISHSERVERNAME).Equals.Value
                    .EndQuery;

        private static IQuery _mediaAddressMapQuery =
            Select.From(new mpaddressmap())
                    .EndQuery;

        private static IQuery _mediaSettingsQuery =
            Select.From(new mpsettings())
                    .EndQuery;

        /// <summary>
        /// Has one Value slot, which is filled with the user number.
        /// </summary>
        private static IQuery _publisherQueryByUserID =
            Select.From(new mppublisher())
                    .Where.Column(mppublisher.Columns.USERNUM).Equals.Value
                    .EndQuery;

        public MediaPublisherList GetMediaPublisherList()
        {
            return _mediaPublisherQuery.ExecuteListAs<MediaPublisherList>(NewDataOperation());
        }

        public MediaPublisherServer GetMediaPublisher(string publisherName)
        {
            // publisherName fills the single Value slot of _mediaPublisherByName.
            return _mediaPublisherByName.ExecuteAs<MediaPublisherServer>(NewDataOperation(), publisherName);
        }

        public MediaAddressMapList GetMediaAddressMapList()
        {
            return _mediaAddressMapQuery.ExecuteListAs<MediaAddressMapList>(NewDataOperation());
        }

        public MediaSettings GetMediaSettings()
        {
            return _mediaSettingsQuery.ExecuteAs<MediaSettings>(NewDataOperation());
        }

        public MediaPublisher GetMediaPublisherByUserID(long userID)
        {
            // userID fills the USERNUM slot, and the matching row is mapped to a MediaPublisher.
            return _publisherQueryByUserID.ExecuteAs<MediaPublisher>(NewDataOperation(), userID);
        }

        #endregion

        #region Event point methods

        /// <summary>
        /// Returns the item number of the file for one media number, skipping files whose content
        /// type is Caption.
        /// </summary>
        private static IQuery _getDocumentIdFromMediaId =
            Select.Columns(mpmediafile.Columns.ITEMNUM).From(new mpmediafile())
                  .Where.Column(mpmediafile.Columns.MPMEDIANUM).Equals.Value
                  .And.Column(mpmediafile.Columns.MPCONTENTTYPE).NotEquals.ConstantValue(MediaFile.FileContentType.Caption)
                   .EndQuery;

        /// <summary>
        /// Joins media files to media on the media number and returns the item numbers of all
        /// non-caption files; it takes no parameter.
        /// </summary>
        private static IQuery _getDocumentIdWithoutMediaId =
            Select.Columns(mpmediafile.Columns.ITEMNUM).From(new mpmediafile()).InnerJoin(new mpmedia()).On
                  .Column(mpmedia.Columns.MPMEDIANUM).Equals.Column(mpmediafile.Columns.MPMEDIANUM) 
                  .Where.Column(mpmediafile.Columns.MPCONTENTTYPE).NotEquals.ConstantValue(MediaFile.FileContentType.Caption)
                   .EndQuery;

        /// <summary>
        /// Uses the same join and caption filter plus an IN list on item number; each row carries
        /// item number, media number, external media id and status.
        /// </summary>
        private static IQuery _getMediaAndDocumentIdForDocumentIds =
            Select.Columns(mpmediafile.Columns.ITEMNUM, mpmedia.Columns.MPMEDIANUM,mpmedia.Columns.EXTERNALMEDIAID, mpmedia.Columns.STATUS).From(new mpmediafile()).InnerJoin(new mpmedia()).On
                  .Column(mpmedia.Columns.MPMEDIANUM).Equals.Column(mpmediafile.Columns.MPMEDIANUM)
                  .Where.Column(mpmediafile.Columns.MPCONTENTTYPE).NotEquals.ConstantValue(MediaFile.FileContentType.Caption)
                  .And.Column(mpmediafile.Columns.ITEMNUM).In.Values
                   .EndQuery;

        /// <summary>
        /// Filters on media status through an IN list; unlike the query above, it has no caption
        /// filter, so caption files can also produce rows.
        /// </summary>
        private static readonly IQuery _getMediItemAndDocIdByStatuses =
            Select.Columns(mpmediafile.Columns.ITEMNUM, mpmedia.Columns.MPMEDIANUM, mpmedia.Columns.EXTERNALMEDIAID, mpmedia.Columns.STATUS).From(new mpmediafile()).InnerJoin(new mpmedia()).On
                  .Column(mpmedia.Columns.MPMEDIANUM).Equals.Column(mpmediafile.Columns.MPMEDIANUM)
                  .Where.Column(mpmedia.Columns.STATUS).In.Values
                   .EndQuery;

        /// <summary>
        /// Returns an empty string when mediaID is null; otherwise it returns the text of the first
        /// matching item number.
        /// </summary>
        public string GetDocumentIdForMediaId(long? mediaID)
        {
            DatabaseContext dbContext = new DatabaseContext(DataSourceName);

            if (mediaID.HasValue)
            {
                return dbContext.Execute(_getDocumentIdFromMediaId, mediaID.Value)
                            .Select(x => x.GetDataObject<mpmediafile>().itemnum)
                            .FirstOrDefault().ToString();
            }
            else
            {
                return "";
            }
        }


        public IEnumerable<Tuple<MediaItem, long>> GetMediaItemsWithDocumentIdForDocumentIds(IEnumerable<long> documentIds)
        {
            // Create the Database Context object.
            DatabaseContext dbContext = new DatabaseContext(DataSourceName);

            IEnumerable<Tuple<MediaItem, long>> mediaItems = new List<Tuple<MediaItem, long>>();
            // Null or empty input skips the query and returns the empty list, so the caller always
            // gets a sequence.
            if (documentIds != null && documentIds.Any())
            {
                // Execute the query with the provided parameters.
                var results = dbContext.Execute(_getMediaAndDocumentIdForDocumentIds, documentIds);
                
                foreach (AggregateDataObject result in results)
                {
                    // Each joined row pairs a MediaItem built from its mpmedia part with the item
                    // number from its mpmediafile part, so a media item linked to two documents
                    // appears twice.
                    var tuple = new Tuple<MediaItem, long>(new MediaItem(DataSourceName, result.GetDataObject<mpmedia>()), result.GetDataObject<mpmediafile>().itemnum);
                    // Enumerable.Append returns a new lazy sequence wrapping the previous one, so
                    // the List created above is never filled and each row adds one more wrapper.
                    mediaItems = mediaItems.Append(tuple);
                }
            }
            
            return mediaItems;
        }

        // get the media items and their document ids for the given statuses.
        public IEnumerable<Tuple<MediaItem, long>> GetMediaItemsAndDocIdByStatuses(IEnumerable<long> statuses)
        {
            DatabaseContext dbContext = new DatabaseContext(DataSourceName);
            
            IEnumerable<Tuple<MediaItem, long>> mediaItems = new List<Tuple<MediaItem, long>>();
            // Null or empty statuses skip the query and return an empty sequence.
            if (statuses != null && statuses.Any())
            {
                // Execute the query with the provided parameters.
                var results = dbContext.Execute(_getMediItemAndDocIdByStatuses, statuses);

                foreach (AggregateDataObject result in results)
                {
                    var tuple = new Tuple<MediaItem, long>(new MediaItem(DataSourceName, result.GetDataObject<mpmedia>()), result.GetDataObject<mpmediafile>().itemnum);
                    mediaItems = mediaItems.Append(tuple);
                }
            }
            
            return mediaItems;
        }
        #endregion

        #region Query Helpers

        /// <summary>
        /// For every event point of one media number, the single Value slot, this copies
        /// TRIMTIMEOFFSET into EVENTTIMEOFFSET in one statement.
        /// </summary>
        private static IModifierQuery<mpeventpoint> _publishEventPointsUpdateQuery =
            Meldanix.Data.Update<mpeventpoint>.Set.Column(mpeventpoint.Columns.EVENTTIMEOFFSET).Equals.Column(mpeventpoint.Columns.TRIMTIMEOFFSET).Where
                .Column(mpeventpoint.Columns.MPMEDIANUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Publish eventpoints; this sets the EVENTTIMEOFFSET field 
        /// </summary>
        /// <param name="mediaID">id of the media item</param>
        public void PublishEventPoints(long mediaID)
        {
            _publishEventPointsUpdateQuery.Execute(NewDataOperation(), mediaID);
        }
        #endregion


        #region MediaItem 

        /// <summary>
        /// Matches on MPMEDIAID, the string media identifier, and not on the numeric MPMEDIANUM.
        /// </summary>
        private static IQuery _getExternalMediaIDQuery =
            Select.From(new mpmedia())
                    .Where.Column(mpmedia.Columns.MPMEDIAID).Equals.Value
                    .EndQuery;

        public string GetExternalMediaID(string mediaIdentifier)
        {
            return _getExternalMediaIDQuery.ExecuteAs<MediaItem>(NewDataOperation(), mediaIdentifier).ExternalMediaID;
        }

        /// <summary>
        /// The Value slots in order are external media id, media server type, and then the media
        /// identifier in the WHERE clause.
        /// </summary>
        private static IModifierQuery<mpmedia> _QueryUpdateMediaExternalID =
            Meldanix.Data.Update<mpmedia>.Set.Column(mpmedia.Columns.EXTERNALMEDIAID).Equals.Value.Column(mpmedia.Columns.MEDIASERVERTYPE).Equals.Value
                    .Where.Column(mpmedia.Columns.MPMEDIAID).Equals.Value
                    .EndQuery;

        /// <summary>
        /// updates the external media id of a media item
        /// </summary>
        /// <param name="mediaIdentifier">unique id of the media item</param>
        /// <param name="externalMediaID">external media id</param>
        /// <param name="mediaServerType">media server type</param>
        /// <returns>always true</returns>
        public bool UpdateExternalMediaID(string mediaIdentifier, string externalMediaID, long mediaServerType)
        {
            // The arguments follow that slot order; the result is fixed and does not reflect how
            // many rows changed.
            _QueryUpdateMediaExternalID.Execute(NewDataOperation(), externalMediaID, mediaServerType, mediaIdentifier);
            return true;
        }

        /// <summary>
        /// The Value slots in order are external id, server type, status, and then the media
        /// identifier.
        /// </summary>
        private static IModifierQuery<mpmedia> _QueryUpdateMediaExternalIDAndStatus =
            Meldanix.Data.Update<mpmedia>.Set.Column(mpmedia.Columns.EXTERNALMEDIAID).Equals.Value.Column(mpmedia.Columns.MEDIASERVERTYPE).Equals.Value.Column(mpmedia.Columns.STATUS).Equals.Value.Where.Column(mpmedia.Columns.MPMEDIAID).Equals.Value.EndQuery; 


        public void UpdateExternalMediaIDAndStatus(string mediaIdentifier, string externalMediaID, long mediaServerType, MediaStatus status)
        {
            // The status enum is cast to long to fill the STATUS slot, which is third in order.
            _QueryUpdateMediaExternalIDAndStatus.Execute(NewDataOperation(), externalMediaID, mediaServerType, (long)status, mediaIdentifier);
        }
        #endregion

        #region Other

        /// <summary>
        /// Looks up the viewer license row by viewer name.
        /// </summary>
        private static IQuery _playerLicenseQuery =
            Select.From(new mpviewerlicense())
                    .Where.Column(mpviewerlicense.Columns.MPVIEWERNAME).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Returns the key stored for playerVersion, or an empty string when no row matches.
        /// </summary>
        public string GetMediaPlayerLicenseKey(string playerVersion)
        {
            string licenseKey = string.Empty;
            mpviewerlicense dataObject = _playerLicenseQuery.Execute<mpviewerlicense>(NewDataOperation(), playerVersion);

            if (dataObject != null)
            {
                licenseKey = dataObject.mpviewerkey;
            }

            return licenseKey;
        }

        /// <summary>
        /// The Value slots in order are the new status, and then the item number.
        /// </summary>
        private static IModifierQuery<itemdata> _UpdateDocumentStatusForDocumentId =
            Meldanix.Data.Update<itemdata>.Set.Column(itemdata.Columns.STATUS).Equals.Value
                    .Where.Column(itemdata.Columns.ITEMNUM).Equals.Value
                    .EndQuery;

        public void UpdateDocumentStatusForDocumentId(long documentId, DocumentStatus documentStatus)
        {
            // The status is cast to long and passed before the document id, matching the slot
            // order.
            _UpdateDocumentStatusForDocumentId.Execute(NewDataOperation(), (long)documentStatus, documentId);
        }

        // select media items based on the media statuses and return a list of MediaItems.

        private static readonly IQuery _getMediItemByStatuses =
            Select.Columns(mpmedia.Columns.MPMEDIANUM, mpmedia.Columns.EXTERNALMEDIAID, mpmedia.Columns.STATUS).From(new mpmedia())
                .Where.Column(mpmedia.Columns.STATUS).In.Values
                .EndQuery;

        // GetMediaItemsByStatuses()
        // returns media items that have any of the specified statuses
        public IEnumerable<MediaItem> GetMediaItemsByStatuses(IEnumerable<long> statuses)
        {
            // The statuses are wrapped in an InClauseList to fill the single IN slot of the status
            // query.
            IEnumerable<AggregateDataObject> results = _getMediItemByStatuses.ExecuteList(NewDataOperation(), new InClauseList(statuses));

            List<MediaItem> mediaItems = new List<MediaItem>();
            MediaItem item = null;
            foreach (AggregateDataObject result in results)
            {
                // Only media number, external media id and status are selected, so each MediaItem
                // is built from an mpmedia holding just those columns.
                item = new MediaItem(DataSourceName, result.GetDataObject<mpmedia>());
                mediaItems.Add(item);
            }

            return mediaItems;
        }

        /// <summary>
        /// Selects the same three columns as the status query, with no filter.
        /// </summary>
        private static readonly IQuery _getAllMediaItems =
            Select.Columns(mpmedia.Columns.MPMEDIANUM, mpmedia.Columns.EXTERNALMEDIAID, mpmedia.Columns.STATUS).From(new mpmedia())
                .EndQuery;
        
        /// <summary>
        /// Gets all media items for the current data source
        /// </summary>
        /// <returns> enumerable MediaItem objects </returns>
        public IEnumerable<MediaItem> GetAllMediaItems()
        {
            // Reads every mpmedia row for this data source and wraps each one in a MediaItem bound
            // to DataSourceName.
            IEnumerable<AggregateDataObject> results = _getAllMediaItems.ExecuteList(NewDataOperation());

            var mediaItems = new List<MediaItem>();
            MediaItem item = null;
            foreach (AggregateDataObject result in results)
            {
                item = new MediaItem(DataSourceName, result.GetDataObject<mpmedia>());
                mediaItems.Add(item);
            }

            return mediaItems;
        }
        #endregion
    }
}
