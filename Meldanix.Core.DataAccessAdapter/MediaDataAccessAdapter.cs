/*
 * Serves media data by calling an IMediaContext and turning its schema rows into domain objects.
 * This covers media items, publishers, settings, licenses, access tokens and external IDs. The
 * factory offers a data-source-only path and a session path, and each either builds a MediaContext
 * or takes a supplied one. Conversions pass both the data source name and the session, which is
 * null on the data-source-only path. The status and document-id queries build an InClauseList from
 * the caller's values and map each returned row to a MediaItem, sometimes paired with the document
 * number.
 */
using System;
using Meldanix.Core.Media.Data;
using System.Collections.Generic;
using System.Linq;
using FenteLor;
using Meldanix.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
    public class MediaDataAccessAdapterFactory
        : IMediaDataAccessFactory
    {
        public Media.Data.IMediaDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, MediaContext.Create(dataSourceName));
        }

        public Media.Data.IMediaDataAccess Create(string dataSourceName, IMediaContext context)
        {
            return new MediaDataAccessAdapter(dataSourceName, context);
        }

        public Media.Data.IMediaDataAccess Create(Session session)
        {
            return Create(session, MediaContext.Create(session.DataSourceName));
        }

        public Media.Data.IMediaDataAccess Create(Session session, IMediaContext context)
        {
            return new MediaDataAccessAdapter(session, context);
        }
    }

    internal class MediaDataAccessAdapter : Media.Data.IMediaDataAccess
    {
        private string _dataSourceName;
        private Session _session;
        private IMediaContext _context;

        #region Constructors

        /// <summary>
        /// Leaves _session null, so conversions made through this adapter receive a null session.
        /// </summary>
        internal MediaDataAccessAdapter(string dataSourceName, IMediaContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        internal MediaDataAccessAdapter(Session session, IMediaContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        #endregion Constructors

        public string GetExternalMediaID(string mediaIdentifier)
        {
            // Yields null both when no row exists and when the row's externalmediaid is null.
            return _context.GetExternalMediaID(mediaIdentifier)?.externalmediaid;
        }

        public MediaAddressMapList GetMediaAddressMapList()
        {
            return _context.GetMediaAddressMapList().ConvertTo<mpaddressmap, MediaAddressMapList>(_dataSourceName, _session, null);
        }

        public string GetMediaPlayerLicenseKey(string playerVersion)
        {
            // Starts as an empty string, so a missing license row returns that rather than null.
            string licenseKey = string.Empty;

            mpviewerlicense license = _context.GetMediaPlayerLicenseKey(playerVersion);
            if (license != null)
            {
                licenseKey = license.mpviewerkey;
            }
            return licenseKey;
        }

        public MediaPublisherServer GetMediaPublisher(string publisherName)
        {
            mppublishserver server = _context.GetMediaPublisher(publisherName);

            // The null-conditional conversion returns null when no publisher has this name.
            return server?.ConvertTo<mppublishserver, MediaPublisherServer>(_dataSourceName, _session, null);
        }

        public MediaPublisher GetMediaPublisherByUserID(long userID)
        {
            mppublisher publisher = _context.GetMediaPublisherByUserID(userID);

            return publisher?.ConvertTo<mppublisher, MediaPublisher>(_dataSourceName, _session, null);
        }

        public MediaPublisherList GetMediaPublisherList()
        {
            return _context.GetMediaPublisherList().ConvertTo<mppublishserver, MediaPublisherList>(_dataSourceName, _session, null);
        }

        public MediaSettings GetMediaSettings()
        {
            mpsettings settings = _context.GetMediaSettings();

            return settings?.ConvertTo<mpsettings, MediaSettings>(_dataSourceName, _session, null);
        }

        public void InsertAccessToken(MediaAccessToken token)
        {
            _context.InsertAccessToken(token.As<MediaAccessToken, mpaccesstoken>());
        }

        public void PublishEventPoints(long mediaID)
        {
            _context.PublishEventPoints(mediaID);
        }

        /// <summary>
        /// Returns true whenever the context call returns without throwing; the context's own
        /// result is not consulted.
        /// </summary>
        public bool UpdateExternalMediaID(string mediaIdentifier, string externalMediaID, long mediaServerType)
        {
            _context.UpdateExternalMediaID(mediaIdentifier, externalMediaID, mediaServerType);
            return true;
        }

        public void UpdateExternalMediaIDAndStatus(string mediaIdentifier, string externalMediaID, long mediaServerType, Common.Core.Media.MediaStatus status)
        {
            // The MediaStatus enum is passed as its numeric value.
            _context.UpdateExternalMediaIDAndStatus(mediaIdentifier, externalMediaID, mediaServerType, (long)status);
        }

        public IEnumerable<Tuple<Media.Data.MediaItem, long>> GetMediaItemsWithDocumentIdForDocumentIds(IEnumerable<long> documentIds)
        {
            // Starts as an empty list, so null or empty input returns an empty sequence without
            // querying. Once rows arrive, the variable holds a chain of Enumerable.Append
            // wrappers. Callers get a List only in the empty case and should treat the result as a
            // plain sequence.
            IEnumerable<Tuple<Media.Data.MediaItem, long>> mediaItemsWithDocId = new List<Tuple<Media.Data.MediaItem, long>>();
            if(documentIds != null && documentIds.Any())
            {
                // The fixed value 4L is bound as the document status filter of the query.
                var documentStatus = 4L;
                var results = _context.GetMediaItemsWithDocumentIdForDocumentIds(documentStatus, new InClauseList(documentIds));
                foreach(var item in results)
                {
                    // Each result row is an aggregate: its mpmedia part becomes the MediaItem, and
                    // its mpmediafile part supplies itemnum as the second tuple element. For rows
                    // (A, 10) and (B, 12), the output is (item A, 10), (item B, 12), in row order.
                    var tuple = new Tuple<Media.Data.MediaItem, long>(new Media.Data.MediaItem(_dataSourceName, item.GetDataObject<mpmedia>()), item.GetDataObject<mpmediafile>().itemnum);
                    mediaItemsWithDocId = mediaItemsWithDocId.Append(tuple);
                }

            }
            return mediaItemsWithDocId;
        }

        public void UpdateDocumentStatusForDocumentId(long documentId, DocumentStatus documentStatus)
        {
            // The context takes the status, as its numeric value, before the document id.
            _context.UpdateDocumentStatusForDocumentId((long)documentStatus, documentId);
        }

        public IEnumerable<Media.Data.MediaItem> GetMediaItemsByStatuses(IEnumerable<long> statuses) {

            // Unlike GetMediaItemsAndDocIdByStatuses, the statuses go straight into an
            // InClauseList with no null or empty check.
            var statusesInClauseList = new InClauseList(statuses);
            var mediaItems = _context.GetMediaItemsByStatuses(statusesInClauseList);
            var result = new List<Media.Data.MediaItem>();
            Media.Data.MediaItem nextMediaItem = null;
            foreach (var mediaItem in mediaItems)
            {
                nextMediaItem = new Media.Data.MediaItem(_dataSourceName, mediaItem);
                result.Add(nextMediaItem);
            }
            return result;
        }

        public IEnumerable<Tuple<Media.Data.MediaItem, long>> GetMediaItemsAndDocIdByStatuses(IEnumerable<long> statuses)
        {
            IEnumerable<Tuple<Media.Data.MediaItem, long>> mediaItemsAndDocId = new List<Tuple<Media.Data.MediaItem, long>>();
            // Null or empty statuses return an empty list without querying; otherwise rows are
            // paired as in GetMediaItemsWithDocumentIdForDocumentIds.
            if (statuses != null && statuses.Any())
            {
                var statusesInClauseList = new InClauseList(statuses);
                var results = _context.GetMediaItemsAndDocIdByStatuses(statusesInClauseList);
                foreach (var item in results)
                {
                    var tuple = new Tuple<Media.Data.MediaItem, long>(new Media.Data.MediaItem(_dataSourceName, item.GetDataObject<mpmedia>()), item.GetDataObject<mpmediafile>().itemnum);
                    mediaItemsAndDocId = mediaItemsAndDocId.Append(tuple);
                }
            }
            return mediaItemsAndDocId;
        }
        public IEnumerable<Media.Data.MediaItem> GetAllMediaItems() {
            // Reads every media row with no filter and wraps each one in a MediaItem for this data
            // source.
            var mediaItems = _context.GetAllMediaItems();
            var result = new List<Media.Data.MediaItem>();
            Media.Data.MediaItem nextMediaItem = null;
            foreach (var mediaItem in mediaItems)
            {
                nextMediaItem = new Media.Data.MediaItem(_dataSourceName, mediaItem);
                result.Add(nextMediaItem);
            }
            return result;
        }

        public string GetDocumentIdForMediaId(long? mediaID)
        {
            if (mediaID != null)
            {
                // The same fixed 4L is passed with the media id, and the result is returned as
                // text. A null id skips the query.
                return this._context.GetDocumentIdForMediaId(mediaID.Value, 4L).ToString();
            }
            return "";
        }
    }
}
