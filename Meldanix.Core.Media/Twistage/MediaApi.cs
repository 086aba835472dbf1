/*
 * Builds REST URLs under BaseURL for a media service and sends them through HttpClient, covering
 * signatures, metadata, upload, import, asset creation, download, search and statistics. Most
 * operations first call an AuthorizeFor* method, which GETs a view, update or ingest key and
 * caches it per mode in _currentToken, then put that text in the signature query parameter of the
 * real request. Extra query parameters come from Hashtables through MakeUrlQueryFromArgs, whose
 * fragment starts with "&". GetAlbumTagsRaw reuses the cached view signature, so a view
 * authorization must already have run on the same instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Meldanix.Core.Media.Twistage
{
    public class MediaApi
    {
        /// <summary>
        /// Holds the latest signature returned for each of the view, update and ingest modes.
        /// GetAuthenticatedSignature writes it and AddCurrentViewToken reads the view slot.
        /// </summary>
        private CurrentToken _currentToken = new CurrentToken();

        public String BaseURL = string.Empty;
        public String CompanyID = string.Empty;
        public String LicenseKey = string.Empty;
        /// <summary>
        /// When true, the download methods append a freshly fetched view signature. When false, the
        /// URL is requested bare.
        /// </summary>
        public bool AuthRequiredForDownload = true;
        /// <summary>
        /// Decides whether Search adds a view signature, and with it how Search joins its query
        /// string.
        /// </summary>
        public bool AuthRequiredForFeed = true;
        public Hashtable customParams = new Hashtable();

        public MediaApi()
        {
        }

        public MediaApi(String baseURL, String companyID, String licenseKey)
        {
            BaseURL = baseURL;
            CompanyID = companyID;
            LicenseKey = licenseKey;
        }

        /// <summary>
        /// GETs made through GetRequest can be redirected by overriding this one virtual method.
        /// Search and the statistics methods call HttpClient.Get directly and do not pass through
        /// it.
        /// </summary>
        public virtual String GetRequest(string url)
        {
            return HttpClient.Get(url);
        }

        public const String SOURCE_VIDEO_FORMAT = "source";

        /// <summary>
        /// contentType carries a file name here, not a MIME type. It is mapped to a MIME type by
        /// extension through GetVideoMimeType, and the form field is always named "file".
        /// </summary>
        public virtual void FileUpload(String uploadurl, String mediaPath, String paramName, String contentType, Hashtable hashtable, 
            System.Threading.CancellationToken token, System.IO.Stream fileData = null)
        {
            HttpClient.HttpUploadFile(uploadurl, mediaPath, "file", GetVideoMimeType(contentType), hashtable, token, fileData);
        }

        /// <summary>
        /// Unlike the public overloads, this one also checks BaseURL. The signature is fetched anew
        /// on every call rather than read from _currentToken.
        /// </summary>
        protected String AuthorizeForView()
        {
            String signature = null;
            if (MediaAPIValidation.ValidateStringInput(BaseURL, "baseUrl") && MediaAPIValidation.ValidateStringInput(LicenseKey, "licenseKey"))
            {
                String requestURL = BaseURL + "/api/view_key?licenseKey=" + UrlEncode(LicenseKey);
                signature = GetAuthenticatedSignature(requestURL, "view_mode");
            }
            return signature;
        }

        /// <summary>
        /// Example: duration 60 gives BaseURL/api/view_key?licenseKey={encoded
        /// key}&amp;duration=60. A duration of 0 or below throws before any request is made.
        /// </summary>
        public String AuthorizeForView(int duration)
        {
            String signature = null;
            if (MediaAPIValidation.ValidateStringInput(LicenseKey, "licenseKey") && 
                MediaAPIValidation.ValidateIntToZero(duration, ">", "duration"))
            {
                String durationStr = "&duration=" + duration.ToString();
                String requestURL = BaseURL + "/api/view_key?licenseKey=" + UrlEncode(LicenseKey) + durationStr;
                signature = GetAuthenticatedSignature(requestURL, "view_mode");
            }
            return signature;
        }

        /// <summary>
        /// Same flow as the view key, but against /api/update_key, and the result is cached in the
        /// update slot.
        /// </summary>
        public String AuthorizeForUpdate()
        {
            String signature = null;
            if (MediaAPIValidation.ValidateStringInput(LicenseKey, "licenseKey"))
            {
                String requestURL = BaseURL + "/api/update_key?licenseKey=" + UrlEncode(LicenseKey);
                signature = GetAuthenticatedSignature(requestURL, "update_mode");
            }
            return signature;
        }

        public String AuthorizeForUpdate(int duration)
        {
            String signature = null;
            if (MediaAPIValidation.ValidateStringInput(LicenseKey, "licenseKey") &&
                MediaAPIValidation.ValidateIntToZero(duration, ">", "duration"))
            {
                String durationStr = "&duration=" + duration.ToString();
                String requestURL = BaseURL + "/api/update_key?licenseKey=" + UrlEncode(LicenseKey) + durationStr;
                signature = GetAuthenticatedSignature(requestURL, "update_mode");
            }
            return signature;
        }

        /// <summary>
        /// library is optional: when it is null or empty, library_id is left off. Key and
        /// contributor are URL-encoded, and the result is cached in the ingest slot.
        /// </summary>
        public String AuthorizeForIngest(String contributor, String library)
        {
            String signature = null;
            if (MediaAPIValidation.ValidateStringInput(LicenseKey, "licenseKey") && MediaAPIValidation.ValidateStringInput(contributor, "contributor"))
            {
                String parameters = string.Empty;
                if (!string.IsNullOrEmpty(library))
                {
                    parameters = "&library_id=" + UrlEncode(library);
                }
                String requestURL = BaseURL + "/api/ingest_key?licenseKey=" + UrlEncode(LicenseKey) + "&contributor=" + UrlEncode(contributor) + parameters;
                signature = GetAuthenticatedSignature(requestURL, "ingest_mode");
            }
            return signature;
        }

        /// <summary>
        /// The empty library drops library_id from the request.
        /// </summary>
        public String AuthorizeForIngest(String contributor)
        {
            return AuthorizeForIngest(contributor, "");
        }

        /// <summary>
        /// The whole response body is taken as the signature. tokenMode picks the cache slot to
        /// overwrite. A mode outside the three cases is still returned but is cached nowhere.
        /// </summary>
        protected String GetAuthenticatedSignature(String requestURL, string tokenMode)
        {
            String signature = GetRequest(requestURL);
            switch (tokenMode)
            {
                case ("view_mode"):
                    _currentToken.view_token = signature;
                    break;
                case ("update_mode"):
                    _currentToken.update_token = signature;
                    break;
                case ("ingest_mode"):
                    _currentToken.ingest_token = signature;
                    break;
            }
            return signature;
        }

        protected String GetMetadata(String mediaType, String mediaid, String format, Hashtable args)
        {
            MediaAPIValidation.ValidateMediaType(mediaType);
            MediaAPIValidation.ValidateStringInput(mediaid, "mediaid");

            // A fresh view signature is requested for each metadata call. format is not checked
            // here, and args, when present, follow the signature with a leading "&".
            String requestURL = BaseURL + "/" + MediaType.ToString(mediaType) + "/" + mediaid + "." + format + "?signature=" + AuthorizeForView();
            requestURL += (args != null) ? MakeUrlQueryFromArgs(args) : "";

            return GetRequest(requestURL);
        }

        /// <summary>
        /// The view_token check throws unless an AuthorizeForView overload has already run on this
        /// instance. Example: library L1 with format xml gives
        /// BaseURL/companies/{CompanyID}/libraries/L1/tags.xml?signature={cached view token}.
        /// </summary>
        public String GetAlbumTagsRaw(String libraryID, String format)
        {
            MediaAPIValidation.ValidateStringInput(CompanyID, "companyId");
            MediaAPIValidation.ValidateStringInput(libraryID, "libraryId");
            MediaAPIValidation.ValidateStringInput(_currentToken.view_token, "currentToken.view_token");
            MediaAPIValidation.ValidateFeedFormat(format);

            var authenticatedSignatureURL = BaseURL + BuildAccountLibraryUrl(libraryID) + "/tags." + format + "?" + AddCurrentViewToken();

            return ReadResponseRaw(authenticatedSignatureURL);
        }

        protected String BuildAccountLibraryUrl(String libraryId)
        {
            return ("/companies/" + CompanyID + "/libraries/" + libraryId);
        }

        protected String AddCurrentViewToken()
        {
            return ("signature=" + _currentToken.view_token);
        }

        /// <summary>
        /// Order matters. The ingest signature opens the session, and the open call's response is
        /// used as the upload URL. The file is then posted to that URL, and the same signature
        /// closes the session, whose response becomes the result.
        /// </summary>
        protected String UploadMedia(String mediaPath, String mediaTitle, String contributor, String library, Hashtable args, 
            System.Threading.CancellationToken token, System.IO.Stream fileData = null)
        {
            String xmlResp = null;
            if (MediaAPIValidation.ValidateStringInput(mediaPath, "mediaPath") &&
                MediaAPIValidation.ValidateStringInput(contributor, "contributor") &&
                MediaAPIValidation.ValidateStringInput(library, "library"))
            {
                String ingestSignature = AuthorizeForIngest(contributor, library);

                // Hashtable.Add throws if args already holds a "title" key, and args must be
                // non-null whenever a title is given.
                if (mediaTitle != null && mediaTitle.Length > 0)
                    args.Add("title", mediaTitle);

                String uploadUrl = GetUploadUrl(ingestSignature, args);

                String fileName = Path.GetFileName(mediaPath);

                // fileName goes into the content-type slot so that FileUpload can pick a MIME type
                // from its extension.
                FileUpload(uploadUrl, mediaPath, "file", fileName, args, token, fileData);
                
                xmlResp = CloseUploadSession(ingestSignature);
                // An empty close response is returned as null.
                xmlResp = string.IsNullOrEmpty(xmlResp) ? null : xmlResp;
            }
            return xmlResp;
        }

        protected String ReadResponseRaw(String url)
        {
            return GetRequest(url);
        }

        /// <summary>
        /// Null or empty input returns null. Concatenated into a URL, that null adds nothing, so
        /// the parameter value ends up empty.
        /// </summary>
        protected String UrlEncode(String url)
        {
            String urlEncoding = null;
            if (!string.IsNullOrEmpty(url))
            {
                urlEncoding = System.Web.HttpUtility.UrlEncode(url);
            }
            return urlEncoding;
        }

        private String OpenUploadSession(String ingest_token, Hashtable args)
        {
            return GetUploadUrl(ingest_token, args);
        }

        private String GetUploadUrl(String ingest_token, Hashtable args)
        {
            return RequestUploadSession(ingest_token, args, true);
        }

        private String CloseUploadSession(String ingest_token)
        {
            return RequestUploadSession(ingest_token, null, false);
        }

        /// <summary>
        /// Without a token, no request is made and null is returned. Example: token T with open
        /// gives BaseURL/upload_sessions/T/http_open, with args appended after "?". Closing passes
        /// null args, so no query is added.
        /// </summary>
        private String RequestUploadSession(String ingest_token, Hashtable args, bool open)
        {
            if (string.IsNullOrEmpty(ingest_token))
            {
                return null;
            }

            String requestUrl = BaseURL + "/upload_sessions/" + ingest_token + "/http_" + (open ? "open" : "close") + ((args != null) ? ("?" + MakeUrlQueryFromArgs(args)) : "");

            return GetRequest(requestUrl);
        }

        protected String ImportMediaFromXML(String mediaType, String xml, String contributor, String library, Hashtable args)
        {
            String ingestSignature = AuthorizeForIngest(contributor, library);

            // The path appends "s" to mediaType, so "video" gives /videos/create_many.xml. The XML
            // body is sent as UTF-8 with content type text/xml.
            String requestURL = BaseURL + "/" + mediaType + "s/create_many.xml?signature=" + ingestSignature + MakeUrlQueryFromArgs(args);

            byte[] requestData = Encoding.UTF8.GetBytes(xml);
            String xmlResult = HttpClient.Post(requestURL, requestData, "text/xml");

            return xmlResult;
        }

        /// <summary>
        /// Each String value becomes an element named after its key, with escaped text, except
        /// "ingest-profile", which is placed before &lt;list&gt;. An ArrayList under "entries"
        /// becomes &lt;entry&gt; elements, and other values are dropped. Example: {title="A",
        /// entries=[{x="1"}]} gives the declaration followed by
        /// &lt;add&gt;&lt;list&gt;&lt;title&gt;A&lt;/title&gt;&lt;entry&gt;&lt;x&gt;1&lt;/x&gt;&lt;/entry&gt;&lt;/list&gt;&lt;/add&gt;.
        /// Element order follows Hashtable enumeration.
        /// </summary>
        protected String CreateMediaImportXMLFromHash(Hashtable entries)
        {
            String output = "";
            String ientry = "";
            String strEntry = "";

            foreach (String key in entries.Keys)
            {
                if (entries[key] != null)
                {
                    if (entries[key].GetType().Name.ToLower() == "string")
                    {
                        strEntry = entries[key] as string;
                        if (key == "ingest-profile")
                        {
                            ientry = "<ingest-profile>" + System.Security.SecurityElement.Escape(strEntry) + "</ingest-profile>";
                        }
                        else
                        {
                            output = output + "<" + key + ">" + System.Security.SecurityElement.Escape(strEntry) + "</" + key + ">";
                        }
                    }
                    else if (entries[key].GetType().Name == "ArrayList")
                    {
                        if (key == "entries")
                        {
                            output += CreateXMLFromValue(entries[key] as ArrayList);
                        }
                    }
                }
            }

            // With no list content the result is empty, even when an ingest-profile was given.
            if (output == string.Empty)
                return string.Empty;

            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><add>" + ientry + "<list>" + output + "</list></add>";
        }


        /// <summary>
        /// A null table returns an empty string without any request. Otherwise the asset XML is
        /// posted even when it comes out empty.
        /// </summary>
        protected String CreateMediaAssetFromEntries(String mediaType, string mediaId, Hashtable entries)
        {
            if (entries == null) return string.Empty;

            var xml = CreateAssetXMLFromHash(entries);

            return CreateMediaAssetFromXML(mediaType, mediaId, xml, null);
        }


        /// <summary>
        /// Works like the import builder, except that only a Hashtable under "metadata" is nested,
        /// wrapped in &lt;metadata&gt;, and the root is &lt;asset&gt;. Keys become element names as
        /// they are; only values are escaped.
        /// </summary>
        protected String CreateAssetXMLFromHash(Hashtable entries)
        {
            String output = "";
            String strEntry = "";

            foreach (String key in entries.Keys)
            {
                if (entries[key] != null)
                {
                    if (entries[key].GetType().Name.ToLower() == "string")
                    {
                        strEntry = entries[key] as string;
                        output = output + "<" + key + ">" + System.Security.SecurityElement.Escape(strEntry) + "</" + key + ">";
                    }
                    else if (entries[key].GetType().Name == "Hashtable")
                    {
                        if (key == "metadata")
                        {
                            output += "<metadata>";
                            output += CreateXMLFromValue(entries[key] as Hashtable);
                            output += "</metadata>";
                        }
                    }
                }

            }

            if (output == string.Empty)
                return string.Empty;

            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><asset>" + output + "</asset>";
        }


        /// <summary>
        /// Recursive. A Hashtable yields one element per String or Hashtable value, skipping nulls
        /// and other types. An ArrayList yields one &lt;entry&gt; per item, and each item must be a
        /// Hashtable or the foreach cast throws. Any other type gives an empty string, and a null
        /// entry throws at GetType. Elements are joined with newlines.
        /// </summary>
        protected String CreateXMLFromValue(object entry)
        {
            List<String> elements = new List<String>();
            String currType = entry.GetType().Name;

            if (currType == "Hashtable")
            {
                Hashtable table = entry as Hashtable;
                foreach (string key in table.Keys)
                {
                    if (table[key] != null)
                    {
                        String itemType = table[key].GetType().Name;
                        if (itemType == "String")
                        {
                            elements.Add("<" + key + ">" + System.Security.SecurityElement.Escape(table[key]?.ToString()) + "</" + key + ">");
                        }
                        else if (itemType == "Hashtable")
                        {
                            elements.Add("<" + key + ">" + CreateXMLFromValue(table[key]) + "</" + key + ">");
                        }
                    }
                }
            }
            else if (currType == "ArrayList")
            {
                ArrayList arr = entry as ArrayList;

                foreach (Hashtable item in arr)
                {
                    elements.Add("<entry>" + CreateXMLFromValue(item) + "</entry>");
                }
            }

            return String.Join("\n", elements.ToArray());
        }


        protected String CreateMediaAssetFromXML(String mediaType, String mediaid, String xml, Hashtable args)
        {
            MediaAPIValidation.ValidateStringInput(mediaid, "mediaid");

            // A new update signature is fetched for every asset creation. args may be null,
            // because MakeUrlQueryFromArgs returns an empty string for it.
            String authKey = AuthorizeForUpdate();

            String requestURL = BaseURL + "/" + mediaType + "s/" + mediaid + "/assets.xml?signature=" + authKey + MakeUrlQueryFromArgs(args);

            byte[] requestData = Encoding.UTF8.GetBytes(xml);
            String xmlResult = HttpClient.Post(requestURL, requestData, "text/xml");

            return xmlResult;
        }


        /// <summary>
        /// Sends DELETE to BaseURL/{mediaType}s/{mediaid}?signature={update key} and returns the
        /// response text.
        /// </summary>
        protected String DeleteMedia(String mediaType, String mediaid)
        {
            MediaAPIValidation.ValidateStringInput(mediaid, "mediaid");

            String authKey = AuthorizeForUpdate();
            var response = HttpClient.Delete(BaseURL + "/" + mediaType + "s/" + mediaid + "?signature=" + authKey);

            return response;
        }

        /// <summary>
        /// A fresh update signature is fetched, and the changes travel only as query parameters on
        /// the PUT.
        /// </summary>
        protected String UpdateMedia(String mediaType, String mediaid, Hashtable args)
        {
            MediaAPIValidation.ValidateStringInput(mediaid, "mediaid");

            String authKey = AuthorizeForUpdate();
            var response = HttpClient.Put(BaseURL + "/" + mediaType + "s/" + mediaid + "?signature=" + authKey + MakeUrlQueryFromArgs(args));

            return response;
        }

        /// <summary>
        /// The args table only carries the options into GetDownloadUrl. That URL has no query of
        /// its own, so the signature starts one with "?".
        /// </summary>
        protected bool DownloadMedia(String mediaType, String mediaid, String destFolder, String assetid, String format, String ext, bool downloadAsPlay)
        {
            MediaAPIValidation.ValidateStringInput(mediaid, "mediaid");

            Hashtable args = new Hashtable();
            args.Add("assetid", assetid);
            args.Add("format", format);
            args.Add("ext", ext);
            args.Add("download_as_play", downloadAsPlay);

            String requestURL = GetDownloadUrl(mediaType, mediaid, args);
            if (AuthRequiredForDownload)
            {
                String authKey = AuthorizeForView();
                requestURL = requestURL + "?signature=" + authKey;
            }

            return HttpClient.DownloadFile(requestURL, destFolder);
        }

        /// <summary>
        /// Builds the same URL as DownloadMedia, but the file comes back as a stream instead of
        /// being saved to a folder.
        /// </summary>
        protected Stream DownloadMediaAsStream(String mediaType, String mediaid, String assetid, 
            String format, String ext, bool downloadAsPlay)
        {
            MediaAPIValidation.ValidateStringInput(mediaid, "mediaid");

            Hashtable args = new Hashtable();
            args.Add("assetid", assetid);
            args.Add("format", format);
            args.Add("ext", ext);
            args.Add("download_as_play", downloadAsPlay);

            string requestUrl = GetDownloadUrl(mediaType, mediaid, args);
            if (AuthRequiredForDownload)
            {
                string authKey = AuthorizeForView();
                requestUrl = requestUrl + "?signature=" + authKey;
            }

            return HttpClient.DownloadFileAsStream(requestUrl);
        }

        /// <summary>
        /// stillFrameUrl is used as given. Because the signature is joined with "?", the URL must
        /// not already carry a query.
        /// </summary>
        protected Stream DownloadMediaAsStillFrameStream(String stillFrameUrl)
        {
            return HttpClient.DownloadFileAsStream(AuthRequiredForDownload ?
                String.Format("{0}?signature={1}", stillFrameUrl, AuthorizeForView()) :
                stillFrameUrl);
        }

        /// <summary>
        /// Missing options keep their defaults: empty strings and false. A non-string assetid,
        /// format or ext becomes null through "as", and download_as_play must be a bool or the cast
        /// throws. Types accepted by MediaType.IsVideo use the video sub-path; all others use the
        /// audio one.
        /// </summary>
        protected String GetDownloadUrl(string mediaType, string mediaId, Hashtable args)
        {
            string assetid = string.Empty;
            string format = string.Empty;
            string ext = string.Empty;
            bool downloadAsPlay = false;

            string requestUrl = BaseURL + "/" + MediaType.ToString(mediaType) + "/" + mediaId;

            if (args != null)
            {
                if (args["assetid"] != null)
                {
                    assetid = args["assetid"] as string;
                }
                if (args["format"] != null)
                {
                    format = args["format"] as string;
                }
                if (args["ext"] != null)
                {
                    ext = args["ext"] as string;
                }
                if (args["download_as_play"] != null)
                {
                    downloadAsPlay = (bool)args["download_as_play"];
                }
            }

            if (MediaType.IsVideo(mediaType))
            {
                requestUrl += BuildVideoSubUrl(assetid, format, ext, downloadAsPlay);
            }
            else
            {
                requestUrl += BuildAudioSubUrl(assetid, ext, downloadAsPlay);
            }
            return requestUrl;
        }

        /// <summary>
        /// assetid wins over format, then comes /play or /file, then the extension. Example: empty
        /// assetid, format "source", play false and ext "mp4" give /formats/source/file.mp4.
        /// </summary>
        private String BuildVideoSubUrl(string assetid, string format, string ext, bool downloadAsPlay)
        {
            string subUrl = string.Empty;
            if (!string.IsNullOrEmpty(assetid))
            {
                subUrl += "/assets/" + assetid;
            }
            else if (!string.IsNullOrEmpty(format))
            {
                subUrl += "/formats/" + format;
            }
            if (downloadAsPlay)
            {
                subUrl += "/play";
            }
            else
            {
                subUrl += "/file";
            }
            if (!string.IsNullOrEmpty(ext))
            {
                subUrl += "." + ext;
            }
            return subUrl;
        }

        /// <summary>
        /// Audio paths have no format segment. Example: assetid "a1", play true and no ext give
        /// /assets/a1/play.
        /// </summary>
        private String BuildAudioSubUrl(string assetid, string ext, bool downloadAsPlay)
        {
            string subUrl = string.Empty;
            if (!string.IsNullOrEmpty(assetid))
            {
                subUrl += "/assets/" + assetid;
            }
            if (downloadAsPlay)
            {
                subUrl += "/play";
            }
            else
            {
                subUrl += "/file";
            }
            if (!string.IsNullOrEmpty(ext))
            {
                subUrl += "." + ext;
            }
            return subUrl;
        }

        /// <summary>
        /// Example without auth: args {q=cat}, no library, type video and format json give
        /// BaseURL/companies/{CompanyID}/videos.json?q=cat.
        /// </summary>
        protected String Search(Hashtable args, String libraryId, String mediaType, String format)
        {
            MediaAPIValidation.ValidateFeedFormat(format);

            String requestURL = BaseURL + "/companies/" + CompanyID + (string.IsNullOrEmpty(libraryId) ? "" : "/libraries/" + libraryId) + "/" + mediaType + "s";
            requestURL = requestURL + "." + format;

            if (AuthRequiredForFeed)
            {
                String authKey = AuthorizeForView();
                requestURL = requestURL + "?signature=" + authKey;
            }

            String query = MakeUrlQueryFromArgs(args);
            // With a signature, the fragment's leading "&" follows it directly. Without one, that
            // "&" is swapped for "?". An empty query adds nothing either way.
            requestURL += (AuthRequiredForFeed || query.Length == 0) ? query : "?" + query.Substring(1);

            var response = HttpClient.Get(requestURL);

            return response;
        }

        /// <summary>
        /// mediaType is checked only for emptiness, not against the media type list. The path is
        /// /{mediaType}s/{mediaid}/statistics.{format}.
        /// </summary>
        protected String GetDeliveryStats(String mediaid, String mediaType, Hashtable args, String format)
        {
            MediaAPIValidation.ValidateStringInput(mediaType, "mediaType");
            MediaAPIValidation.ValidateFeedFormat(format);

            String authKey = AuthorizeForView();
            String requestURL = BaseURL + "/" + mediaType + "s/" + mediaid + "/" + "statistics" + "." + format + "?signature=" + authKey + MakeUrlQueryFromArgs(args);

            return HttpClient.Get(requestURL);
        }

        protected String GetDeliveryStatsScoped(String mediaType, String libraryId, String tag, Hashtable args, String format)
        {
            MediaAPIValidation.ValidateFeedFormat(format);
            MediaAPIValidation.ValidateStringInput(CompanyID, "companyId");

            String authKey = AuthorizeForView();

            String requestURL = BaseURL + "/companies/" + CompanyID + (string.IsNullOrEmpty(libraryId) ? "" : "/libraries/" + libraryId);
            // For types MediaType.IsVideo accepts, a non-empty tag is required because the check
            // throws otherwise. Example: video, library L, tag t and json give
            // BaseURL/companies/{CompanyID}/libraries/L/tags/t/statistics/video_delivery.json?signature=...
            if (MediaType.IsVideo(mediaType))
            {
                MediaAPIValidation.ValidateStringInput(tag, "tag");
                requestURL += string.IsNullOrEmpty(tag) ? "" : "/tags/" + tag;
            }

            requestURL += "/statistics";
            requestURL = requestURL + "/" + mediaType + "_delivery";
            requestURL = requestURL + "." + format;

            requestURL = requestURL + "?signature=" + authKey + MakeUrlQueryFromArgs(args);

            return HttpClient.Get(requestURL);
        }

        protected String GetIngestStatsScoped(String mediaType, String libraryId, String returnType, Hashtable args, String format)
        {
            MediaAPIValidation.ValidateFeedFormat(format);
            MediaAPIValidation.ValidateStringInput(CompanyID, "companyId");
            MediaAPIValidation.ValidateStringInput(returnType, "return type");
            String authKey = AuthorizeForView();

            String requestURL = BaseURL + "/companies/" + CompanyID + (string.IsNullOrEmpty(libraryId) ? "" : "/libraries/" + libraryId) + "/statistics/";
            String data = "";
            // Only the exact string "track" takes the _ingest segment; any other type uses
            // _publish. Example: video, returnType r and xml end in
            // /statistics/video_publish/r.xml.
            if (mediaType == "track")
            {
                data = "_ingest/";
            }
            else
            {
                data = "_publish/";
            }
            requestURL = requestURL + mediaType + data + returnType;
            requestURL = requestURL + "." + format;

            requestURL = requestURL + "?signature=" + authKey + MakeUrlQueryFromArgs(args);

            return HttpClient.Get(requestURL);
        }

        protected string GetStorageStats(string mediaType, string libraryId, Hashtable args, string format)
        {
            MediaAPIValidation.ValidateFeedFormat(format);
            MediaAPIValidation.ValidateStringInput(mediaType, "mediaType");
            MediaAPIValidation.ValidateStringInput(CompanyID, "companyId");

            String authKey = AuthorizeForView();

            String requestURL = BaseURL + "/companies/" + CompanyID + (string.IsNullOrEmpty(libraryId) ? "" : "/libraries/" + libraryId) + "/statistics";

            // Every type MediaType.IsVideo accepts shares one /video_publish segment. Other types
            // build {mediaType}_ingest; for example, track gives
            // /statistics/track_ingest/disk_usage.{format}.
            if (MediaType.IsVideo(mediaType))
            {
                requestURL += "/video_publish";
            }
            else
            {
                requestURL = requestURL + "/" + mediaType + "_ingest";
            }
            requestURL += "/disk_usage";
            requestURL = requestURL + "." + format;

            requestURL = requestURL + "?signature=" + authKey + MakeUrlQueryFromArgs(args);

            return HttpClient.Get(requestURL);
        }

        /// <summary>
        /// Lines are joined without their line breaks, so "a\nb" comes back as "ab". filePath must
        /// be a URI that WebRequest.Create accepts.
        /// </summary>
        protected String ReadFromTextFile(String filePath)
        {
            using (System.Net.WebResponse response = System.Net.WebRequest.Create(filePath).GetResponse())
            using (StreamReader new_stream = new StreamReader(response.GetResponseStream()))
            {
                String s = string.Empty;
                String buffer = string.Empty;
                while ((s = new_stream.ReadLine()) != null)
                {
                    buffer = buffer + s;
                }
                return buffer;
            }
        }

        /// <summary>
        /// Returns whether a key was removed. A null table or a missing key leaves everything
        /// unchanged.
        /// </summary>
        private bool RemoveEntreeHashtable(Hashtable hashtable, String keyname)
        {
            if ((hashtable != null) && hashtable.ContainsKey(keyname))
            {
                hashtable.Remove(keyname);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removing first lets Add succeed when the key already exists. hashtable itself must not
        /// be null, because Add is called on it unconditionally.
        /// </summary>
        protected void ReplaceValue(Hashtable hashtable, String keyname, String newvalue)
        {
            RemoveEntreeHashtable(hashtable, keyname);
            hashtable.Add(keyname, newvalue);
        }

        /// <summary>
        /// Takes the text from the last dot on, so "clip.final.mov" yields ".mov" and
        /// video/quicktime. A name without a dot becomes "." and falls to the default. Matching is
        /// case-sensitive: ".MP4" is not recognised, while ".IVF" matches only in upper case. A
        /// null name throws.
        /// </summary>
        private String GetVideoMimeType(String filename)
        {
            String extension = "";
            if (filename.LastIndexOf(".") >= 0)
            {
                extension = filename.Substring(filename.LastIndexOf("."));
            }
            if (!extension.StartsWith("."))
            {
                extension = "." + extension;
            }

            switch (extension)
            {
                case ".3g2":
                    return "video/3gpp2";
                case ".3gp":
                    return "video/3gpp";
                case ".3gp2":
                    return "video/3gpp2";
                case ".3gpp":
                    return "video/3gpp";
                case ".asf":
                    return "video/x-ms-asf";
                case ".asr":
                    return "video/x-ms-asf";
                case ".asx":
                    return "video/x-ms-asf";
                case ".avi":
                    return "video/x-msvideo";
                case ".dif":
                    return "video/x-dv";
                case ".dv":
                    return "video/x-dv";
                case ".flv":
                    return "video/x-flv";
                case ".IVF":
                    return "video/x-ivf";
                case ".lsf":
                    return "video/x-la-asf";
                case ".lsx":
                    return "video/x-la-asf";
                case ".m1v":
                    return "video/mpeg";
                case ".m2t":
                    return "video/vnd.dlna.mpeg-tts";
                case ".m2ts":
                    return "video/vnd.dlna.mpeg-tts";
                case ".m2v":
                    return "video/mpeg";
                case ".m4v":
                    return "video/x-m4v";
                case ".mod":
                    return "video/mpeg";
                case ".mov":
                    return "video/quicktime";
                case ".movie":
                    return "video/x-sgi-movie";
                case ".mp2":
                    return "video/mpeg";
                case ".mp2v":
                    return "video/mpeg";
                case ".mp4":
                    return "video/mp4";
                case ".mp4v":
                    return "video/mp4";
                case ".mpa":
                    return "video/mpeg";
                case ".mpe":
                    return "video/mpeg";
                case ".mpeg":
                    return "video/mpeg";
                case ".mpg":
                    return "video/mpeg";
                case ".mpv2":
                    return "video/mpeg";
                case ".mqv":
                    return "video/quicktime";
                case ".mts":
                    return "video/vnd.dlna.mpeg-tts";
                case ".nsc":
                    return "video/x-ms-asf";
                case ".ogv":
                    return "video/ogg";
                case ".qt":
                    return "video/quicktime";
                case ".ts":
                    return "video/vnd.dlna.mpeg-tts";
                case ".tts":
                    return "video/vnd.dlna.mpeg-tts";
                case ".vbk":
                    return "video/mpeg";
                case ".wm":
                    return "video/x-ms-wm";
                case ".wmp":
                    return "video/x-ms-wmp";
                case ".wmv":
                    return "video/x-ms-wmv";
                case ".wmx":
                    return "video/x-ms-wmx";
                case ".wvx":
                    return "video/x-ms-wvx";
                default:
                    return "application/octet-stream";
            }
        }

        /// <summary>
        /// Uses the same case-sensitive extension rule as GetVideoMimeType, so ".JPG" falls to
        /// application/octet-stream.
        /// </summary>
        protected String GetImageMimeType(String filename)
        {
            String extension = "";
            if (filename.LastIndexOf(".") >= 0)
            {
                extension = filename.Substring(filename.LastIndexOf("."));
            }

            if (!extension.StartsWith("."))
            {
                extension = "." + extension;
            }

            switch (extension)
            {
                case ".bmp":
                    return "image/bmp";
                case ".gif":
                    return "image/gif";
                case ".jpg":
                    return "image/jpeg";
                case ".jpeg":
                    return "image/jpeg";
                case ".jpe":
                    return "image/jpeg";
                case ".png":
                    return "image/png";
                case ".tiff":
                    return "image/tiff";
                case ".tif":
                    return "image/tiff";
                case ".svf":
                    return "image/vnd";
                case ".dwg":
                    return "image/vnd";
                case ".ief":
                    return "image/ief";
                case ".wi":
                    return "image/wavelet";
                case ".fif":
                    return "image/fif";
                default:
                    return "application/octet-stream";
            }
        }

        /// <summary>
        /// Produces a fragment meant to follow an existing query. Example: {a=1, b=2} gives
        /// "&amp;a=1&amp;b=2", in Hashtable order. Keys are not URL-encoded, values are, and a null
        /// value yields "key=". An empty table gives "".
        /// </summary>
        protected String MakeUrlQueryFromArgs(Hashtable args)
        {
            if (args == null)
            {
                return string.Empty;
            }

            // The leading "&" is added once here, each pair then ends with "&", and the last "&"
            // is cut. Trace for {a=1}: "&", then "&a=1&", then "&a=1".
            String url_query = (args.Count > 0) ? "&" : "";

            if (args != null && args.Count > 0)
            {
                // Keys are cast to String, so a non-string key throws InvalidCastException.
                foreach (String key in args.Keys)
                {
                    url_query = url_query + key + "=" + UrlEncode(args[key]?.ToString()) + "&";
                }
                url_query = url_query.Remove(url_query.LastIndexOf("&"));
            }

            return url_query;
        }
    }
}
