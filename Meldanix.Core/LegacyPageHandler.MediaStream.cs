/*
 * Answers page requests for media documents with one of three things: a TIFF still frame, the full
 * media file as a stream, or a streaming playlist URL paired with an empty stream. GetPage
 * resolves the page and its content type, then routes the request. Vendor-hosted media goes to
 * GetTwistagePageData; otherwise, download requests and non-streamable cases use
 * DownloadMediaPageData, and streamable ones use StreamMediaPageData. Every path ends in a
 * PageData built on a stream, with its URL and MIME type set afterwards. Vendor downloads and
 * thumbnails first pass VerifyDownloadIsAvailable, which throws while the media is still being
 * processed or has failed.
 */
using DocumentFormat.OpenXml.EMMA;
using Meldanix.Common.Core.Media;
using Meldanix.Configuration;
using Meldanix.Core.License;
using Meldanix.Core.Media;
using Meldanix.Core.Media.Data;
using Meldanix.Core.Media.Twistage;
using Meldanix.Localization;
using Meldanix.Logging;
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Configuration;
using System.Text;

namespace Meldanix.Core
{
    public sealed partial class DocumentDataProvider
    {
        private class MediaStreamPageHandler : PageHandler
        {
            /// <summary>
            /// Shared across all instances and created once in the static constructor.
            /// </summary>
            private static readonly ContextualTraceLogWriter _logger;

            /// <summary>
            /// The next three constants make up the streaming URL path built in GetMediaAddress:
            /// distribution address, then mediacache, then amlst:&lt;identifier&gt;, then
            /// playlist.m3u8?token=&lt;token&gt;.
            /// </summary>
            private const string MEDIA_CACHE_NAME = "mediacache";
            private const string MEDIA_FILE_NAME = "amlst";
            private const string MEDIA_MANIFEST_FILE = "playlist.m3u8";
            /// <summary>
            /// MIME type reported for streaming results, whose data is a URL rather than file
            /// bytes.
            /// </summary>
            private const string MEDIA_CONTENT_TYPE = "application/x-mpegurl";
            /// <summary>
            /// Name of the app setting that overrides the default vendor streaming API address.
            /// </summary>
            private const string TWISTAGE_API_URL = "TwistageAPIUrl";

            static MediaStreamPageHandler()
            {
                _logger = new ContextualTraceLogWriter("MediaStream", "PageHandler", "", false, 0);
            }


            /// <summary>
            /// TiffImage covers still-frame thumbnails, and MediaStream covers the media itself.
            /// </summary>
            public MediaStreamPageHandler(
                ISessionContext sessionContext,
                IRenditionContext renditionContext
                )
                : base(sessionContext, renditionContext, new ContentType[]
                {
                    ContentType.TiffImage,
                    ContentType.MediaStream
                })
            {
            }

            #region IPageHandler Members

            public override PageHandlerResults GetPage(IGetPageProperties properties)
            {
                PageData pageData = null;
                // Resolved before anything else, so a missing page fails the request before any
                // licence or provider lookup.
                var page = this.GetDocumentPage(properties);
                _logger.WriteDebug("GetPage: Requested page content type: " + properties.GeneralProperties.ContentType.ToString());

                // Captured before the content type is overwritten just below. An AutoDetect
                // request is later passed as isNativeFileDownloadRequested, which forces a
                // download instead of a stream.
                var isAutoDetectPageContentType = properties.GeneralProperties.ContentType == ContentType.AutoDetect;
                // Overwrites the caller's property in place. GetTwistagePageData reads the
                // resolved value to decide whether to return a thumbnail.
                properties.GeneralProperties.ContentType = GetPageProperties.DetermineContentType(
                    properties.GeneralProperties.ContentType,
                    properties.OverlayProperties.OverlaySettings,
                    _renditionContext.Rendition,
                    _sessionContext.Session);
                _logger.WriteDebug("GetPage: Detected page content type: " + properties.GeneralProperties.ContentType.ToString());


                var streamRequested = properties.GeneralProperties.MediaStreamGeneratorProperties.IsStreaming;

                _logger.WriteInfo("Stream requested for MediaStream file '{0}'", streamRequested);

                var mediaProviderForDocType = MediaProvider.GetMediaProviderForDocType(
                        _sessionContext.Session,
                        _renditionContext.Rendition.Document.DocumentTypeID
                        );

                Meldanix.Core.Media.MediaRequestSource requestSource = properties.GeneralProperties.MediaStreamGeneratorProperties.RequestSource;
                // The vendor check takes precedence, so a download request source only matters for
                // media that is not vendor-hosted.
                if (mediaProviderForDocType.IsVendorTwistage)
                {
                    pageData = GetTwistagePageData(
                        properties,
                        page,
                        streamRequested,
                        mediaProviderForDocType.IsLocalStorage);
                }
                else if (requestSource == MediaRequestSource.Download)
                {
                    pageData = DownloadMediaPageData(page);
                }
                else
                {
                    // The AutoDetect flag doubles here as the native-download request.
                    pageData = GetUnityMediaPageData(properties, page, streamRequested, isAutoDetectPageContentType);
                }



                return new PageHandlerResults(pageData);
            }

            public override bool ContentTypeSupported(ContentType contentType)
            {
                return base.ContentTypeSupported(contentType);
            }


            /// <summary>
            /// Streaming through the local media server needs both a non-empty distribution address
            /// and a MediaServer licence; if either is missing, the media is downloaded instead. A
            /// null addressMap counts as having no address.
            /// </summary>
            private bool CanStreamThroughLocalMediaServer(MediaAddressMap addressMap)
            {
                LicenseManager licMan = LicenseManager.GetLicenseManager(_sessionContext.Session.DataSourceName);
                bool hasAddress = addressMap != null &&
                                    addressMap.DistAddress.IsNotNullOrEmpty();
                _logger.WriteDebug("URL generation: has an address '{0}'", hasAddress);
                bool isProductLicensed = licMan.IsProductLicensed(_sessionContext.Session, ServerProductCode.MediaServer);
                _logger.WriteDebug("URL generation: is licensed for media server '{0}'", isProductLicensed);
                bool canReturnUrl = hasAddress &&
                    isProductLicensed;
                _logger.WriteInfo("URL generation: can return URL '{0}'", canReturnUrl);

                return canReturnUrl;
            }


            /// <summary>
            /// Loads the document only to learn its type, uses the type to look up the vendor key
            /// and library, and returns the vendor's metadata JSON as a dynamic object.
            /// </summary>
            private static dynamic GetTwistageMediaMetadata(Session session, long documentID, string externalMediaID)
            {
                Document document = Document.FromID(session, documentID);
                string url, libraryName, key;
                
                MediaProviderDataAccessRegistry.Instance.GetService().Create(session).GetLicenseKeyAndLibraryByDocTypeID(session.DataSourceName, document.DocumentTypeID, out url, out libraryName, out key);
                var api = new TwistageAPI(key, libraryName);
                return api.GetMetadataJSON(externalMediaID);
            }

            /// <summary>
            /// Throws an Exception carrying a localized message unless the media can be fetched.
            /// For InProgress and PendingGeneration items, it asks the vendor for the current
            /// availability. For all other statuses, it decides from the local status alone.
            /// </summary>
            private void VerifyDownloadIsAvailable(MediaItem mediaItem, long documentID)
            {
                bool isMediaAvailableToDownload = false;
                string exceptionMessage = string.Empty;

                if (mediaItem.Status == MediaStatus.InProgress || mediaItem.Status == MediaStatus.PendingGeneration)
                {
                    dynamic twistageMedia;
                    try
                    {
                        // Any failure here is replaced by a generic exception whose message is the
                        // status-error resource key; the original exception is discarded.
                        twistageMedia = GetTwistageMediaMetadata(_sessionContext.Session, documentID, mediaItem.ExternalMediaID);
                    }
                    catch (Exception)
                    {
                        throw new Exception("STR_RC_TWISTAGE_MEDIA_STATUS_ERROR");
                    }

                    // Only the four listed availability values block the download. Any other
                    // value, including one the vendor adds later, counts as available.
                    switch ((string)twistageMedia.availability)
                    {
                        case "inprogress":
                            exceptionMessage = String.Format(Strings.GetString("STR_RC_TWISTAGE_MEDIA_STATUS_INPROGRESS", twistageMedia.progress));
                            break;
                        case "hidden":
                            exceptionMessage = Strings.GetString("STR_RC_TWISTAGE_MEDIA_STATUS_HIDDEN");
                            break;
                        case "errored":
                            exceptionMessage = Strings.GetString("STR_RC_TWISTAGE_MEDIA_STATUS_ERROR");
                            break;
                        case "trash":
                            exceptionMessage = Strings.GetString("STR_RC_TWISTAGE_MEDIA_STATUS_TRASH");
                            break;
                        default:
                            isMediaAvailableToDownload = true;
                            break;
                    }
                }
                else
                {
                    // Uploading, Failed and Queued block the download. Every other local status is
                    // treated as ready.
                    switch (mediaItem.Status)
                    {
                        case MediaStatus.Uploading:
                            exceptionMessage = Strings.GetString("STR_RC_UPLOAD_MEDIA_STATUS_UPLOADING");
                            break;
                        case MediaStatus.Failed:
                            exceptionMessage = Strings.GetString("STR_RC_UPLOAD_MEDIA_STATUS_ERROR");
                            break;
                        case MediaStatus.Queued:
                            exceptionMessage = Strings.GetString("STR_RC_UPLOAD_MEDIA_STATUS_QUEUED");
                            break;
                        default:
                            isMediaAvailableToDownload = true;
                            break;
                    }
                }

                if (!isMediaAvailableToDownload)
                {
                    throw new Exception(exceptionMessage);
                }
            }

            /// <summary>
            /// Empty override, so this handler adds no document properties.
            /// </summary>
            public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
            {
            }

            #endregion

            #region " Helpers "

            /// <summary>
            /// Prefers the DocumentPage already on the request. Otherwise it indexes the
            /// rendition's pages by page number: with one page, page 0 gives Pages[0], while page 1
            /// leaves the page null and the guard throws. A missing page number throws at .Value.
            /// </summary>
            private DocumentPage GetDocumentPage(IGetPageProperties properties)
            {
                DocumentPage documentPage = properties.GeneralProperties.DocumentPage;

                if (documentPage == null)
                {
                    if (_renditionContext.Rendition.Pages.Count > properties.GeneralProperties.PageNumber.Value)
                    {
                        documentPage = _renditionContext.Rendition.Pages[(int)properties.GeneralProperties.PageNumber.Value];
                    }
                }

                Common.Guard.VerifyArgumentNotNull(documentPage, "DefaultPageHandler requires a DocumentPage object. Use different overload.");
                return documentPage;
            }

            private Stream GetLocalStoredDocument(IGetPageProperties properties, DocumentPage page)
            {
                // Reads the media file from local storage in full, rather than from the vendor.
                var resolveUrl = PlatterManagement.Factory.GetRetrieval(_sessionContext.Session).ResolveUrl(page);
                return resolveUrl.GetFullStreamNoTemp();

            }

            /// <summary>
            /// Looks up the vendor credentials for the document type and the media item for the
            /// document's latest revision. It checks availability before downloading, so an
            /// unfinished upload throws instead of returning a partial stream.
            /// </summary>
            private Stream DownloadTwistageDocument(IGetPageProperties properties, DocumentPage page)
            {
                string url, libraryName, key;
                MediaProviderDataAccessRegistry.Instance.GetService().Create(_sessionContext.Session).GetLicenseKeyAndLibraryByDocTypeID(_sessionContext.Session.DataSourceName,page.Document.DocumentTypeID, out url, out libraryName, out key);

                var mediaItem = MediaItem.GetMediaItemFromDocID(_sessionContext.Session.DataSourceName, page.Document.ID, page.Document.LatestRevisionID);
                VerifyDownloadIsAvailable(mediaItem, page.Document.ID);

                return TwistageAsyncFactory.GetTwistageAsync().Download(key, libraryName, mediaItem.ExternalMediaID);
            }

            /// <summary>
            /// Fetches a still frame at the requested resize width, cast to int, and re-encodes it
            /// as TIFF in memory. The vendor stream is disposed once copied.
            /// </summary>
            private Stream GetThumbnailBitmap(IGetPageProperties properties, DocumentPage page)
            {
                string url, libraryName, key;
                MediaProviderDataAccessRegistry.Instance.GetService().Create(_sessionContext.Session).GetLicenseKeyAndLibraryByDocTypeID(_sessionContext.Session.DataSourceName, page.Document.DocumentTypeID, out url, out libraryName, out key);

                var mediaItem = MediaItem.GetMediaItemFromDocID(_sessionContext.Session.DataSourceName, page.Document.ID, page.Document.LatestRevisionID);
                VerifyDownloadIsAvailable(mediaItem, page.Document.ID);

                var api = new TwistageAPI(key, libraryName);
                Stream bytes = api.DownloadStillFrame(mediaItem.ExternalMediaID, (int)properties.ImageProperties.ResizeInformation.Width);

                Bitmap img = new Bitmap(bytes);
                MemoryStream outStream = new MemoryStream();
                img.Save(outStream, System.Drawing.Imaging.ImageFormat.Tiff);
                // Rewinds the stream after saving so the consumer reads the TIFF from its first
                // byte.
                outStream.Seek(0, SeekOrigin.Begin);
                bytes.Dispose();
                return outStream;
            }


            /// <summary>
            /// Checks the video licence first and throws ProductNotLicensedException without it.
            /// The branch order then matters: a TiffImage request always gets a thumbnail, even
            /// when streaming is flagged; otherwise streaming returns a URL, and a non-streaming
            /// request returns the file from local storage or the vendor.
            /// </summary>
            private PageData GetTwistagePageData(IGetPageProperties properties, DocumentPage page, bool isStreamingFlagSet, bool localStore)
            {
                ServerProductCode licenseProductCode = ServerProductCode.OnBaseVideoExperience;

                string fileMimeType = string.Empty;
                Stream fileContents = null;
                string fileExtension = string.Empty;
                string fileUrl = string.Empty;


                if (!LicenseManager.GetLicenseManager(_sessionContext.Session.DataSourceName).IsProductLicensed(_sessionContext.Session, licenseProductCode))
                {
                    throw new License.ProductNotLicensedException("OnBase Video Experience");
                }


                if (properties.GeneralProperties.ContentType == ContentType.TiffImage)
                {
                    fileContents = GetThumbnailBitmap(properties, page);
                    fileExtension = Common.Core.ExtensionString.tif;
                    fileMimeType = "image/tiff";
                }
                else if (isStreamingFlagSet)
                {
                    StringBuilder urlSb = new StringBuilder(100);
                    string twistageApiUrl = ConfigurationManager.AppSettings.Get(TWISTAGE_API_URL);
                    // Falls back to the built-in address when the setting is absent or empty.
                    urlSb.Append((!String.IsNullOrEmpty(twistageApiUrl) ? twistageApiUrl : "https://api2.twistage.com/api/script"));

                    fileUrl = urlSb.ToString();
                    // Streaming results carry no bytes; the client uses the URL instead.
                    fileContents = Stream.Null;
                    fileExtension = _renditionContext.Rendition.FileExtension;
                    fileMimeType = MEDIA_CONTENT_TYPE;
                }
                else
                {
                    if (localStore)
                    {
                        fileContents = GetLocalStoredDocument(properties, page);
                    }
                    else
                    {
                        fileContents = DownloadTwistageDocument(properties, page);
                    }

                    _logger.WriteInfo("Returning stream for document '{0}', rendition '{1}', revision '{2}'",
                                                                                                _renditionContext.Rendition.DocumentID,
                                                                                                _renditionContext.Rendition.ID,
                                                                                                _renditionContext.Rendition.RevisionID);

                    fileExtension = _renditionContext.Rendition.FileExtension;
                    // The MIME type comes from the page's file type, not from the rendition.
                    fileMimeType = page.FileTypeXExtensionMimeType.MimeType;
                }


                // fileUrl stays empty except on the streaming branch.
                PageData PageData = PageData.CreatePageDataOnStream(
                                        fileContents,
                                        fileExtension
                                            );
                PageData.GeneralProperties.URL = fileUrl;
                PageData.GeneralProperties.ContentType = fileMimeType;
                return PageData;
            }

            private Stream GetExistingDocumentToStream(DocumentPage page)
            {
                Stream result = null;
                var resolveUrl = PlatterManagement.Factory.GetRetrieval(_sessionContext.Session).ResolveUrl(page);
                result = resolveUrl.GetFullStreamNoTemp();
                _logger.WriteInfo("Returning stream for document '{0}', rendition '{1}', revision '{2}'", _renditionContext.Rendition.DocumentID, _renditionContext.Rendition.ID, _renditionContext.Rendition.RevisionID);

                return result;
            }

            /// <summary>
            /// Picks the ViewOnDemand address map with the lowest ID, so the choice is stable when
            /// several exist. Returns null when none is configured.
            /// </summary>
            private MediaAddressMap GetMediaAddressMap()
            {
                MediaAddressMap addressMap = null;
                addressMap = MediaAddressMap
                                            .GetMediaAddressMaps(_sessionContext.Session.DataSourceName)
                                            .Where(am => am.AddressType == (long)MediaAddressType.ViewOnDemand)
                                            .OrderBy(am => am.ID)
                                            .FirstOrDefault();
                return addressMap;
            }


            /// <summary>
            /// Builds a tokenized playlist URL for the page's media. Zero media files throws
            /// InvalidDataException, and several files log a message and use the first one.
            /// addressMap is dereferenced without a check; that is only reached through
            /// CanStreamThroughLocalMediaServer, which rejects a null map.
            /// </summary>
            private string GetMediaAddress(DocumentPage page, MediaAddressMap addressMap)
            {
                StringBuilder result = new StringBuilder(100);

                _logger.WriteInfo("Returning URL for document '{0}', rendition '{1}', revision '{2}'", _renditionContext.Rendition.DocumentID, _renditionContext.Rendition.ID, _renditionContext.Rendition.RevisionID);


                MediaFileList mediaFiles = Meldanix.Core.Media.Data.MediaFile.GetMediaFileItemFromDocID(_sessionContext.Session.DataSourceName, page.DocumentID, page.RevisionID);

                if (mediaFiles.Count == 0)
                {
                    throw new InvalidDataException(String.Format("No media files were found for document ID {0}, revision ID {1}", page.DocumentID, page.RevisionID));
                }
                else if (mediaFiles.Count > 1)
                {
                    TraceLogWriter.Write("There is more than one media file for the document.  The first media item will be used.");
                }
                MediaFile mediaFile = mediaFiles.FirstOrDefault();

                // This uses VodDistributionAddress, while the streaming check tested DistAddress.
                result.Append(addressMap.VodDistributionAddress + "/");
                result.Append(MEDIA_CACHE_NAME + "/");

                MediaItem mediaItem = MediaItem.GetMediaItem(_sessionContext.Session.DataSourceName, mediaFile.MediaID);
                result.Append(MEDIA_FILE_NAME + ":");
                result.Append(mediaItem.MediaIdentifier + "/");

                _logger.WriteDebug("URL without token '{0}'", result.ToString());

                // The token is issued for this media item and the current session user, and is
                // appended as the query string after the manifest file name.
                string accessToken =
                    Meldanix.Core.Media.Data.MediaAccessToken.CreateAccessToken(
                        _sessionContext.Session,
                        mediaItem.ID,
                        _sessionContext.Session.User.ID);

                result.Append(MEDIA_MANIFEST_FILE + "?token=");
                result.Append(accessToken);

                return result.ToString();
            }

            /// <summary>
            /// Downloads unless all three conditions for streaming hold. For example, streaming
            /// requested, a licensed local server available and no AutoDetect gives a stream. If
            /// the server is unavailable, streaming is not requested, or AutoDetect was requested,
            /// the file is downloaded.
            /// </summary>
            private PageData GetUnityMediaPageData(IGetPageProperties properties, DocumentPage page, bool isStreaming, bool isNativeFileDownloadRequested)
            {
                PageData pageData = null;
                MediaAddressMap addressMap = GetMediaAddressMap();
                bool localMediaServerForStreaming = CanStreamThroughLocalMediaServer(addressMap);
                bool willDownloadForStreaming = isStreaming && !localMediaServerForStreaming;

                _logger.WriteDebug("GetUnityMediaPageData: Can Stream Through Local Media Server - " + localMediaServerForStreaming.ToString());

                if (isNativeFileDownloadRequested || willDownloadForStreaming || !isStreaming)
                {
                    pageData = DownloadMediaPageData(page);
                }
                else
                {
                    pageData = StreamMediaPageData(page, addressMap);
                }
                return pageData;
            }

            /// <summary>
            /// Returns the stored file bytes, with the MIME type from the page's file type and the
            /// extension from the rendition.
            /// </summary>
            private PageData DownloadMediaPageData(DocumentPage page)
            {
                Stream docStream = GetExistingDocumentToStream(page);
                string contentType = page.FileTypeXExtensionMimeType.MimeType;
                string extension = _renditionContext.Rendition.FileExtension;
                return CreateMediaPageDataOnStream(docStream, contentType, extension);
            }

            /// <summary>
            /// Returns an empty stream plus the playlist URL, typed as an MPEG URL playlist.
            /// </summary>
            private PageData StreamMediaPageData(DocumentPage page, MediaAddressMap addressMap)
            {
                Stream docStream = Stream.Null;
                string contentType = MEDIA_CONTENT_TYPE;
                string extension = _renditionContext.Rendition.FileExtension;
                string url = GetMediaAddress(page, addressMap);
                return CreateMediaPageDataOnStream(docStream, contentType, extension, url);
            }

            /// <summary>
            /// Shared by both Unity paths. url defaults to empty, so download results carry no URL.
            /// </summary>
            private PageData CreateMediaPageDataOnStream(Stream docStream, string contentType, string extension, string url = "")
            {
                PageData PageData = PageData.CreatePageDataOnStream(
                                        docStream,
                                        extension
                                            );
                PageData.GeneralProperties.URL = url;
                PageData.GeneralProperties.ContentType = contentType;
                return PageData;
            }


            #endregion

        }
    }
}
