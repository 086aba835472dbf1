/*
 * Archives audio and video documents as a single media page and records them in the media file and
 * media item tables. Setup asks the media provider for the document type which path to take. On
 * the vendor path it copies the incoming stream into a delete-on-close temp file and chooses an
 * upload name. Otherwise it parses the MP4 and checks codec and bit rate rules. CreatePages or
 * MigratePages then builds one BaseMedia page, and FinishArchival writes the media rows before
 * BeginUploadToTwistage passes the temp stream to the async uploader or to a temp file. The upload
 * callbacks find the media item through IDs stored by createOrUpdateMediaFile, so FinishArchival
 * must run after Setup on the same instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Media;
using Meldanix.Common.Core.Utility;
using Meldanix.Core.License;
using Meldanix.Core.Media;
using Meldanix.Core.Media.Data;
using Meldanix.Core.Media.Twistage;
using Meldanix.Core.PlatterManagement;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Rendering;
using Meldanix.Rendering.Convertors;
using Meldanix.Core.Services;

namespace Meldanix.Core
{
	/// <summary>
	/// A <c>StorageHandler</c> for time-dependent media streams, where the playback is determined by the density of data rather than the
	/// number of pages.
	/// </summary>
	public class MediaStreamStorageHandler : StorageHandler
	{
		#region Private Data Members

		/// <summary>
		/// Properties passed with the storage request. They are replaced by the values read from
		/// the MP4 when the request gave none, and by empty values on the vendor path once
		/// FinishArchival runs; createOrUpdateMediaFile copies them into the media file rows.
		/// </summary>
		private MediaStreamProperties _mediaStreamProperties = null;
		/// <summary>
		/// Delete-on-close copy of the incoming media, made in Setup. A non-null value means an
		/// upload is still pending; BeginUploadToTwistage sets it to null once the stream is handed
		/// off.
		/// </summary>
		private FileStream _uploadFileStream;
		/// <summary>
		/// Name given to the upload, chosen in Setup from the first file path, the document name or
		/// the document type name.
		/// </summary>
		private string _uploadFileName;
		/// <summary>
		/// Starts true and is overwritten from the media provider in Setup; when true, MP4
		/// validation is skipped and the media is uploaded after archival.
		/// </summary>
		private bool _isTwistage = true;
		/// <summary>
		/// Whether the provider stores media locally; on the vendor path this decides whether the
		/// real media or a placeholder is archived.
		/// </summary>
		private bool _localStore = false;
		private String _dataSourceName;
		/// <summary>
		/// Default limit on total bit rate, used when neither the publisher nor the data source
		/// settings give a positive limit.
		/// </summary>
		private const long TENMEGABITSINBITS = 10000000;
		/// <summary>
		/// Multiplier for configured bit rate limits: a limit of 5000 becomes 5,000,000 before it
		/// is compared with the summed audio and video bit rates.
		/// </summary>
		private const long BIT_CONVERSION = 1000;
		/// <summary>
		/// Passed with every external media ID and status update that this handler makes on a media
		/// item.
		/// </summary>
		private const long EXTERNAL_ID_KEY = 3;

		/// <summary>
		/// Set by createOrUpdateMediaFile on the vendor path so that the upload callbacks, which
		/// receive no document context, can look up the media item.
		/// </summary>
		private long _documentID;
		private long _revisionID;

		/// <summary>
		/// Default logger for MediaStreams.
		/// </summary>
		static readonly ContextualTraceLogWriter _logger = new ContextualTraceLogWriter("MediaStream", "StorageHandler");

		/// <summary>
		/// Only audio object type values in this list pass validateMediaProperties; an audio object
		/// type that is not set is not checked.
		/// </summary>
		private static readonly IReadOnlyCollection<int> _allowedAudioObjectTypes = new System.Collections.ObjectModel.ReadOnlyCollection<int>(new List<int> { 64, 103 });
		#endregion

		#region Constructors

		/// <summary>
		/// Caches the session's data source name, which every media table lookup and update in this
		/// handler uses.
		/// </summary>
		public MediaStreamStorageHandler(Session session)
			: base(session)
		{
            _dataSourceName = session.DataSourceName;
		}
		#endregion

		/// <summary>
		/// Releases the temp upload stream if it was never handed off; because it was opened with
		/// DeleteOnClose, this also deletes the backing file.
		/// </summary>
		~MediaStreamStorageHandler()
		{
			if (_uploadFileStream != null)
			{
				_uploadFileStream.Dispose();
			}
		}

		#region StorageHandler Implementation

		/// <summary>
		/// Accepts one page data only. On the vendor path it checks the license, keeps the original
		/// data, swaps in a placeholder unless storage is local, copies the media to a temp stream
		/// and picks an upload name. Otherwise it validates the MP4 before any page is stored.
		/// </summary>
		protected internal override DocumentPageList Setup(PageDataList pageData, DocumentStorageProperties props, Boolean migratePages = false)
		{
            if (pageData.Count > 1)
            {
                throw new InvalidOperationException("This storage handler does not support multiple page datas");
            }
			BaseSetup(pageData, props);

			DocumentPageList pageList = new DocumentPageList();

			_mediaStreamProperties = props.DocumentProperties.MediaStreamProperties;

            PageDataList origPDL = null;
            MediaProvider mediaProvider = MediaProvider.GetMediaProviderForDocType(_session, props.DocumentProperties.DocumentType.ID);

            _localStore = mediaProvider.IsLocalStorage;
            _isTwistage = mediaProvider.IsVendorTwistage;

            if (_isTwistage)
            {
                // Archiving through the vendor path requires the video product license; without it
                // the method throws and nothing is stored.
                if (!LicenseManager.GetLicenseManager(_session.DataSourceName).IsProductLicensed(_session, ServerProductCode.OnBaseVideoExperience))
                    throw new ProductNotLicensedException("OnBase Video Experience");
                
                // Kept so the real media can still be copied to the temp stream, and archived when
                // storage is local, after pageData is swapped for a placeholder.
                origPDL = pageData;

                // The placeholder holds a single zero byte and keeps the original extension, so
                // only a stub page is written to the diskgroup while the real media goes out
                // through the upload.
                if (!_localStore)
                {
                    // Create a Placeholder document for the Twistage
                    pageData = new PageDataList(new PageData(new Byte[1], origPDL[0].GeneralProperties.Extension));
                }

                // We don't want to pass the stream directly from archival to twistage b/c we may be changing the file (e.g. name) during the process
                // Save to a temp file
                string tempFileName = GetTempFileNameForMedia (ExtensionString.tmp);

                // DeleteOnClose removes the temp file as soon as this stream is disposed, whether
                // by BeginUploadToTwistage or by the finalizer; FileShare.Read lets other readers
                // open the file in the meantime.
                _uploadFileStream = new FileStream(tempFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose);

                StreamUtils.CopyStreamToStream(origPDL[0].Stream, _uploadFileStream);
                // Both streams are rewound: the temp stream so the later upload or copy starts at
                // byte zero, and the original so CreatePages can still read it when storage is
                // local.
                _uploadFileStream.Position = 0;
                origPDL[0].Stream.Position = 0;


                // get fileName
                DocumentStorageProperties.DSPSystemProperties sysProps = props.SystemProperties;
                // Name precedence is the first system file path, then the document name plus the
                // rendition extension, then the document type name, a dash and the current Unix
                // seconds; with none of these Setup throws.
                if (sysProps.FilePaths.Count > 0)
                {
                    _uploadFileName = sysProps.FilePaths[0];
                }
                else if (props.DocumentProperties.Document != null)
                {
                    _uploadFileName = props.DocumentProperties.Document.Name + "." + props.DocumentProperties.Rendition.FileExtension;
                }
                else if (props.DocumentProperties.DocumentType != null)
                {
                    // use the Type-LastArchiveDate pattern like the scanning pipeline
                    _uploadFileName = props.DocumentProperties.DocumentType.Name + "-" + (new DateTimeOffset(DateTime.UtcNow)).ToUnixTimeSeconds();
                }
                else
                {
                    throw new ArgumentException("Upload file name not found!");
                }
            }
            else
            {
                // Without the vendor path, each page data is checked against the MP4 rules here,
                // and a failure stops archival before any page is created.
                using (pageList.WritableContext())
                {
                    FileType fileType = props.SystemProperties.FileType;

                    foreach (PageData pd in pageData)
                    {
                        validateMediaStreamProperties(fileType, pd);                    
                    }
                }
            }

            DocumentPageList rtnList = null;
            // With local storage on the vendor path the real media is archived. With remote
            // storage the placeholder is archived. Without the vendor path, pageData is still the
            // original.
            if (_localStore && origPDL != null)
            {
                rtnList = migratePages ? MigratePages(origPDL, props) : CreatePages(origPDL, props);
            }
            else
            {
                rtnList = migratePages ? MigratePages(pageData, props) : CreatePages(pageData, props);
            }
            // Only the placeholder made in this method is disposed; the caller's page data stays
            // open.
            if (origPDL != null)
            {
                if (!_localStore)
                {
                    pageData.Dispose();     //The temporary page data for placeholder document should be discarded.
                }
                pageData = origPDL;               //Restore original pagedata (contains actual media)
            }
            

            return rtnList;
		}

		/// <summary>
		/// Builds the single media page without copying any data. The page points at the location
		/// of the existing rendition's first page and takes its batch and offset flags from that
		/// page. Its size is the layout size when positive, else the stream length. Validation
		/// still runs, so an MP4 that fails the rules stops migration unless the vendor path or a
		/// placeholder flag skips the check.
		/// </summary>
		protected internal override DocumentPageList MigratePages(PageDataList pageDataList, DocumentStorageProperties props)
		{
            if (pageDataList.Count > 1)
            {
                throw new InvalidOperationException("This storage handler does not support multiple page datas");
            }

            DocumentPageList theList = new DocumentPageList();

			using (theList.WritableContext())
			{
				FileType fileType = props.SystemProperties.FileType;
				DocumentPage sourcePage = props.DocumentProperties.Rendition.Pages[0];

				foreach (PageData pd in pageDataList)
				{
					validateMediaStreamProperties(fileType, pd);

					PageCreation creationFlags = 0;
					if (sourcePage.BatchID > 0)
					{
						creationFlags |= PageCreation.DequeueBatch;
					}
					if (sourcePage.Offset > 0)
					{
						creationFlags |= PageCreation.Arranged;
					}

					DocumentPage toAdd = CoreDocumentPage.Create(_session, sourcePage.Offset, props.PageLayoutProperties.Size > 0 ? props.PageLayoutProperties.Size 
                        : pd.Stream.Length, 
                        sourcePage.DiskgroupID, sourcePage.LogicalPlatterID, 0, sourcePage.RelativePath, sourcePage.BatchID, creationFlags, fileType, sourcePage.TextEncoding);
					toAdd.PageCount = 1;
                    toAdd.Type = PageType.BaseMedia;
					theList.Add(toAdd);
				}
			}

			return theList;
		}

		/// <summary>
		/// Reads and validates media file properties of file. If properties are present in the meta stream, validates 
		/// that the two try streams are consistent. If they are not in the meta stream, determines them based on the
		/// MP4 manifest in the meta.
		/// </summary>
		/// <param name="fileType"></param>
		private void validateMediaStreamProperties(FileType fileType, PageData pd)
		{
			// The extension is set from GetExtension before any check, so it is updated even when
			// the manifest check is skipped.
			pd.GeneralProperties.Extension = GetExtension(pd, fileType);

            var skipMediaManifest = false;
            // The manifest is skipped on the vendor path and when the request's properties are
            // flagged as a placeholder document; when the request gave no properties, it is always
            // read.
            if (_isTwistage) //Twistage handles validating the manifest
            {
                skipMediaManifest = true;
            }
            else if (_mediaStreamProperties != null)
            {
                skipMediaManifest = _mediaStreamProperties.IsPlaceholderDocument;
            }

            if (!skipMediaManifest)
            {
                // determine file header properties from the stream
                var mp4Info = new MP4Info(pd.Stream);
                // Reads the file's own tracks; this throws if the stream contains no audio or
                // video track.
                MediaStreamProperties metaProperties = getMediaStreamPropertiesFromMP4Info(mp4Info);

                // compare to properties provided in the meta stream
                if (_mediaStreamProperties == null)
                {
                    // When the request gave no properties, the values read from the file are used
                    // unchanged and then checked against the requirements.
                    _mediaStreamProperties = metaProperties;
                }
                else
                {
                    // validate the inputs against each other
                    validateMediaMetaProperties(_mediaStreamProperties, metaProperties);
                }

                //validate the media properties meet the MediaStream Requirements
                validateMediaProperties(_mediaStreamProperties);
            }
		}

        /// <summary>
        /// The first argument holds the values passed with the request and the second holds those
        /// read from the file. Missing bit rates, or a missing resolution for video, throw. A
        /// mismatch with the file is only logged: a request video bit rate of 2,000,000 against
        /// 1,800,000 in the file logs an error and archival continues.
        /// </summary>
        private void validateMediaMetaProperties(MediaStreamProperties metaProperties, MediaStreamProperties inStreamProperties)
		{
			// Validate audio and video bitrate were set
			if (metaProperties.VideoBitRate == 0 && metaProperties.AudioBitRate == 0)
			{
				throw new ArgumentException("The audio and/or video bitrate must all be set.");
			}

			if (metaProperties.VideoBitRate > 0)
			{
				// Validate video resolution is set
				if (metaProperties.Resolution.Width == 0 || metaProperties.Resolution.Height == 0)
				{
					throw new ArgumentException("The video resolution must be set.");
				}
			}

			// Compare input file to properties set in request
			if ((metaProperties.VideoBitRate > 0 && metaProperties.VideoBitRate != inStreamProperties.VideoBitRate)
				|| (metaProperties.AudioBitRate > 0 && metaProperties.AudioBitRate != inStreamProperties.AudioBitRate))
			{
				// A zero bit rate in the request is not compared, so a request that gives only an
				// audio bit rate never checks the file's video bit rate.
				_logger.WriteError("Video properties in the file data do not match those that were passed into the service call. Client Video Bitrate: {0}, Server Video Bitrate: {1}, Client Audio Bitrate: {2}, Server Audio Bitrate: {3}",
					metaProperties.VideoBitRate.ToString(), inStreamProperties.VideoBitRate.ToString(), metaProperties.AudioBitRate.ToString(), inStreamProperties.AudioBitRate.ToString());
			}
		}

		/// <summary>
		/// Builds properties from the first video track and the first audio track. Video supplies
		/// resolution, file type, frame rate, subtype and bits per pixel; audio supplies language
		/// and audio subtype. Where one of the two tracks is missing, each of these falls back to
		/// the other track, except the video-only and audio-only fields.
		/// </summary>
		private MediaStreamProperties getMediaStreamPropertiesFromMP4Info(MP4Info mp4Info)
		{
			// If there are no audio or video tracks - return
			if (mp4Info.Count(x => x.Type == MP4TrackInfo.TrackType.Audio || x.Type == MP4TrackInfo.TrackType.Video) == 0)
			{
				// Throwing here before any track is used means that, after this check, at least
				// one of audioTrack and videoTrack is non-null.
				throw new InvalidOperationException("No audio or video track found for the media stream");
			}

			// Give video track priority
			MP4TrackInfo videoTrack = mp4Info.FirstOrDefault(x => x.Type == MP4TrackInfo.TrackType.Video);
			MP4TrackInfo audioTrack = mp4Info.FirstOrDefault(x => x.Type == MP4TrackInfo.TrackType.Audio);

			// An audio-only file gets a 0 by 0 resolution and a video bit rate of zero.
			Int64 width = videoTrack?.Width ?? 0;
			Int64 height = videoTrack?.Height ?? 0;
			Int64 audioBitrate = audioTrack != null ? audioTrack.BitRate : 0;
			Int64 videoBitrate = videoTrack != null ? videoTrack.BitRate : 0;

			MediaStreamProperties streamProps = new MediaStreamProperties(new System.Windows.Size(width, height), audioBitrate, videoBitrate);

			// Get duration, framerate, and language from recognized track types
			streamProps.FileType = videoTrack != null ? videoTrack.Coding : audioTrack.Coding;
			streamProps.DurationInMilliseconds = videoTrack != null ? videoTrack.DurationInMilliseconds : 0; // video track duration should take priority
			// The final duration is the longer of the two tracks when both exist: video at 60,000
			// ms and audio at 60,500 ms give 60,500. Otherwise it is the duration of the single
			// track present.
			if (audioTrack != null && videoTrack != null)
			{
				streamProps.DurationInMilliseconds = (audioTrack.DurationInMilliseconds > videoTrack.DurationInMilliseconds) ? audioTrack.DurationInMilliseconds : videoTrack.DurationInMilliseconds;
			}
			else if (audioTrack != null)
			{
				streamProps.DurationInMilliseconds = audioTrack.DurationInMilliseconds;
			}
			else
			{
				streamProps.DurationInMilliseconds = videoTrack.DurationInMilliseconds;
			}

			streamProps.FrameRate = videoTrack != null ? videoTrack.FrameRate : audioTrack.FrameRate;
			streamProps.Language = audioTrack != null ? audioTrack.Language : videoTrack.Language;

			if (videoTrack != null)
			{
				streamProps.VideoSubtype = videoTrack.CodingName;
				streamProps.VideoBitsPerPixel = videoTrack.BitDepth;
			}

			if (audioTrack != null)
			{
				// Currently only need to get audio subtype
				streamProps.AudioSubType = audioTrack.CodingName;
			}

			return streamProps;
		}

		/// <summary>
		/// Validate that the video properties match the requirements for media streaming
		/// </summary>
		/// <param name="props"></param>
		private void validateMediaProperties(MediaStreamProperties props)
		{
			// Each check runs only when its field is set (non-null or non-zero), so missing values
			// pass. File type must be avc1 or mp4a, ignoring case; video subtype must be h.264 or
			// x264; bits per pixel must be 8 or 24. Each failure is logged before
			// NotSupportedException is thrown.
			if (props.FileType != null && 
				!(props.FileType.ToLower().Equals("avc1") || props.FileType.ToLower().Equals("mp4a")))
			{
				_logger.WriteError("Media did not meet FileType requirement, was '{0}'", props.FileType);
				throw new NotSupportedException("The media must be an avc1 or mp4a");
			}

			if (props.VideoSubtype != null && 
				!(props.VideoSubtype.ToLower().Equals("h.264") || props.VideoSubtype.ToLower().Equals("x264")))
			{
				_logger.WriteError("Media did not meet VideoSubtype requirement, was '{0}'", props.VideoSubtype);
				throw new NotSupportedException("The media's video subtype must be either H264 or x264");
			}

			if (props.VideoBitsPerPixel != 0 && !(props.VideoBitsPerPixel == 8 || props.VideoBitsPerPixel == 24))
			{
				_logger.WriteError("Media did not meet VideoBitsPerPixel requirement, was '{0}'", props.VideoBitsPerPixel);
				throw new NotSupportedException("The media's video bits per pixel must be 8 or 24 bits per pixel");
			}

			if (props.AudioObjectType != null && !_allowedAudioObjectTypes.Contains(props.AudioObjectType.Value))
			{
				_logger.WriteError("Media did not meet AudioObjectType requirement, was '{0}'", props.AudioObjectType);
				throw new NotSupportedException("The media's audio subtype must be Aac");
			}

			// The limit applies to the sum: video at 9,500,000 plus audio at 600,000 is
			// 10,100,000, which fails the default limit of 10,000,000.
			long maxBitratAllowed = getMaxBitrateAllowed();
			var totalBitrate = props.VideoBitRate + props.AudioBitRate;

			if (totalBitrate > maxBitratAllowed)
			{
				_logger.WriteError("Media did not meet bit rate requirement, was '{0}'", totalBitrate);
				throw new NotSupportedException(string.Format("The media's bit rate must be {0} bits or less", maxBitratAllowed));
			}
		}

		/// <summary>
		/// Returns the Maximum BitRate Allowed for current Twistage Configuration
		/// </summary>
		/// <returns></returns>
		private long getMaxBitrateAllowed()
		{

			// A positive limit on the current user's media publisher wins, then a positive data
			// source media setting, then the default. Either configured limit is multiplied by
			// BIT_CONVERSION, so a publisher limit of 8000 allows 8,000,000.
			long maxBitratAllowed = TENMEGABITSINBITS; //hard-coded as default
			MediaPublisher mp = MediaPublisher.GetMediaPublisherByUserID(_session, _session.User.ID);
			//check for Account Level Configuration Override of Max Media Bitrate
			if (mp != null && mp.BitrateLimit > 0)
			{
				maxBitratAllowed = mp.BitrateLimit * BIT_CONVERSION;
			}
			else
			{
				MediaSettings mediaSetting = MediaSettings.GetMediaSettings(_dataSourceName);
				if (mediaSetting != null && mediaSetting.BitrateLimit > 0)
				{
					maxBitratAllowed = mediaSetting.BitrateLimit * BIT_CONVERSION;
				}
			}
			return maxBitratAllowed;
		}

		/// <summary>
		/// Copies the single page data into the storage diskgroup through the archival service and
		/// builds a one-page BaseMedia entry from the returned location. A batch ID above zero adds
		/// DequeueBatch and an offset above zero adds Arranged; the size is the layout size when
		/// positive, else the stored length.
		/// </summary>
		protected internal override DocumentPageList CreatePages(PageDataList pageDataList, DocumentStorageProperties props)
		{
            if (pageDataList.Count > 1)
            {
                throw new InvalidOperationException("This storage handler does not support multiple page datas");
            }

			DocumentPageList theList = new DocumentPageList();

			using (theList.WritableContext())
			{
				IArchival archivalService = Factory.GetArchival(_session);
				long storageDiskgroupId = StorageHandler.GetDiskgroupIDForStorage(_session, props);
				FileType fileType = props.SystemProperties.FileType;

				foreach (PageData pd in pageDataList)
				{
					pd.GeneralProperties.Extension = GetExtension(pd, fileType);
					StorageRef storageRef = archivalService.CopyPageToDiskgroup(storageDiskgroupId, pd, fileType, props.DocumentProperties.TextEncoding);

					PageCreation creationFlags = 0;

					if (props.BatchProperties.BatchID > 0)
					{
						creationFlags |= PageCreation.DequeueBatch;
					}

					if (props.PageLayoutProperties.Offset > 0)
					{
						creationFlags |= PageCreation.Arranged;
					}

					DocumentPage toAdd = CoreDocumentPage.Create(_session, props.PageLayoutProperties.Offset, 
                        props.PageLayoutProperties.Size > 0 ? props.PageLayoutProperties.Size 
                        : storageRef.Length
                        , storageRef.DiskgroupId, storageRef.LogicalPlatterId, 0, storageRef.RelativePath, props.BatchProperties.BatchID, creationFlags, fileType, storageRef.TextEncoding);

					toAdd.PageCount = 1;
                    toAdd.Type = PageType.BaseMedia;
					theList.Add(toAdd);
				}
			}

			return theList;
		}


		protected internal override void FinishArchival(Rendition rendition, Boolean newRevision)
		{
			// Uses the rendition's revision, or one past the document's highest revision when a
			// new revision is being made. The media rows are written before the upload starts
			// because that write stores the IDs the upload callbacks use to find the media item.
			long revisionId = rendition.RevisionID;
			if (newRevision)
			{
				revisionId = rendition.Document.MaximumRevisionID + 1;
			}
			createOrUpdateMediaFile(rendition.Document.ID, revisionId);
			// Upload to twistage
			BeginUploadToTwistage(rendition.Document.DocumentTypeID);
		}

		/// <summary>
		/// Works like the rendition overload, except that without a new revision the document's
		/// latest revision is used.
		/// </summary>
		protected internal override void FinishArchival(Document document, Boolean newRevision)
		{
			createOrUpdateMediaFile(document, newRevision);
			// Upload to twistage
			BeginUploadToTwistage(document.DocumentTypeID);
		}

		#region MediaStream-Specific Methods

		// Move entries to the MediaFile and MediaItem Table now that we've actually archived
		private void createOrUpdateMediaFile(Document document, Boolean newRevision)
		{
			// Rejects a null document, and any document without a positive ID, before a revision
			// is chosen.
			Guard.VerifyArgumentNotNull(document, "Document cannot be null");
			if (document.ID <= 0)
			{
				throw new ArgumentException("Document Id must be set for Media Streams");
			}

			long revisionId = document.LatestRevisionID;
			if ( newRevision)
			{
				revisionId = document.MaximumRevisionID + 1;
			}
			createOrUpdateMediaFile(document.ID, revisionId);
		}
		
		private void createOrUpdateMediaFile(long documentID, long revisionID)
		{
			// Inserts a media item and a media file when none exists for this document and
			// revision; otherwise every existing media file row is overwritten with the current
			// properties. Off the vendor path it relies on _mediaStreamProperties having been set
			// by the request, or by validation in Setup or MigratePages.
			Guard.VerifyArgumentGreaterThanZero(documentID, "Document ID must be greater than 0");
			MediaFileList mediaFiles = MediaFile.GetMediaFileItemFromDocID(_dataSourceName, documentID, revisionID);

            if (_isTwistage)
            {
                // On the vendor path, zero size and bit rates are recorded whatever the request
                // said, and the IDs are kept for BeginUploadToTwistage and its callbacks.
                _mediaStreamProperties = new MediaStreamProperties(new System.Windows.Size(), 0);  //actual media dimensions handled by upload and finish methods
                _documentID = documentID;
                _revisionID = revisionID;
            }
            if (mediaFiles.Count == 0)
			{
				// The media item is created first because the new media file row needs its ID.
				MediaItem newMediaItem = MediaItem.CreateMediaItem(_dataSourceName, _mediaStreamProperties.MediaIdentifier, 0, _isTwistage);
				MediaFile newMediaFile = new MediaFile(_dataSourceName)
				{
					MediaID = newMediaItem.ID,
					DocumentID = documentID,
					RevisionID = revisionID,
					MediaFormat = MediaFile.FileFormat.MP4,
					ContentType = MediaFile.FileContentType.AudioVideo,
					VideoWidth = (long)_mediaStreamProperties.Resolution.Width,
					VideoHeight = (long)_mediaStreamProperties.Resolution.Height,
					DefaultVideoBitrate = _mediaStreamProperties.VideoBitRate,
					AudioBitrate = _mediaStreamProperties.AudioBitRate,
					VideoLength = _mediaStreamProperties.DurationInMilliseconds,
					DateModified = DataSource.GetDataSourceTime(_dataSourceName),
					CleanupStatus = (MediaFile.MediaCleanupStatus)_mediaStreamProperties.CleanupStatus
				};
				newMediaFile.Insert();
			}
			else
			{
				// Every row found for the document and revision gets the same values, and
				// DateModified is taken from the data source's clock.
				foreach(MediaFile mediaFile in mediaFiles) 
				{
					mediaFile.MediaFormat = MediaFile.FileFormat.MP4;
					mediaFile.ContentType = MediaFile.FileContentType.AudioVideo;
					mediaFile.VideoWidth = (long)_mediaStreamProperties.Resolution.Width;
					mediaFile.VideoHeight = (long)_mediaStreamProperties.Resolution.Height;
					mediaFile.DefaultVideoBitrate = _mediaStreamProperties.VideoBitRate;
					mediaFile.AudioBitrate = _mediaStreamProperties.AudioBitRate;
					mediaFile.VideoLength = _mediaStreamProperties.DurationInMilliseconds;
					mediaFile.DateModified = DataSource.GetDataSourceTime(_dataSourceName);
					mediaFile.CleanupStatus = (MediaFile.MediaCleanupStatus)_mediaStreamProperties.CleanupStatus;
					mediaFile.Update();
				}
			}
		}
#endregion

		/// <summary>
		/// Upload to twistage. Must be called after media file is created.
		/// </summary>
		/// <param name="documentTypeID"></param>
		private void BeginUploadToTwistage(long documentTypeID)
		{
			// Does nothing when no temp stream is pending, such as off the vendor path or after an
			// earlier call has already handed the stream off.
			if (_uploadFileStream != null)
			{
				// The display name is the safe file name without its extension and trimmed, so a
				// name made only of spaces is rejected.
				var nameToUse = FileNameUtils.SafeFileFromName(_uploadFileName);
				string displayName = Path.GetFileNameWithoutExtension(nameToUse).Trim();
				string ext = Path.GetExtension(nameToUse);
				string fileNameWithExt = string.Empty;
				StringBuilder sb = new StringBuilder(); //Protect from memory leak if not Disposed.
				if (displayName.Length <= 0)
				{
					throw new InvalidOperationException("This storage handler does not accept blank upload file names.");
				}

                // When no upload task is set up, this process uploads directly through the async
                // client; otherwise the media is left in a temp file for another process to
                // upload.
                if (!MediaProvider.IsMediaUploadTaskSetup(_session))
				{
                    IMediaProviderDataAccess da = MediaProviderDataAccessRegistry.Instance.GetService().Create(_session);
					string userToken = null;
					string categoryName = null;
					string projectToken = null;
                    // The user token, category and project token all come from the provider
                    // configuration of the document type.
                    da.GetLicenseKeyAndLibraryByDocTypeID(_dataSourceName, documentTypeID, out categoryName, out userToken, out projectToken);
                    ITwistageAsync twistageAsync = TwistageAsyncFactory.GetTwistageAsync();

                    // Restore filename and extension
                    string uploadName = displayName;
                    sb.Append(displayName);
                    sb.Append(ext);
                    fileNameWithExt = sb.ToString();

                    
					//Additional custom data
					Hashtable additionalCustomData = new Hashtable();
					additionalCustomData.Add("uploadtype", "new");

					CancellationTokenSource source = new CancellationTokenSource();
					//Parameter: deleteTempFile will determine whether or not to dispose a supplied file stream upon completion normal or otherwise
                    twistageAsync.Upload(_uploadFileStream, fileNameWithExt, uploadName, _session.User.DisplayName, userToken, categoryName, projectToken, additionalCustomData, OnUploadProgressUpdate, OnUploadComplete, OnUploadError, source.Token, false, true);

                    // Marks the media item as upload started straight away, without waiting for a
                    // first progress report.
                    OnUploadProgressUpdate(0);

					// Clearing the field means neither the finalizer nor a later call touches the
					// stream handed to the upload.
					_uploadFileStream = null;
				}
				else
				{
					// Save file temporarily
					string tempFileName = GetTempFileNameForMedia(ext.TrimStart(new char[1] { '.' }));

                    // Append file directory, build out display name
                    sb.Append(Path.GetDirectoryName(tempFileName));
                    // The saved name is the temp directory, the display name, an underscore and
                    // the temp file name: display name Clip with temp file abc.mp4 in directory D
                    // gives D\Clip_abc.mp4.
                    sb.Append(@"\");
                    sb.Append(displayName);
                    sb.Append("_");
                    sb.Append(Path.GetFileName(tempFileName));

                    // Update File Name with results
                    fileNameWithExt = sb.ToString();

					//Save data to temp file so kiosk can pick it up
					using (Stream saveFileStream = new FileStream(fileNameWithExt, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read))
					{
						// Copies from the stream's current position, which Setup left at zero.
						_uploadFileStream.CopyTo(saveFileStream);
						saveFileStream.Flush();
						saveFileStream.Close();
					}

					MediaItem mediaItem = MediaItem.GetMediaItemFromDocID(_dataSourceName, this._documentID, this._revisionID);
					// The saved path is stored as the external ID so the other process can locate
					// the file.
					MediaItem.UpdateExternalMediaIDAndStatus(_dataSourceName, mediaItem.MediaIdentifier, fileNameWithExt, EXTERNAL_ID_KEY, MediaStatus.TwistageProcessingWithTempFileSet);

					// Disposing the delete-on-close stream removes the temp copy made in Setup;
					// only the saved file remains.
					_uploadFileStream.Dispose();

					_uploadFileStream = null;
				}
			}
		}

		/// <summary>
		/// Progress reports only mark the upload as started; the progress value itself is not
		/// stored.
		/// </summary>
		private void OnUploadProgressUpdate(double progress)
		{
		    MediaItem mediaItem = MediaItem.GetMediaItemFromDocID(_dataSourceName, this._documentID, this._revisionID);
			MediaItem.UpdateExternalMediaIDAndStatus(_dataSourceName, mediaItem.MediaIdentifier, string.Empty, EXTERNAL_ID_KEY, MediaStatus.TwistageProcessingWithUploadStarted);
		}

        /// <summary>
        /// Stores the video ID returned by the upload as the external ID and sets the item to
        /// completed, awaiting run.
        /// </summary>
        private void OnUploadComplete(string videoID, string filename, Boolean deleteTempFile)
        {
            MediaItem mediaItem = MediaItem.GetMediaItemFromDocID(_dataSourceName, this._documentID, this._revisionID);

            // Use server to update
			MediaItem.UpdateExternalMediaIDAndStatus(_dataSourceName, mediaItem.MediaIdentifier, videoID, EXTERNAL_ID_KEY, MediaStatus.TwistageProcessingCompletedAwaitingRun);
		}

        /// <summary>
        /// Clears the external ID, sets the error status and logs the error message together with
        /// the document ID.
        /// </summary>
        private void OnUploadError(string errorInfo, string fullFilePath, Boolean deleteTempFile)
        {
            MediaItem mediaItem = MediaItem.GetMediaItemFromDocID(_dataSourceName, this._documentID, this._revisionID);

			// Update status to media error
			MediaItem.UpdateExternalMediaIDAndStatus(_dataSourceName, mediaItem.MediaIdentifier, string.Empty, EXTERNAL_ID_KEY, MediaStatus.Error);
			// log the error
			_logger.WriteError("Media upload failed for document {0}. Error: {1}", _documentID, errorInfo);
		}

		/// <summary>
		/// With a configured media upload directory, returns a GUID-named path there, using tmp
		/// when no extension is given; otherwise it defers to TempFileStorage, passing the
		/// extension unchanged.
		/// </summary>
		private string GetTempFileNameForMedia(string extension)
		{
			string ret = null;
			// Get customized TempFileStorage from config file
			string tempDirectory = Meldanix.Common.Core.Media.MediaConfiguration.Settings.MediaUploadDirectory.Value;
			if (!string.IsNullOrEmpty(tempDirectory))
			{
				string ext = extension;
				if (String.IsNullOrEmpty(extension))
				{
					ext = "tmp";
				}
				ret = Path.Combine(tempDirectory, Guid.NewGuid().ToString() + "." + ext);
			}
			else
			{
				//Use default
				ret = TempFileStorage.GetFullTempFileName(extension);
			}

			return ret;
		}
		#endregion
	}
}
