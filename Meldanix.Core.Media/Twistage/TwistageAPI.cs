/*
 * Wraps the lower-level VideoApi, AudioApi and LibraryApi clients behind a small set of calls
 * bound to one base URL and license key. Each method builds a new client for that single request,
 * with a null company ID except in GetLibraries, and converts the raw response. Metadata and
 * library lists become XmlDocument objects loaded with no resolver, while JSON metadata becomes an
 * untyped Newtonsoft object tree. The class keeps no state other than the two constructor
 * arguments.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System.Threading;
using Meldanix.Diagnostics;
using Meldanix.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Meldanix.Core.Media.Twistage
{
    public class TwistageAPI
    {
        private static readonly ILogger _logger = Meldanix.Logging.Logger.ILogger;
        /// <summary>
        /// Log category passed with each debug message written by GetMetadataJSON.
        /// </summary>
        const string _onbaseMediaCategory = "onbase media";

        private string _baseURL;
        private string _licenseKey;

        public TwistageAPI(string baseURL, string licenseKey)
        {
            _baseURL = baseURL;
            _licenseKey = licenseKey;
        }

        public string Upload(Stream mediaStream, string fileName, string mediaTitle, string contributor, string libraryName, Hashtable customFields, CancellationToken token)
        {
            // The company ID is passed as null, and the caller's cancellation token flows through
            // to the upload.
            VideoApi twistageAPI = new VideoApi(_baseURL, null, _licenseKey);

            string videoID = twistageAPI.UploadVideo(fileName, mediaTitle, contributor, libraryName, customFields, token, mediaStream);

            return videoID;
        }

        public Stream Download(string videoID)
        {
            VideoApi twistageAPI = new VideoApi(_baseURL, null, _licenseKey);

            // Requests the source format, with no asset ID or extension and downloadAsPlay false.
            Stream downloadStream = twistageAPI.DownloadVideoAsStream(videoID, null, "source", null, false);

            return downloadStream;
        }

        public Stream DownloadStillFrame(string videoID, int width)
        {
            VideoApi twistageAPI = new VideoApi(_baseURL, null, _licenseKey);

            // A width of 0 is replaced by VideoApi's default still-frame width.
            Stream downloadStream = twistageAPI.DownloadVideoStillFrameAsStream(videoID, width);

            return downloadStream;
        }

        public void Delete(string videoID)
        {
            VideoApi twistageAPI = new VideoApi(_baseURL, null, _licenseKey);

            twistageAPI.DeleteVideo(videoID);
        }

        public XmlDocument GetMetadataXML(string videoID)
        {
            VideoApi twistageAPI = new VideoApi(_baseURL, null, _licenseKey);

            string resp = twistageAPI.GetVideoMetadata(videoID, "xml");

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null; // protect against XmlResolver vulnerability
            Meldanix.SecureXmlDocument.SecureLoadXml(xmlDoc, resp);

            return xmlDoc;
        }

        public object GetMetadataJSON(string videoID)
        {
            // IDs beginning with "t" are treated as audio tracks and fetched through AudioApi;
            // every other ID goes to the video endpoint.
            if (videoID.StartsWith("t"))
            {
                _logger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug, _onbaseMediaCategory, "TwistageAPI: " + videoID + " is audio.");
                AudioApi audioApi = new AudioApi(_baseURL, null, _licenseKey, videoID);

                string track = audioApi.getTrackMetadata("json");
                // With no target type, JsonConvert returns a JSON token tree rather than a typed
                // object.
                return JsonConvert.DeserializeObject(track);
            }
            
            _logger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Debug, _onbaseMediaCategory , "TwistageAPI: " + videoID + " is video.");
            VideoApi videoApi = new VideoApi(_baseURL, null, _licenseKey);

            string resp = videoApi.GetVideoMetadata(videoID, "json");
            return JsonConvert.DeserializeObject(resp);
        }

        public XmlDocument GetLibraries(string companyID)
        {
            // Unlike the other methods, the caller's company ID is passed to the client here.
            LibraryApi libApi = new LibraryApi(_baseURL, companyID, _licenseKey);

            string resp = libApi.getLibraries();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null; // protect against XmlResolver vulnerability
            Meldanix.SecureXmlDocument.SecureLoadXml(xmlDoc, resp);

            return xmlDoc;
        }
    }
}
