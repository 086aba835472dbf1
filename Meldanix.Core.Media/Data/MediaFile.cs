using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common;
using Meldanix.Types;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Common.Core.Media;

namespace Meldanix.Core.Media.Data
{
	/// <summary>
	/// Represents a stored media file record
	/// </summary>
	public class MediaFile : CoreDataObjectContainerDataSourceBased<mpmediafile>
	{
		/// <summary>
		/// Specifies a Media File content type
		/// </summary>
		public enum FileContentType : long
		{
			/// <summary>
			/// Stored as a long in the content type column; captions are excluded from most media
			/// file queries by this value.
			/// </summary>
			Audio = 1, //MP3 Audio file
			Video = 2, //MP4 Video file
			AudioVideo = 3,
			Caption = 4, //WEBVTT caption file
		}

		/// <summary>
		/// A set of possible Media File flags, represents a bit field that supports the Or'ing of multiple values.
		/// </summary>
		[Flags]
		public enum FileFlags : long
		{
			/// <summary>
			/// Flag values must stay distinct powers of two so they can be combined; IsLive is
			/// tested by this bit.
			/// </summary>
			HasOverlay = 0x01,
			HasOffset = 0x02,
			IsLive = 0x04,
		}

		public enum FileFormat : long
		{
			MP3 = 1,
			MP4 = 2,
			M3U8 = 3,
			WEBVTT = 4, // webvtt caption file
		}

		/// <summary>
		/// Files marked NeedsCleanup that are kept by a purge are reset to Clean.
		/// </summary>
		public enum MediaCleanupStatus : long
		{
			Clean = 0,
			NeedsCleanup = 1,
		}

		#region Static Members

		public MediaFile()
		{
		}

		public MediaFile(string dataSourceName)
		{
			this.DataSourceName = dataSourceName;
		}

		/// <summary>
		/// Process-wide purge state shared by all sessions and data sources; a purge runs at most
		/// once per interval.
		/// </summary>
		private static DateTime _lastPurgeMediaTime = DateTime.MinValue;
		private const int _purgeMediaInterval = 15;  // 15 minutes
		private static volatile bool _doingMediaPurge = false;
		/// <summary>
		/// Starts signaled so callers waiting on it before any purge has run return at once.
		/// </summary>
		private static EventWaitHandle _purgeEventWaitHandle = new EventWaitHandle(true, EventResetMode.ManualReset);

		/// <summary>
		/// Get all associated media files
		/// </summary>
		/// <param name="session"></param>
		/// <param name="mediaID"></param>
		/// <returns></returns>
		public static MediaFileList GetMediaFileList(Core.Session session, long mediaID)
		{
			// Purge as i go
			PurgeOldMediaDocuments(session);

			return MediaFileDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetMediaFileList(mediaID);
		}

		/// <summary>
		/// Get all live stream for a media id
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <param name="mediaID"></param>
		/// <returns></returns>
		public static MediaFileList GetMediaLiveStreams(string dataSourceName, long mediaID)
		{
			return MediaFileDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetMediaLiveStreams(mediaID);
		}

		public static MediaFile GetMediaFile(Core.Session session, long mediaID, long videoBitrate)
		{
			// Purge as i go
			PurgeOldMediaDocuments(session);

			IMediaFileDataAccess mediaFileAccessLayer = MediaFileDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
			MediaFileList mediaFileList = mediaFileAccessLayer.GetMediaFileList(mediaID);

			// Returns null when no non-live, non-caption file has exactly this default video
			// bitrate.
			return mediaFileList.Find(delegate(MediaFile m) { return m.DefaultVideoBitrate == videoBitrate; });
		}

		public static MediaFile GetMediaFile(string dataSourceName, long mediaID)
		{
			IMediaFileDataAccess mediaFileAccessLayer = MediaFileDataAccessRegistry.Instance.GetService().Create(dataSourceName);
			MediaFileList mediaFileList = mediaFileAccessLayer.GetMediaFileList(mediaID);


			// The list is sorted newest first by modification date, so this is the most recently
			// modified non-live, non-caption file, or null if none.
			return mediaFileList.FirstOrDefault();
		}

		public static MediaFile GetCaptionFile(string dataSourceName, long mediaID, FileFormat fileFormat)
		{
			IMediaFileDataAccess mediaFileAccessLayer = MediaFileDataAccessRegistry.Instance.GetService().Create(dataSourceName);
			MediaFileList mediaFileList = mediaFileAccessLayer.GetCaptionFileList(mediaID);

			return mediaFileList.Find(delegate(MediaFile m) { return m.MediaFormat == fileFormat; });
		}

		/// <summary>
		/// Validates the userID provided has the right to view the mediaFile given
		/// </summary>
		/// <param name="session"></param>
		/// <param name="mediaID"></param>
		/// <param name="userID"></param>
		/// <returns></returns>
		public static bool ValidateMediaFileUser(Core.Session session, long mediaID, long userID)
		{
			// Purge as i go
			PurgeOldMediaDocuments(session);

			// A media with no counted files is treated as viewable by any user; the check only
			// applies once a file exists.
			bool validUser = true;

			IMediaFileDataAccess dao = MediaFileDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);

			// Have to have at least one file
			long count = dao.GetMediaFileCount(mediaID);
			// The count ignores caption files and files with a document ID of zero.
			if (count > 0)
				validUser = dao.ValidateMediaFileUser(mediaID, userID);

			return validUser;
		}

		/// <summary>
		/// DocID is the source document, there are potentially multiple MediaFiles associated with a single doc.
		/// This returns all mediafiles associated with a given docID
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <param name="docID"></param>
		/// <param name="revisionID"></param>
		/// <returns></returns>
		public static MediaFileList GetMediaFileItemFromDocID(string dataSourceName, long docID, long revisionID)
		{
			return MediaFileDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetMediaFileListFromDocID(docID, revisionID);
		}

		/// <summary>
		/// Returns the list of MediaFiles corresponding to the list of document IDs and document revision.
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <param name="docIDs"></param>
		/// <param name="revisionID"></param>
		/// <returns></returns>
		public static MediaFileList GetMediaFileItemsFromDocIDs(string dataSourceName, IEnumerable<long> docIDs, long revisionID)
		{
			return MediaFileDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetMediaFileListFromDocIDs(docIDs, revisionID);
		}

		/// <summary>
		/// Examines MediaFile table and deletes MediaFiles that have no corresponding item.
		/// </summary>
		public static void PurgeOldMediaDocuments(Session session)
		{
			// Another caller is purging: wait up to 30 seconds for it, then return without
			// purging, whether or not it finished.
			if (_doingMediaPurge)
			{
				_purgeEventWaitHandle.WaitOne(30000); //30 sec timeout
				return;
			}
			// The flag check and this set are not atomic, so two callers can both get past the
			// check.
			_doingMediaPurge = true;

			// Runs only if at least 15 minutes have passed; with the initial MinValue the first
			// call always qualifies.
			if (DateTime.Compare(_lastPurgeMediaTime.AddMinutes(_purgeMediaInterval), DateTime.UtcNow) <= 0) // _purgeMediaInterval passed since last purge media time
			{
				// The time is recorded before the work, so a failed or disabled purge still waits
				// a full interval before retrying.
				_lastPurgeMediaTime = DateTime.UtcNow;

				int purgeAgeHours = (int)MediaConfiguration.Settings.MediaFilePurgeAgeHours.Value;
				// A value of zero or less turns purging off; the flag must be cleared here or
				// later callers would wait on every call.
				if (purgeAgeHours <= 0) // This setting is disabled, exit method now
				{
					_doingMediaPurge = false;
					return;
				}

				IMediaItemDataAccess mediaItemDao = MediaItemDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
				MediaItemList mediaItemList = mediaItemDao.GetMediaItemsThatNeedCleanup();
				if (mediaItemList.Count > 0)
				{
					try
					{
						// Reset only once there is work, so waiting callers block until the
						// finally block signals again.
						_purgeEventWaitHandle.Reset();

						// Example: with a setting of 48 hours, files modified more than 48 hours
						// before now qualify for deletion.
						DateTime purgeTime = DateTime.UtcNow.AddHours(-purgeAgeHours);
						IMediaFileDataAccess mediaFileDao = MediaFileDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);

						//Find MediaItems
						foreach (MediaItem mediaItem in mediaItemList)
						{
							//Appropriate MediaFile list
							MediaFileList mediaFileList = mediaFileDao.GetMediaFileList(mediaItem.ID);
							if (mediaFileList.Count > 0)
							{
								MediaFileList deleteList = new MediaFileList();
								MediaFileList setCleanFlagList = new MediaFileList();
								foreach (MediaFile mf in mediaFileList)
								{
									// A file is deleted only if it is older than the cutoff and a
									// newer file exists with the same video and audio bitrates, so
									// the newest of each pair is always kept.
									if (mf.DateModified.CompareTo(purgeTime) < 0 //DateModified earlier than purge time
										&& !mediaFileList.IsNewestFile(mf)) //Ensure it isn't the latest document for bitrates
									{
										deleteList.Add(mf);
									}
									else if (mf.CleanupStatus == MediaFile.MediaCleanupStatus.NeedsCleanup)
									{
										setCleanFlagList.Add(mf);
									}
								}

								//Perform deletions
								foreach (MediaFile mediaFile in deleteList)
								{
									// Security checks are overridden so the purge can load and
									// delete documents the session user could not.
									using (session.Security.OverrideDocumentQuerySecurityChecks())
									{
										Document doc = Document.FromID(session, mediaFile.DocumentID);
										using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Edit | DocumentPrivilege.EditMetaData))
										{
											doc.Delete();
										}
									}

									// The record is deleted after its document; if the document
									// delete throws, the record stays.
									mediaFileDao.Delete(mediaFile);
								}

								//Change the CleanupStatus now that we have attempted the purge
								foreach (MediaFile mf in setCleanFlagList)
								{
									mf.CleanupStatus = MediaFile.MediaCleanupStatus.Clean;
									mediaItemDao.Update(mf);
								}
							}
						}
					}
					finally
					{
						_doingMediaPurge = false;
						_purgeEventWaitHandle.Set();
					}
				}
			}

			_doingMediaPurge = false;
		}

		#endregion

		#region Data Accessors

		public long ID
		{
			get { return this.dataObject.mpmediafilenum; }
			set { this.dataObject.mpmediafilenum = value; }
		}

		public long MediaID
		{
			get { return this.dataObject.mpmedianum; }
			set { this.dataObject.mpmedianum = value; }
		}

		public long DocumentID
		{
			get { return this.dataObject.itemnum; }
			set { this.dataObject.itemnum = value; }
		}

		public long RevisionID
		{
			get { return this.dataObject.revisionnum; }
			set { this.dataObject.revisionnum = value; }
		}

		public long Sequence
		{
			get { return this.dataObject.seqnum; }
			set { this.dataObject.seqnum = value; }
		}

		public long StartPage
		{
			get { return this.dataObject.startitempagenum; }
			set { this.dataObject.startitempagenum = value; }
		}

		public long EndPage
		{
			get { return this.dataObject.enditempagenum; }
			set { this.dataObject.enditempagenum = value; }
		}

		public FileFormat MediaFormat
		{
			get { return (FileFormat)this.dataObject.mediaformat; }
			set { this.dataObject.mediaformat = (long)value; }
		}

		public FileContentType ContentType
		{
			get { return (FileContentType)this.dataObject.mpcontenttype; }
			set { this.dataObject.mpcontenttype = (long)value; }
		}

		public long DefaultVideoBitrate
		{
			get { return this.dataObject.videobitratedef; }
			set { this.dataObject.videobitratedef = value; }
		}

		public long VideoWidth
		{
			get { return this.dataObject.videowidth; }
			set { this.dataObject.videowidth = value; }
		}

		public long VideoHeight
		{
			get { return this.dataObject.videoheight; }
			set { this.dataObject.videoheight = value; }
		}

		public long AudioCodec
		{
			get { return this.dataObject.audiocodec; }
			set { this.dataObject.audiocodec = value; }
		}

		public long AudioCodecLevel
		{
			get { return this.dataObject.audiocodeclevel; }
			set { this.dataObject.audiocodeclevel = value; }
		}

		public long AudioBitrate
		{
			get { return this.dataObject.audiobitrate; }
			set { this.dataObject.audiobitrate = value; }
		}

		public long AudioBitsPerSample
		{
			get { return this.dataObject.audiobitspersample; }
			set { this.dataObject.audiobitspersample = value; }
		}

		public long AudioSamplesPerSecond
		{
			get { return this.dataObject.audiosamplespersec; }
			set { this.dataObject.audiosamplespersec = value; }
		}

		public long AudioChannels
		{
			get { return this.dataObject.audiochannels; }
			set { this.dataObject.audiochannels = value; }
		}

		public long VideoLength
		{
			get { return this.dataObject.videolength; }
			set { this.dataObject.videolength = value; }
		}

		public DateTime DateModified
		{
			get { return this.dataObject.datemodified; }
			set { this.dataObject.datemodified = value; }
		}

		public FileFlags Flags
		{
			get { return (FileFlags)this.dataObject.flags; }
			set { this.dataObject.flags = (long)value; }
		}

		public MediaCleanupStatus CleanupStatus
		{
			get { return (MediaCleanupStatus)this.dataObject.cleanupstatus; }
			set { this.dataObject.cleanupstatus = (long)value; }
		}

		public bool IsLive
		{
			get { return FlagUtility.IsFlagSet(Flags, FileFlags.IsLive); }
		}

		/// <summary>
		/// Not stored in the record; only set when parsing a stream name.
		/// </summary>
		public string MediaIdentifier
		{
			get;
			set;
		}

		#endregion

		#region Object Operations

		public void Insert()
		{
			var mediaFileAccessLayer = MediaFileDataAccessRegistry.Instance.GetService().Create(this.DataSourceName);
			mediaFileAccessLayer.Insert(this);
		}

		public void Update()
		{
			var mediaFileAccessLayer = MediaFileDataAccessRegistry.Instance.GetService().Create(this.DataSourceName);
			mediaFileAccessLayer.Update(this);

		}

		#endregion

		/// <summary>
		/// Parses names shaped like identifier_videoBitrate_audioBitrate_widthxheight, reading
		/// fields right to left. Example: "clip_800_128_640x360" gives identifier "clip", video
		/// bitrate 800, audio bitrate 128, width 640, height 360.
		/// </summary>
		public static MediaFile CreateFromStreamName(string dataSourceName, string streamName)
		{

			MediaFile mf = new MediaFile(dataSourceName);
			int s = streamName.LastIndexOf('x');
			// With no 'x' after the first character, an empty record is returned. Missing
			// underscores or non-numeric fields make Substring or Int64.Parse throw.
			if (s > 0)
			{
				mf.VideoHeight = ParseLong(streamName.Substring(s + 1), '_');
				s = streamName.LastIndexOf('_', s - 1);

				mf.VideoWidth = ParseLong(streamName.Substring(s + 1), 'x');
				s = streamName.LastIndexOf('_', s - 1);

				mf.AudioBitrate = ParseLong(streamName.Substring(s + 1), '_');
				s = streamName.LastIndexOf('_', s - 1);

				mf.DefaultVideoBitrate = ParseLong(streamName.Substring(s + 1), '_');
				mf.MediaIdentifier = streamName.Substring(0, s);
			}

			return mf;

		}

		/// <summary>
		/// Only mp4 and vtt/webvtt are recognized, case-insensitively; anything else returns null.
		/// A name without a dot is compared whole.
		/// </summary>
		internal static FileFormat? GetMediaFileFormatFromExtension(string fileName, out bool isCaption)
		{
			FileFormat? retVal = null;
			isCaption = false;
			if (!String.IsNullOrEmpty(fileName))
			{
				var ext = fileName;
				int extSplit = ext.LastIndexOf('.');
				if (extSplit >= 0)
				{
					ext = ext.Substring(extSplit + 1);
				}
				if (string.Compare(ext, "mp4", true) == 0)
				{
					retVal = FileFormat.MP4;
				}
				else if (string.Compare(ext, "vtt", true) == 0 || string.Compare(ext, "webvtt", true) == 0)
				{
					retVal = FileFormat.WEBVTT;
					isCaption = true;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Parses the text up to the first terminator, or all of it if the terminator is absent or
		/// first; Int64.Parse throws on non-numeric text.
		/// </summary>
		private static long ParseLong(string text, char terminator)
		{
			int i = text.IndexOf(terminator);

			return Int64.Parse(i > 0 ? text.Substring(0, i) : text);
		}
	}
}
