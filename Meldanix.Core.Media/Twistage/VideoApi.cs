/*
 * Provides the video-specific calls on top of the MediaApi base, mostly by passing the "video"
 * media type and an ID to the base's generic helpers for metadata, upload, import, assets,
 * deletion, download, update, search and statistics. Overloads without an ID parameter use the
 * VideoID field set by the constructor, while those with one ignore it. Still-frame URLs, slicing
 * and paged search are assembled here. Search results are deserialized from JSON into
 * VideoSearchPage objects and walked page by page, with caller callbacks deciding whether to
 * continue.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using Meldanix.Diagnostics;
using Meldanix.Logging;
using Meldanix.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Meldanix.Core.Media.Twistage
{
    /// <summary>
    /// Encapsulates video-specific functionality provided by the API.
    /// </summary>
    public class VideoApi : MediaApi
    {
        /// <summary>
        /// Width used by DownloadVideoStillFrameAsStream when the caller passes 0.
        /// </summary>
        const int STILLFRAME_DEFAULT_WIDTH = 200;

        /// <summary>
        /// Target of the overloads that take no video ID; it is empty unless set by a constructor
        /// or directly, since the field is public.
        /// </summary>
        public string VideoID = string.Empty;

        /// <summary>
        /// Return true to continue with the next page or video, or false to stop the whole search.
        /// </summary>
        public delegate bool VideoSearchPageAction(VideoSearchPage page);
        public delegate bool VideoSearchVideoAction(VideoInfo videoInfo);

        /// <summary>
        /// Initializes a new VideoApi.
        /// </summary>
        public VideoApi()
        {
            VideoID = string.Empty;
        }

        public VideoApi(string videoID)
        {
            VideoID = videoID;
        }

        public VideoApi(string baseURL, string companyID, string licenseKey) : base(baseURL, companyID, licenseKey)
        {
            VideoID = string.Empty;
        }

        public VideoApi(string baseURL, string companyID, string licenseKey, string videoID) : base(baseURL, companyID, licenseKey)
        {
            VideoID = videoID;
        }

        #region Attribute-based Methods
        // GET /videos/:id.(xml|json)
        // GET /playlists/:id.(xml|json)
        public string GetVideoMetadata(string format)
        {
            // Uses the VideoID field, so an instance created without an ID passes an empty string.
            return GetMetadata("video", VideoID, format, null);
        }

        // GET /videos/:id.(xml|json)
        // GET /playlists/:id.(xml|json)
        public string GetVideoMetadata(string videoid, string format)
        {
            return GetMetadata("video", videoid, format, null);
        }

        // GET /playlists/:id.(xml|json)
        public string GetPlaylistMetadata(string playlistid, string format, Hashtable args)
        {
            return GetMetadata("playlist", playlistid, format, args);
        }

        // POST /videos/upload.(xml|json)
        public string UploadVideo(string videoPath, string videoTitle, string contributor, string library, Hashtable args, CancellationToken token, Stream fileData=null)
        {
            return UploadMedia(videoPath, videoTitle, contributor, library, args, token, fileData);
        }

        // POST /videos/import.(xml|json)
        public string ImportVideosFromEntries(string contributor, string library, Hashtable entries)
        {
            // The base class turns the entries into import XML, and no extra arguments are sent.
            return ImportVideosFromXMLString(CreateMediaImportXMLFromHash(entries), contributor, library, null);
        }

        // POST /videos/import.(xml|json)
        public string ImportVideosFromXMLString(string xml, string contributor, string library, Hashtable args)
        {
            return ImportMediaFromXML("video", xml, contributor, library, args);
        }

        // POST /videos/import.(xml|json)
        public string ImportVideosFromXMLFile(string filePath, string contributor, string library, Hashtable args)
        {
            // Reads the whole file into a string first, then sends it exactly as the XML-string
            // overload does.
            string xml = ReadFromTextFile(filePath);
            return ImportMediaFromXML("video", xml, contributor, library, args);
        }

        // POST /videos/:id/assets.(xml|json)
        public string CreateVideoAssetFromEntries(string _videoId, Hashtable entries)
        {
            return CreateMediaAssetFromEntries("video", _videoId, entries);
        }

        // POST /videos/:id/assets.(xml|json)
        public string CreateVideoAssetFromEntries(Hashtable entries)
        {
            return CreateVideoAssetFromEntries(VideoID, entries);
        }

        // POST /videos/:id/assets.(xml|json)
        public string CreateVideoAssetFromXMLString(string xml, Hashtable args)
        {
            return CreateMediaAssetFromXML("video", VideoID, xml, args);
        }

        // POST /videos/:id/assets.(xml|json)
        public string CreateVideoAssetFromXMLFile(string filePath, Hashtable args)
        {
            string xml = ReadFromTextFile(filePath);
            return CreateMediaAssetFromXML("video", VideoID, xml, args);
        }

        // DELETE /videos/:id(.:format)
        public string DeleteVideo(string videoID)
        {
            return DeleteMedia("video", videoID);
        }

        // GET /videos/:id/formats/:format_name[/assets/:asset_id][.:format]
        public bool DownloadVideo(string videoid, string destFolder, string assetid, string format, string ext, bool downloadAsPlay)
        {
            return DownloadMedia("video", videoid, destFolder, assetid, format, ext, downloadAsPlay);
        }

        // GET /videos/:id/formats/:format_name[/assets/:asset_id][.:format]
        public Stream DownloadVideoAsStream(string videoid, string assetid, string format, string ext, bool downloadAsPlay)
        {
            return DownloadMediaAsStream("video", videoid, assetid, format, ext, downloadAsPlay);
        }

        // GET /videos/:id/screenshots/[width Wpx.]original.:format
        public Stream DownloadVideoStillFrameAsStream(string videoid, int width)
        {
            // Width 0 becomes 200 here, so this method never asks for the original-size image;
            // calling GetStillFramesUrl directly with 0 does.
            int widthDefaulted = width == 0 ? STILLFRAME_DEFAULT_WIDTH : width;
            string url = GetStillFramesUrl(videoid, widthDefaulted);
            return DownloadMediaAsStillFrameStream(url);
        }

        // GET /videos/:id/formats/source
        public Stream DownloadVideoAsStream(string videoid)
        {
            return DownloadMediaAsStream("video", videoid, null, null, null, false);
        }

        // PUT /videos/:id(.:format)
        public string UpdateVideo(Hashtable args)
        {
            return UpdateMedia("video", VideoID, args);
        }

        // PUT /videos/:id(.:format)
        public string UpdateVideo(string videoid, Hashtable args)
        {
            return UpdateMedia("video", videoid, args);
        }

        public string GetStillFramesUrl()
        {
            return GetStillFramesUrl(VideoID, 0);
        }

        public string GetStillFramesUrl(string videoid)
        {
            return GetStillFramesUrl(videoid, 0);
        }

        public string GetStillFramesUrl(string videoid, int width)
        {
            MediaAPIValidation.ValidateStringInput(videoid, "videoid");
            // Example: videoid "abc" with width 640 gives BaseURL +
            // "/videos/abc/screenshots/640w.jpg", and width 0 gives
            // ".../screenshots/original.jpg".
            return BaseURL + "/videos/" + videoid + "/screenshots/" + (width != 0 ? width.ToString() + "w.jpg" : "original.jpg");
        }

        public string GetDownloadUrlForSourceAsset(string videoid)
        {
            MediaAPIValidation.ValidateStringInput(videoid, "videoid");
            Hashtable randomargs = new Hashtable();
            // Asks the base URL builder for the source format by setting the format argument to
            // SOURCE_VIDEO_FORMAT.
            randomargs["format"] = SOURCE_VIDEO_FORMAT;
            return GetDownloadUrl("video", videoid, randomargs);
        }

        public string GetDownloadUrl(string videoid, Hashtable args)
        {
            MediaAPIValidation.ValidateStringInput(videoid, "videoid");
            return GetDownloadUrl("video", videoid, args);
        }

        // GET /videos/search.(xml|json)
        public string SearchVideos(Hashtable args, string format)
        {
            // A company-wide search uses CompanyID, so it is validated before searching with no
            // library.
            MediaAPIValidation.ValidateStringInput(CompanyID, "companyId");
            return Search(args, null, "video", format);
        }

        // GET /libraries/:library_id/videos/search.(xml|json)
        public string SearchVideos(string libraryId, Hashtable args, string format)
        {
            // Validates the library ID instead of CompanyID before the library-scoped search.
            MediaAPIValidation.ValidateStringInput(libraryId, "libraryId");
            return Search(args, libraryId, "video", format);
        }

        // GET /videos/search.json
        public VideoSearchPage SearchVideos(Hashtable args)
        {
            // Always requests JSON so the response can be deserialized into a VideoSearchPage.
            return JsonConvert.DeserializeObject<VideoSearchPage>(SearchVideos(args, "json"));
        }

        public void SearchVideosEachPage(Hashtable args, VideoSearchPageAction processPage)
        {
            // Works on a copy so the page numbers written below never change the caller's table.
            Hashtable randomargs = new Hashtable(args);
            VideoSearchPage videoSearchPage = null;
            bool continueQuery = true;

            do
            {
                // Hashtable.Add throws on an existing key, so any page value from the caller or
                // the previous pass is removed first. The first request asks for page 1, and each
                // later one for the previous page's number plus 1.
                randomargs.Remove("page");
                randomargs.Add("page", videoSearchPage == null ? 1 : videoSearchPage.getPageInfo().getPageNumber() + 1);
                videoSearchPage = SearchVideos(randomargs);
                // The callback sees every fetched page, including the last. The loop stops after
                // the page flagged as last or once the callback returns false. For example, with
                // three pages and a callback that always returns true, pages 1, 2 and 3 are
                // fetched and the loop ends.
                continueQuery = processPage(videoSearchPage);
            }
            while (!videoSearchPage.getPageInfo().getIsLastPage() && continueQuery != false);
        }

        public void SearchVideosEach(Hashtable args, VideoSearchVideoAction processVideo)
        {
            // Adapts the per-video callback to the page callback: the first false from
            // processVideo ends the current page and stops further pages as well.
            VideoSearchPageAction videoSearchPageFunction = (VideoSearchPage page) =>
            {
                foreach (VideoInfo videoInfo in page.getVideos())
                {
                    if (processVideo(videoInfo) == false)
                        return false;
                }
                return true;
            };

            SearchVideosEachPage(args, videoSearchPageFunction); 
        }

        #endregion

        #region Element-based Methods

        // PUT /videos/:id/formats/:format_name/slice(.:format)
        public void SliceVideo(string format, string strXml, string contributor, string library)
        {
            SliceVideo(VideoID, format, strXml, contributor, library);
        }

        // PUT /videos/:id/formats/:format_name/slice(.:format)
        public void SliceVideo(string videoid, string format, string strXml, string contributor, string library)
        {
            MediaAPIValidation.ValidateStringInput(videoid, "videoid");
            // The request is authorized with an ingest signature for this contributor and library,
            // sent as a query parameter.
            string signature = AuthorizeForIngest(contributor, library);
            string url = BaseURL + "/videos/" + videoid + "/formats/" + format + "/slice.xml" + "?signature=" + signature;

            // Send our XML as the body of the request to the API
            Byte[] sendBuf = System.Text.Encoding.UTF8.GetBytes(strXml);
            // The XML is posted as the UTF-8 request body with a text/xml content type; the
            // response is not returned to the caller.
            HttpClient.Post(url, sendBuf, "text/xml");
        }

        // GET /videos/:id/viewing_stats(/:category).(xml|json)
        public string GetDeliveryStatsForVideo(Hashtable args, string format)
        {
            // Statistics for the video in the VideoID field, not a passed-in ID.
            return GetDeliveryStats(VideoID, "video", args, format);
        }

        // GET /viewing_stats/tags/:tag(/:category).(xml|json)
        public string GetDeliveryStatsForTag(string libraryId, string tag, Hashtable args, string format)
        {
            return GetDeliveryStatsScoped("video", libraryId, tag, args, format);
        }

        public string GetDeliveryStats(string libraryId, Hashtable args, string format)
        {
            // Same scoped query as the tag version, with null in place of the tag.
            return GetDeliveryStatsScoped("video", libraryId, null, args, format);
        }

        // GET /ingest_stats.(xml|json)
        public string GetIngestStatsEncode(string libraryId, Hashtable args, string format)
        {
            // The three ingest-stat variants differ only in the return type they request: encode,
            // the source format, or breakdown.
            return GetIngestStats(libraryId, "encode", args, format);
        }

        public string GetIngestStatsSource(string libraryId, Hashtable args, string format)
        {
            return GetIngestStats(libraryId, SOURCE_VIDEO_FORMAT, args, format);
        }

        public string GetIngestStatsBreakdown(string libraryId, Hashtable args, string format)
        {
            return GetIngestStats(libraryId, "breakdown", args, format);
        }

        private string GetIngestStats(string libraryId, string returnType, Hashtable args, string format)
        {
            // The output format is validated here before the scoped request is built.
            MediaAPIValidation.ValidateFeedFormat(format);
            return GetIngestStatsScoped("video", libraryId, returnType, args, format);
        }

        // GET /videos/storage_stats.(xml|json)
        public string GetStorageStats(string libraryId, Hashtable args, string format)
        {
            // Passes the video media type to the base class's storage-stats helper of the same
            // name.
            return GetStorageStats("video", libraryId, args, format);
        }

        #endregion

    }
}
