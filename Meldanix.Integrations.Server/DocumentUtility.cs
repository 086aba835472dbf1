/*
 * Collects document helpers used when building integration messages: element and property names
 * for serialization, keyword value formatting, MIME type lookup, base64 document bytes and DocPop
 * URLs. GetDocumentPageData is the shared retrieval step. ExtractDocumentBytes calls it without
 * overlays and reads the returned stream, and every call writes a document-viewed audit entry. URL
 * building depends on static settings read when the class is first used: the AppNetDirectory app
 * setting, plus the checksum key and flags from the pop configuration section.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.IO;
using Meldanix.Applications.Web.Security;
using Meldanix.Applications.Web.ConfigSections;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Meldanix.Core;
using Meldanix.Core.Forms;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView;

namespace Meldanix.Integrations.Server
{
    class DocumentUtility
    {
        #region Constant Definitions

        internal const string DOCUMENT_PROPERTIES = "DocumentProperties";
        internal const string DOCUMENT_HANDLE = "documentHandle";
        internal const string DOC_NAME = "docName";
        internal const string DOC_TYPE_NAME = "docTypeName";
        internal const string DOC_TYPE_NUMBER = "docTypeNumber";
        internal const string DOC_DATE = "docDate";
        internal const string DATE_STORED = "dateStored";
        internal const string DOC_STATUS = "docStatus";

        internal const string KEYWORDS = "Keywords";
        internal const string MULTI_INSTANCE_KEYWORD_GROUP = "Multi_Instance_Keyword_Group";
        internal const string SINGLE_INSTANCE_KEYWORD_GROUP = "Single_Instance_Keyword_Group";
        internal const string STANDALONE = "StandAlone";
        /// <summary>
        /// Base for the keyword group records; it holds only the group name.
        /// </summary>
        internal class NamedKeywordGroup
        {
            public string Name { get; private set; }
            public NamedKeywordGroup(string name)
            {
                Name = name;
            }
        }
        /// <summary>
        /// One group record whose keyword names each map to a single value string.
        /// </summary>
        internal class SIKG : NamedKeywordGroup
        {
            public Dictionary<string, string> Keywords { get; set; }
            public SIKG(string name)
                : base(name)
            {
                Keywords = new Dictionary<string, string>();
            }
        }
        /// <summary>
        /// Group record holding a list of dictionaries, where each dictionary holds one instance's
        /// keyword names and values.
        /// </summary>
        internal class MIKG : NamedKeywordGroup
        {
            public List<Dictionary<string, string>> Keywords { get; set; }
            public MIKG(string name)
                : base(name)
            {
                Keywords = new List<Dictionary<string, string>>();
            }
        }
        /// <summary>
        /// Aggregates a document's keywords by shape: the SIKG and MIKG group records, plus
        /// standalone keywords, where each standalone name maps to a list of value strings.
        /// </summary>
        internal class DocumentKeywords
        {
            public List<SIKG> SIKG_Records { get; set; }
            public List<MIKG> MIKG_Records { get; set; }
            public Dictionary<string, List<string>> Standalone { get; set; }
        }
        internal const string REPEATED = "Repeated";
        internal const string FIELDS = "Fields";
        internal const string MIMETYPE = "mimeType";
        internal const string PROPERTIES = "Properties";
        internal const string PROPERTY = "Property";
        internal const string NAME = "Name";
        internal const string VALUE = "Value";
        internal const string DOCPOP_URL = "docpopURL";
        internal const string DOC_BYTES = "documentBytes";
        internal const string ATTACHMENTS = "Attachments";
        internal const string ATTACHMENT = "Attachment";
        internal const string FILEEXTENSIONPDF = "pdf";

        #endregion

        /// <summary>
        /// Base of every DocPop URL. It is read once in the static initializer, so later changes to
        /// the setting are not seen by this class.
        /// </summary>
        private static string _virtualRoot = ConfigurationManager.AppSettings["AppNetDirectory"];

        /// <summary>
        /// Read once, like the two flags below. A null key value becomes an empty string, so the
        /// whitespace check in getDocPopURL rejects it.
        /// </summary>
        private static string _key = AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().ChecksumKey.Value ?? string.Empty;
        private static bool _enableChecksum = AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().EnableChecksum.Value;
        private static bool _enableLegacyChecksumCreation = AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().EnableLegacyChecksumCreation.Value;

        /// <summary>
        /// Names of the core document properties, in this order; OptionalDocumentProperties keeps
        /// the URL and byte properties apart from these.
        /// </summary>
        internal static List<string> DocumentProperties = new List<string>
            { DOCUMENT_HANDLE, DOC_NAME, DOC_TYPE_NAME, DOC_TYPE_NUMBER, DOC_DATE, DATE_STORED, DOC_STATUS, MIMETYPE};
        internal static List<string> OptionalDocumentProperties = new List<string>
            { DOCPOP_URL, DOC_BYTES };

        /// <summary>
        /// Converts a keyword to its value, removing formatting where applicable.
        /// Date keywords are returned as a date string, date/time keywords as a UTC date/time string,
        /// all others as their localized string.
        /// </summary>
        /// <param name="keyword">The keyword to be converted to string</param>
        public static string GetKeywordValueAsString(Keyword keyword)
        {
            // Blank keywords return before the data type is read, so no value conversion is
            // attempted.
            if (keyword.IsBlank)
                return string.Empty;

            string val = string.Empty;
            // Only DATE and DATETIME get fixed formatting through EISServiceUtil, with DATETIME
            // converted to a UTC string; every other data type uses the keyword's localized
            // string.
            switch (keyword.KeywordType.DataType)
            {
                case KeywordDataType.DATE:
                    {
                        val = EISServiceUtil.GetDateAsString(keyword.GetValue<DateTime>());
                        break;
                    }
                case KeywordDataType.DATETIME:
                    {
                        val = EISServiceUtil.GetDateTimeAsUTCString(keyword.GetValue<DateTime>());
                        break;
                    }
                default:
                    {
                        val = keyword.GetLocalizedString();
                        break;
                    }
            }
            return val;
        }

        public static string GetMIMEType(Document document)
        {
            // Null-conditional access makes a null document, revision or file type yield null
            // instead of throwing.
            string mimeType = document?.DefaultRenditionOfLatestRevision?.FileType?.MIMEType;

            // An empty or whitespace MIME type falls back to the extension mapping. If that
            // mapping is also missing, the original blank or null value is returned.
            if (string.IsNullOrWhiteSpace(mimeType))
            {
                Meldanix.Common.Core.FileTypeToExtensionMimeType fileTypeXmimeType = document?.DefaultRenditionOfLatestRevision?.FileTypeXExtensionMimeType;
                if (null != fileTypeXmimeType)
                {
                    mimeType = fileTypeXmimeType.MimeType;
                }
            }

            return mimeType;
        }

        /// <summary>
        /// Given a document, opens the document and extracts its bytes,
        /// including document history.
        /// </summary>
        /// <param name="doc">OnBase Document</param>
        /// <returns>Base64 encoded string of the document bytes</returns>
        public static string ExtractDocumentBytes(Session session, Document doc)
        {
            string docBytes = string.Empty;
            // The page data is disposed when the using block ends, so its stream is copied to a
            // byte array inside it. No overlay is requested, but the call still writes a viewed
            // audit entry.
            using (PageData pd = GetDocumentPageData(session, false, doc))
            {
                // A null result leaves the empty string as the return value.
                if (pd != null)
                {
                    docBytes = Convert.ToBase64String(StreamUtils.CopyStreamToByteArray(pd.Stream));
                }
            }

            return docBytes;
        }

        /// <summary>
        /// Given a document, returns a DocPop compatible URL (if any) that can be used to access the document.
        /// </summary>
        public static string ExtractDocumentURL(Session session, Document doc)
        {
            // The virtual root comes from the static AppNetDirectory setting, so callers of this
            // method cannot supply a different one.
            EISServiceUtil.VerifyArgumentNotNull(doc, "Document cannot be null.");
            return getDocPopURL(session, doc.ID, _virtualRoot);
        }

        /// <summary>
        /// Gets the docpop url. 
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="documentHandle">The document handle.</param>
        /// <param name="virtualRoot">The virtual root.</param>
        public static string getDocPopURL(Session session, long documentHandle, string virtualRoot)
        {
            StringBuilder url = new StringBuilder();
            // The checksum below is computed over this query fragment alone, not over the full
            // URL.
            string docIDQueryString = string.Format("docid={0}", documentHandle.ToString());
            // A null root, or one starting with the literal "[virtualRoot]" in any letter case,
            // goes to the else branch and throws.
            if (virtualRoot != null && !virtualRoot.StartsWith("[virtualRoot]", StringComparison.InvariantCultureIgnoreCase))
            {
                // For root "/AppNet" and handle 42 the result is
                // "/AppNet/docpop/docpop.aspx?docid=42". A root of "/AppNet/" gives the same
                // string, because the slash is only added when it is missing.
                url.Append(virtualRoot);

                //if the root isn't "/" terminated, add in that directory marker first
                if (!virtualRoot.EndsWith("/"))
                {
                    url.Append("/");
                }

                //docpop.aspx is always the same
                url.Append("docpop/docpop.aspx?");

                //append the the docinfo
                url.Append(docIDQueryString);
            }
            else
            {
                //can't generate url - missing AppNetDirectory
                throw new Exception(
                    "AppNetDirectory is undefined. Please check the settings in Web.config.");
            }

            // With checksums enabled, a blank key throws ConfigurationErrorsException. Otherwise
            // "&chksum=" and the checksum are appended after the docid, giving
            // "...?docid=42&chksum=" followed by the checksum of "docid=42".
            if (_enableChecksum)
            {
                if (string.IsNullOrWhiteSpace(_key))
                {
                    throw new ConfigurationErrorsException("ChecksumKey is not configured, please add the appropriate key for Pop Integrations.");
                }
                var checksumCreator = new ChecksumCreator(docIDQueryString, _key);
                url.Append("&chksum=");
                // The legacy flag selects version 1 of the checksum; otherwise ChecksumCreator's
                // default version is used.
                if (_enableLegacyChecksumCreation)
                {
                    url.Append(checksumCreator.CreateChecksum(version: 1));
                }
                else
                {
                    url.Append(checksumCreator.CreateChecksum());
                }
            }

            return url.ToString();
        }
        /// <summary>
        /// Gets document page data. If applyOverlay parameter is true, dates and times with user names will be placed on each page of the document.
        /// </summary>
        public static PageData GetDocumentPageData(Session session, bool applyOverlay, Document document)
        {
            // Returns page data that the caller must dispose; ExtractDocumentBytes does this with
            // a using block.
            var documentProvider = new DocumentDataProvider(session);

            string fileExtension;

            // This DV_DP override scope covers only reading the extension. The fetch and the audit
            // entry below sit in a second, separate override scope.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DV_DP))
            {
                fileExtension = document.LatestRevision.DefaultRendition.FileExtension;
            }

            ContentType contentType;
            // The comparison ignores case, so "PDF" and "pdf" both select ContentType.PDF; any
            // other extension starts as NativeRendition.
            if (string.Equals(fileExtension, FILEEXTENSIONPDF, StringComparison.OrdinalIgnoreCase))
            {
                contentType = ContentType.PDF;
            }
            else
            {
                contentType = ContentType.NativeRendition;
            }

            var pageDataOptions = new GetDocumentProperties();

            PageData pageData;

            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DV_DP))
            {
                // Overlay requests use all overlay settings on all pages. For the listed raster
                // image extensions the content type is switched to Image, so a "png" rendition is
                // requested as Image with overlays, while a "docx" stays NativeRendition.
                if (applyOverlay)
                {
                    pageDataOptions.OverlaySettings = OverlaySetting.All;
                    pageDataOptions.OverlayAllPages = true;
                    if (fileExtension.Equals("jpg", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("jpeg", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("raw", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("bmp", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("tif", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("tiff", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("gif", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("png", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("jif", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("jfif", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("fpx", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("pcd", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("jp2", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("jpx", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("j2k", StringComparison.InvariantCultureIgnoreCase) ||
                        fileExtension.Equals("j2c", StringComparison.InvariantCultureIgnoreCase))
                    {
                        contentType = ContentType.Image;
                    }

                    pageData = documentProvider.GetDocument(document.LatestRevision.DefaultRendition, contentType,
                                                 pageDataOptions);
                }
                else
                {
                    // Without an overlay, no options object is passed and the content type chosen
                    // above is used unchanged.
                    pageData = documentProvider.GetDocument(document.LatestRevision.DefaultRendition, contentType);
                }

                // Logged inside the override scope after the fetch, so each retrieval, including
                // byte extraction, adds one viewed entry. If GetDocument throws, no entry is
                // written.
                LogDocumentViewedAction(session, document);
            }

            return pageData;
        }

        private static void LogDocumentViewedAction(Session session, Document doc)
        {
            // create the transaction log entry to indicate this was viewed
            Meldanix.Core.Audit.LogTransactionItem.DocModViewed entry = Core.Audit.AuditEntry.NewEntry<Core.Audit.LogTransactionItem.DocModViewed>(session);
            // The entry is tied to the document and saved at once, using the session that was
            // passed in.
            entry.Document = doc;
            entry.Save();
        }
    }
}
