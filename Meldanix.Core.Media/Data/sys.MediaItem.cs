namespace Meldanix.Core.Media.Data
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Meldanix.Common.Core.Media;
	using Meldanix.Core;
	using Meldanix.Data;
	using Meldanix.Data.Legacy;
	using FenteLor;

	/// <summary>
	/// The data container for media related information
	/// </summary>
	public class MediaItem : CoreDataObjectContainerDataSourceBased<mpmedia>
	{
		/// <summary>
		/// Initializes an empty instance of the <see cref="MediaItem"/> class.
		/// </summary>
		public MediaItem()
			: base()
		{
		}

		/// <summary>
		/// Initializes an empty instance of the <see cref="MediaItem"/> class for a specific data source.
		/// </summary>
		public MediaItem(string dataSourceName)
			: base()
		{
			DataSourceName = dataSourceName;
		}

		/// <summary>
		/// Initializes an instance of the <see cref="MediaItem"/> class with the specified
		/// <paramref name="media"/> for a specific data source.
		/// </summary>
		public MediaItem(string dataSourceName, FenteLor.mpmedia media)
			: base(media)
		{
			DataSourceName = dataSourceName;
		}

		/// <summary>
		/// Gets or sets the MpMediaNum value on the schema object container for this instance.
		/// </summary>
		public long ID
		{
			get { return dataObject.mpmedianum; }
			set { dataObject.mpmedianum = value; }
		}

		/// <summary>
		/// Gets or sets the ID for the MediaItem
		/// </summary>
		public string MediaIdentifier
		{
			get { return dataObject.mpmediaid; }
			set { dataObject.mpmediaid = value; }
		}

		/// <summary>
		/// Determines the status of the MediaItem record
		/// </summary>
		public MediaStatus Status
		{
			get { return (MediaStatus)dataObject.status; }
			set { dataObject.status = (long)value; }
		}

		/// <summary>
		/// Determines the conversion status of the MediaItem record
		/// </summary>
		public MediaConvertStatus ConvertStatus
		{
			get { return (MediaConvertStatus)dataObject.convertstatus; }
			set { dataObject.convertstatus = (long)value; }
		}

		/// <summary>
		/// Gets or sets the item num of the overlay document associated with the media item record
		/// </summary>
		public long OverlayItemID
		{
			get { return dataObject.overlayitemnum; }
			set { dataObject.overlayitemnum = value; }
		}

		/// <summary>
		/// Gets or sets the start seconds offset of the media item record
		/// </summary>
		public long StartOffset
		{
			get { return dataObject.startoffset; }
			set { dataObject.startoffset = value; }
		}

		/// <summary>
		/// Gets or sets the end seconds offset of the media item record
		/// </summary>
		public long EndOffset
		{
			get { return dataObject.endoffset; }
			set { dataObject.endoffset = value; }
		}

		/// <summary>
		/// Gets or sets the creation date of the media item record
		/// </summary>
		public DateTime CreateDate
		{
			get { return dataObject.createdate; }
			set { dataObject.createdate = value; }
		}

		/// <summary>
		/// Gets or sets the flag for the media item
		/// </summary>
		public long Flags
		{
			get { return dataObject.flags; }
			set { dataObject.flags = value; }
		}

		/// <summary>
		/// Gets or sets the MediaItem ID for the media item.
		/// This is used to identify the object on the streaming server.
		/// </summary>
		public string ExternalMediaID
		{
			get { return dataObject.externalmediaid; }
			set { dataObject.externalmediaid = value; }
		}

		/// <summary>
		/// Gets or sets the media vendor
		/// </summary>
		public long MediaServerType
		{
			get { return dataObject.mediaservertype; }
			set { dataObject.mediaservertype = value; }
		}

		/// <summary>
		/// Create a new media item in the media table but applies no security.
		/// </summary>
		/// <param name="dataSourceName">Datasource that the media item belongs to.</param>
		/// <param name="mediaIdentifier">The identifier (MPMediaId) that belongs to the media item.
		/// If not supplied, the data access will generate one.</param>
		public static MediaItem CreateMediaItem(string dataSourceName, string mediaIdentifier, MediaFlags flags, bool isQueuedForUpload = false)
		{
			var mediaItem = new MediaItem(dataSourceName);
			mediaItem.MediaIdentifier = StringUtils.IsNotNullOrEmpty(mediaIdentifier)
				? mediaIdentifier
				: MediaUtility.CreateUniqueBase64Name(_nameLength);
			mediaItem.CreateDate = DataSource.GetDataSourceTime(dataSourceName);

			// If this media is being created to queue for upload to TwiStage, set the status to "Ready to Upload".
			mediaItem.Status = isQueuedForUpload ? MediaStatus.ReadyToUpload : MediaStatus.Created;
			mediaItem.ConvertStatus = MediaConvertStatus.NotConverted;
			mediaItem.Flags = (long)flags;

			var dataAccess = MediaItemDataAccessRegistry.Instance.GetService().Create(dataSourceName);

			var existingMediaItem = dataAccess.GetMediaItem(mediaItem.MediaIdentifier);
			if (existingMediaItem == null)
			{
				dataAccess.InsertMediaItem(mediaItem);
			}
			else
			{
				mediaItem = existingMediaItem;
			}

			return mediaItem;
		}

		public static MediaItem GetMediaItem(string dataSourceName, string mediaIdentifier)
		{
			var dataAccess = MediaItemDataAccessRegistry.Instance.GetService().Create(dataSourceName);

			return dataAccess.GetMediaItem(mediaIdentifier);
		}

		public static MediaItem GetMediaItem(string dataSourceName, long mediaID)
		{
			var dataAccess = MediaItemDataAccessRegistry.Instance.GetService().Create(dataSourceName);

			return dataAccess.GetMediaItem(mediaID);
		}

		public static MediaItemList GetMediaItemsByIDs(string dataSourceName, IEnumerable<long> mediaIDs)
		{
			var dataAccess = MediaItemDataAccessRegistry.Instance.GetService().Create(dataSourceName);

			return dataAccess.GetMediaItemsByIDs(mediaIDs);
		}

		public static IEnumerable<Tuple<MediaItem, long>> GetMediaItemsByDocIDs(string dataSourceName, IEnumerable<long> docIDs)
		{
			var dataAccess = MediaDataAccessRegistry.Instance.GetService().Create(dataSourceName);

			return dataAccess.GetMediaItemsWithDocumentIdForDocumentIds(docIDs);
		}

		public static MediaItem GetMediaItemFromDocID(string dataSourceName, long documentID, long revisionID)
		{
			var mediaFile = MediaFile.GetMediaFileItemFromDocID(dataSourceName, documentID, revisionID).FirstOrDefault();
			if (mediaFile == null)
				return null;
			return GetMediaItem(dataSourceName, mediaFile.MediaID);
		}

		public static MediaItemList GetMediaItemsFromDocIDs(string dataSourceName, IEnumerable<long> documentIDs, long revisionID)
		{
			var allFiles = MediaFile.GetMediaFileItemsFromDocIDs(dataSourceName, documentIDs, revisionID);

			var mediaIDs = new List<long>();
			foreach (var file in allFiles)
			{
				mediaIDs.Add(file.MediaID);
			}

			return GetMediaItemsByIDs(dataSourceName, mediaIDs);
		}

		/// <summary>
		/// Update the media item record to the database data source.
		/// </summary>
		public void Update()
		{
			var dataAccess = MediaItemDataAccessRegistry.Instance.GetService().Create(DataSourceName);
			dataAccess.Update(this);
		}

		/// <summary>
		/// Given the media identifier, get the media ID value.
		/// </summary>
		/// <param name="mediaIdentifier">media identifier</param>
		/// <returns>Returns the media ID value if found</returns>
		public static long GetMediaIDFromMediaIdentifier(string dataSourceName, string mediaIdentifier)
		{
			long mediaID = 0;
			MediaItem media = MediaItem.GetMediaItem(dataSourceName, mediaIdentifier);
			if (media != null)
				mediaID = media.ID;

			return mediaID;
		}

		/// <summary>
		/// Given the media identifer, determines if the current session has the rights to the media.
		/// Media is determined by the user having rights to all of the docs that are associated with the media.
		/// </summary>
		/// <param name="session">Meldanix Core Session object.</param>
		/// <param name="mediaIdentfier">Media Identifier</param>
		/// <returns>True or False on whether the user has rights to the media.</returns>
		public static bool HasRightsToMedia(Session session, string mediaIdentfier)
		{
			bool hasRightsToMedia = false;
			long mediaID = GetMediaIDFromMediaIdentifier(session.DataSourceName, mediaIdentfier);
			MediaFileList mediaFileList = MediaFile.GetMediaFileList(session, mediaID);
			if (mediaFileList != null && mediaFileList.Count > 0)
			{
				IEnumerable<long> docIds = mediaFileList.Select(f => f.DocumentID);
				var docQuery = new DocumentQuery(session);
				docQuery.AddIDList(docIds);
				if (docQuery.Execute().LongCount<Document>() == docIds.Count())
				{
					hasRightsToMedia = true;
				}
			}
			else
			{
				// The media item is not linked to a document files therefore we can just say the user has rights because we are not going to be able to 
				// figure out the permission combinations with docs.
				hasRightsToMedia = true;
			}

			return hasRightsToMedia;
		}

		/// <summary>
		/// Gets the external media ID for a given media identifier.
		/// </summary>
		/// <param name="session">Meldanix Core Session object.</param>
		/// <param name="mediaIdentifier">identifier used to keep track of the media in the OnBase system</param>
		/// <returns>Null if no value found</returns>
		public static string GetExternalMediaID(Session session, string mediaIdentifier)
		{
			var dataAccess = MediaDataAccessRegistry.Instance.GetService().Create(session);

			var externalID = dataAccess.GetExternalMediaID(mediaIdentifier);

			return externalID;
		}

		/// <summary>
		/// Update the database with the external media ID for a specific media entry. This is used to allow OnBase to track the media
		/// on the media streaming server.
		/// </summary>
		/// <param name="dataSourceName">datasource context</param>
		/// <param name="mediaIdentifier">identifier used to track media within OnBase</param>
		/// <param name="externalMediaID">identifier used to track media within the media streaming server</param>
		/// <param name="mediaServerType">the type of media server the external ID comes from, WOWZA, Twistage, etc...</param>
		/// <returns>returns true if database update for the external media id and server type were successful.</returns>
		public static bool UpdateExternalMediaID(string dataSourceName, string mediaIdentifier, string externalMediaID, long mediaServerType)
		{
			var dataAccess = MediaDataAccessRegistry.Instance.GetService().Create(dataSourceName);

			return dataAccess.UpdateExternalMediaID(mediaIdentifier, externalMediaID, mediaServerType);
		}

		/// <summary>
		/// Update the database with the external media ID and Status for a specific media entry. This is used to allow OnBase to track the media
		/// on the media streaming server.
		/// </summary>
		/// <param name="dataSourceName">datasource context</param>
		/// <param name="mediaIdentifier">identifier used to track media within OnBase.</param>
		/// <param name="externalMediaID">identifier used to track media within the media streaming server.</param>
		/// <param name="mediaServerType">the type of media server the external ID comes from, WOWZA, Twistage, etc...</param>
		/// <param name="status">Media status</param>
		public static void UpdateExternalMediaIDAndStatus(string dataSourceName, string mediaIdentifier, string externalMediaID, long mediaServerType, MediaStatus status)
		{
			var dataAccess = MediaDataAccessRegistry.Instance.GetService().Create(dataSourceName);

			dataAccess.UpdateExternalMediaIDAndStatus(mediaIdentifier, externalMediaID, mediaServerType, status);
		}

		/// <summary>
		/// This is used to update the document status for the associated document id.
		/// </summary>
		/// <param name="dataSourceName">datasource</param>
		/// <param name="documentId">The associated document id to update the status for</param>
		/// <param name="newStatus">The new document status</param>
		public static void UpdateDocumentStatusForDocumentId(string dataSourceName, long documentId, DocumentStatus newStatus)
		{
			var dataAccess = MediaDataAccessRegistry.Instance.GetService().Create(dataSourceName);

			dataAccess.UpdateDocumentStatusForDocumentId(documentId, newStatus);
		}

		/// <summary>
		/// Given a list of statuses, return a collection of MediaItems that match said statuses.
		/// </summary>
		public static IEnumerable<MediaItem> GetMediaItemListByStatuses(string dataSourceName, IEnumerable<long> statuses)
		{
			return MediaDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetMediaItemsByStatuses(statuses);
		}

		/// <summary>
		/// Given a list of statuses, return a collection of media item and document id tuple that match said statuses.
		/// Returns an empty list if there is no associated document for the media item.
		/// </summary>
		public static IEnumerable<Tuple<MediaItem, long>> GetMediaItemListAndDocIdByStatuses(string dataSourceName, IEnumerable<long> statuses)
		{
			return MediaDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetMediaItemsAndDocIdByStatuses(statuses);
		}

		/// <summary>
		/// Get All MediaItems
		/// </summary>
		public static IEnumerable<MediaItem> GetAll(string dataSourceName)
		{
			return MediaDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetAllMediaItems();
		}
		/// <summary>
		/// Gets the document ID associated with the media ID
		/// </summary>
		public static string GetDocumentIdForMediaId(string dataSourceName, long? mediaId)
		{
			return MediaDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetDocumentIdForMediaId(mediaId);
		}

		private static int _nameLength = MediaUtilities.GetColumnWidthFromTableDefinition<mpmedia>((string)(DatabaseColumn)mpmedia.Columns.MPMEDIAID);

		/// <summary>
		/// This enum defines the conversion status of a media item record
		/// </summary>
		public enum MediaConvertStatus : long
		{
			NotConverted = 1,
			Converted = 2
		}

		/// <summary>
		/// This enum defines the flags used to control behavior for media items
		/// </summary>
		[Flags]
		public enum MediaFlags : long
		{
			/// <summary>
			/// Signifies that the record should not be deleted with the expiration
			/// </summary>
			DoNotDelete = 0x0001
		}
	}
}
