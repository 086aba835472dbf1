using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Canvas;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.Unity;
using PageData = Meldanix.Core.PageData;
using Document = Meldanix.Core.Document;
using Rendition = Meldanix.Core.Rendition;
using PageRangeSet = Meldanix.Core.PageRangeSet;
using DocumentProperties = Meldanix.Core.DocumentProperties;
using SystemProperties = Meldanix.Core.SystemProperties;
using DocumentList = Meldanix.Core.DocumentList;
using ConfigurationManager = System.Configuration.ConfigurationManager;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;

namespace Meldanix.Canvas.Services
{
    [ServiceClass(typeof(Meldanix.Canvas.Services.CanvasProvider), "Core\\SaveToFile")]
    public class SaveToFile : ServiceClassBase
    {

        [ServiceParameterSerializer("GetDocumentPropertiesForExportAndLogItemAsLink", "documents")]
        static readonly ElementSerializer<Document> _exportDocumentPropertiesSerializer = ElementSerializerFactory
            .BuildSerializer<Document>()
                .AddProperty(nameof(Document.ID))
                .AddProperty(nameof(Document.Name))
                .AddValue<string>("DisplayName", document => SystemProperties.GetSystemProperties(document.Session.DataSourceName).UseAutonameForMailAttachment
                    ? document.Name
                    : SystemProperties.GetSystemProperties(document.Session.DataSourceName).UsePrintTitleForMailAttachment
                        ? document.PrintTitle
                        : GenerateRandomOnBaseAttachmentFileName())
            .CreateSerializer();

        /// <summary>
        ///  Get Name, ID, extension and default file name of the documents passed in
        ///  Used by 'File as .eml' and Save/Export/Email Attachment functionality
        /// </summary>
        [ServiceMethod("PrepareDocuments")]
        [ServiceParameter("documents", true, ServiceParameterDirection.In)]
        [ServiceParameter("files", true, ServiceParameterDirection.Out)]
        private void PrepareDocuments()
        {
            var documents = this.SoaRequest.Parameters.AccessList("documents") as ElementList;
            ElementList outList = new ElementList("files");

            foreach (Element e in documents)
            {
                // A missing or non-numeric document id throws, and that aborts the whole request.
                long docId = Convert.ToInt64(e["id"]);
                long revId = -1;

                // A missing or non-numeric revision id means -1, which is passed on as no specific
                // revision.
                if (!long.TryParse(Convert.ToString(e["revisionId"]), out revId))
                    revId = -1;

                long rendId;
                
                // A failed parse leaves 0, which is then mapped to -1, the same value that is used
                // for no specific rendition.
                long.TryParse(Convert.ToString(e["renditionId"]), out rendId);
                if (rendId == 0)
                    rendId = -1;
                Rendition rend = DocumentHelper.GetRenditionFromIds(base.Session, docId, revId, rendId, false, false);

                // Documents without any revision are skipped silently, so the output can hold
                // fewer files than the input.
                if (rend.Document.LatestRevisionID >= 0) // has at least one revision
                {
                    var dflags = DocumentProperties.QueryFlags.GeneralInfo | DocumentProperties.QueryFlags.RenderingProperties;
                    var props = DocumentProperties.GetDocumentProperties(base.Session, rend, dflags);
                    var docName = props.GeneralInfo.Name;
                    var ext = props.RenderingInfo.MappedExtension;
                    var file = new Meldanix.Types.Element("file");
                    file["id"] = rend.Document.ID;
                    file["name"] = docName;
                    file["extension"] = ext;
                    // The default file name is always built from the document name, whatever the
                    // mail attachment settings say.
                    file["defaultfilename"] = ComposeFileName(rend.Document.Name);
                    outList.Add(file);
                }
            }

            this.SoaResponse.AddParameter("files", outList);
        }

        /// <summary>
        /// Function to return file data of a document to the client
        /// Called from Export Images, File as .eml, Print/Print with Notes Icons and Fax Functionality
        /// </summary>
        [ServiceMethod("ReadFile")]
        [ServiceParameter("documentId", true, ServiceParameterDirection.In)]
        [ServiceParameter("revisionId", false, ServiceParameterDirection.In)]
        [ServiceParameter("renditionId", false, ServiceParameterDirection.In)]
        [ServiceParameter("action", false, ServiceParameterDirection.In)]
        [ServiceParameter("data", false, ServiceParameterDirection.Out)]
        [ServiceParameter("filename", false, ServiceParameterDirection.Out)]
        [ServiceParameter("extension", false, ServiceParameterDirection.Out)]
        [ServiceParameter("id", false, ServiceParameterDirection.Out)]
        [ServiceParameter("ErrorMessage", false, ServiceParameterDirection.Out)]
        private void ReadFile()
        {
            //Get parameters from client, Document ID, revision id, rendition id and action the client is taking (email, view, print).
            string action = GetRequestProperty("action", string.Empty);
            long documentId = GetRequestProperty("documentId", -1L);
            long revisionId = GetRequestProperty("revisionId", -1L);
            long renditionId = GetRequestProperty("renditionId", -1L);

            //Setup up return object (to get data stream sent to client)
            Rendition rend = null;

            try
            {
                rend = DocumentHelper.GetRenditionFromIds(base.Session, documentId, revisionId, renditionId, false, false);
            }
            catch (ApplicationException)
            {
                this.SoaResponse.AddParameter("id", documentId);
                this.SoaResponse.AddParameter("ErrorMessage", Meldanix.Localization.Strings.GetString("STR_RC_NOVERSIONFOUND"));
                return;
            }

            string defaultMailFileName = String.Empty;

            // This check is case-sensitive, so "Mail" falls back to the plain document name, but
            // it is still audited as mailed below, where the comparison ignores case.
            if (action.CompareTo("mail") == 0)
            {
                defaultMailFileName = ComposeFileNameBasedOnGlobalClientSettings(rend.Document);
            }
            else
            {
                //Determine caption to compose filename
                defaultMailFileName = ComposeFileName(rend.Document.Name);
            }

            //Add document attributes to return object
            this.SoaResponse.AddParameter("id", rend.Document.ID);
            this.SoaResponse.AddParameter("filename", defaultMailFileName);

            //Determine ContentType of the returned stream - returned object type depends on action the client is taking
            bool closeOnError = true;
            Stream data = null;

            try
            {
                PageData pdata = GetPageData(rend);
                data = pdata.Stream;

                // After this point the stream belongs to the stream pool, which serves it to the
                // client; closing it here would break that download.
                StreamedFile sfile = new StreamedFile(data);
                StreamService.AddStreamedFileToPool(sfile);
                this.SoaResponse.AddParameter("data", sfile);
                this.SoaResponse.AddParameter("extension", pdata.GeneralProperties.Extension);
                // Cleared only after the stream is pooled and all the response parameters are
                // added. Any earlier exception closes the stream in the finally block.
                closeOnError = false;
            }
            finally
            {
                if (closeOnError && data != null)
                {
                    data.Close();
                }
            }

            //update doc history
            if (string.Compare(action, "mail", true, CultureInfo.InvariantCulture) == 0)
            {
                LogTransactionItem.DocModMailed trx = AuditEntry.NewEntry<LogTransactionItem.DocModMailed>(base.Session);
                trx.Document = rend.Document;
                trx.Save();
            }
            else if (string.Compare(action, "file", true, CultureInfo.InvariantCulture) == 0)
            {
                LogTransactionItem.DocumentProcessExported trx = AuditEntry.NewEntry<LogTransactionItem.DocumentProcessExported>(base.Session);
                trx.Document = rend.Document;
                trx.Save();
            }
            else if (string.Compare(action, "clipboard", true, CultureInfo.InvariantCulture) == 0)
            {
                LogTransactionItem.DocumentProcessCutAndPaste trx = AuditEntry.NewEntry<LogTransactionItem.DocumentProcessCutAndPaste>(base.Session);
                trx.Document = rend.Document;
                trx.Save();
            }
        }

        /// <summary>
        /// This function decides whether to use one of these two system defaults to attach the document to mail subject:
        /// (Only one of them can be active hence yield only one non-zero as return value)
        /// 1) Use documents' Captions for File as .eml
        /// 2) Use Keyword on Print Title in the document type template
        /// </summary>
        [ServiceMethod("CheckAutoNameMask")]
        [ServiceParameter("maskAutoName", true, ServiceParameterDirection.Out)]
        [ServiceParameter("usePrintTitle", true, ServiceParameterDirection.Out)]
        private void CheckAutoNameMask()
        {
            // Decide which default takes priority - hence this conditional if statement assumes both cannot be ON at the same time
            if (SystemProperties.GetSystemProperties(base.Session.DataSourceName).UseAutonameForMailAttachment
                || SystemProperties.GetSystemProperties(base.Session.DataSourceName).UsePrintTitleForMailAttachment)
                SoaResponse.AddParameter("maskAutoName", 0L);
            else
                SoaResponse.AddParameter("maskAutoName", 1L);

            //In case Use Keyword on Print Title is checked, the client needs to know it,
            // hence the boolean return value
            SoaResponse.AddParameter("usePrintTitle", SystemProperties.GetSystemProperties(base.Session.DataSourceName).UsePrintTitleForMailAttachment);
        }

        /// <summary>
        /// Function to return file data of a document to the client with a given number of pages only,
        /// if getAsType is mark as native file , function is expected to honor workflow image mask setting
        ///  Called from Export Images (New revamped) and Export Pages
        /// </summary>
        [ServiceMethod("ReadFileEx")]
        [ServiceParameter("documentId", true, ServiceParameterDirection.In)]
        [ServiceParameter("revisionId", false, ServiceParameterDirection.In)]
        [ServiceParameter("renditionId", false, ServiceParameterDirection.In)]
        [ServiceParameter("getAsType", true, ServiceParameterDirection.In)]
        [ServiceParameter("pageRangeData", false, ServiceParameterDirection.In)]
        [ServiceParameter("password", false, ServiceParameterDirection.In)]
        [ServiceParameter("NoteIconOnDoc", false, ServiceParameterDirection.In)]
        [ServiceParameter("NoteTextOnDoc", false, ServiceParameterDirection.In)]
        [ServiceParameter("action", false, ServiceParameterDirection.In)]
        [ServiceParameter("data", false, ServiceParameterDirection.Out)]
        [ServiceParameter("filename", false, ServiceParameterDirection.Out)]
        [ServiceParameter("extension", false, ServiceParameterDirection.Out)]
        [ServiceParameter("id", false, ServiceParameterDirection.Out)]
        [ServiceParameter("ErrorMessage", false, ServiceParameterDirection.Out)]
        private void ReadFileEx()
        {

            //Get document Parameter
            long documentId = GetRequestProperty("documentId", -1L);
            long revisionId = GetRequestProperty("revisionId", -1L);
            long renditionId = GetRequestProperty("renditionId", -1L);

            //Setup up return object (to get data stream sent to client)
            Rendition rend = null;
            try
            {
                rend = DocumentHelper.GetRenditionFromIds(base.Session, documentId, revisionId, renditionId, false, false);
            }
            catch (ApplicationException)
            {
                this.SoaResponse.AddParameter("id", documentId);
                this.SoaResponse.AddParameter("ErrorMessage", Meldanix.Localization.Strings.GetString("STR_RC_NOVERSIONFOUND"));
                return;
            }

            // A document with no revision yet has no content to return, so it gets the same error
            // as a missing rendition.
            if (rend.Document.LatestRevisionID < 0)
            {
                this.SoaResponse.AddParameter("id", documentId);
                this.SoaResponse.AddParameter("ErrorMessage", Meldanix.Localization.Strings.GetString("STR_RC_NOVERSIONFOUND"));
                return;
            }

            //Get content type from request
            ContentType contentType;
            // getAsType is required; a missing value throws here, before any default is applied.
            string reqGetAsType = SoaRequest["getAsType"].ToString();

            if (0 == string.Compare(reqGetAsType, "Native", true, System.Globalization.CultureInfo.InvariantCulture))
                contentType = ContentType.Native;
            else if (0 == string.Compare(reqGetAsType, "TiffImage", true, System.Globalization.CultureInfo.InvariantCulture))
                contentType = ContentType.TiffImage;
            else if (0 == string.Compare(reqGetAsType, "PDF", true, System.Globalization.CultureInfo.InvariantCulture))
                contentType = ContentType.PDF;
            else if (0 == string.Compare(reqGetAsType, "Text", true, System.Globalization.CultureInfo.InvariantCulture))
                contentType = ContentType.Text;
            else if (0 == string.Compare(reqGetAsType, "MediaStream", true, System.Globalization.CultureInfo.InvariantCulture))
                contentType = ContentType.MediaStream;
            else
                contentType = ContentType.TiffImage;

            // Native export would hand out an unmasked original, so when the document type applies
            // image masks the document is rendered as TIFF instead, which lets the masks take
            // effect.
            if (contentType == ContentType.Native && rend.Document.DocumentType.DoIApplyImageMasks(base.Session) && rend.Document.DocumentType.ImageMasks.Count > 0)
            {
                contentType = ContentType.TiffImage;
            }

            //Create page range array from client-passed string
            PageRangeSet pageRange = new PageRangeSet();
            string pageRangeData = GetRequestProperty("pageRangeData", String.Empty);

            if (!StringUtils.IsNullOrEmpty(pageRangeData))
            {
                // Each part of the comma-separated list is either a single page or a "start-end"
                // pair. An empty part, as in "1,,3", cannot be converted and throws.
                string[] ranges = pageRangeData.Split(new char[] { ',' });
                foreach (string range in ranges)
                {
                    string[] pageIndexs = range.Split(new char[] { '-' });
                    // Clients send one-based page numbers while PageRangeSet takes zero-based
                    // ones, so "3-5" adds pages 2 to 4 and "7" adds page 6 alone; a part that is
                    // not a number throws a FormatException.
                    long startPage = Convert.ToInt64(pageIndexs[0]) - 1;

                    if (pageIndexs.Count() == 2)
                    {
                        long endPage = Convert.ToInt64(pageIndexs[1]) - 1;
                        pageRange.AddRange(startPage, endPage);
                    }
                    else
                    {
                        pageRange.AddRange(startPage, startPage);
                    }
                }
            }
            else
            {
                // A null set means that no page limit is sent to the data provider, so every page
                // is returned.
                pageRange = null;
            }

            // Get PDF Password and Print Note properties 
            string password = (SoaRequest["password"] != null) ? SoaRequest["password"].ToString() : string.Empty;
            // A present value must be convertible to a boolean, such as "true" or "false",
            // otherwise Convert.ToBoolean throws.
            bool noteIconOnDoc = (SoaRequest["NoteIconOnDoc"] != null) ? Convert.ToBoolean(SoaRequest["NoteIconOnDoc"]) : false;
            bool noteTextOnDoc = (SoaRequest["NoteTextOnDoc"] != null) ? Convert.ToBoolean(SoaRequest["NoteTextOnDoc"]) : false;
          
            //Determine caption to compose filename
            string defaultMailFileName = ComposeFileNameBasedOnGlobalClientSettings(rend.Document);

            //Add document attributes to return object
            this.SoaResponse.AddParameter("id", rend.Document.ID);
            this.SoaResponse.AddParameter("filename", defaultMailFileName);

            //Determine ContentType of the returned stream - returned object type depends on action the client is taking
            bool closeOnError = true;
            Stream data = null;

            try
            {
                PageData pdata = GetPageData(rend, contentType, pageRange, password, noteIconOnDoc, noteTextOnDoc);
                data = pdata.Stream;

                // After this point the stream belongs to the stream pool, so it must not be closed
                // once the response holds it.
                StreamedFile sfile = new StreamedFile(data);
                StreamService.AddStreamedFileToPool(sfile);
                this.SoaResponse.AddParameter("data", sfile);
                this.SoaResponse.AddParameter("extension", pdata.GeneralProperties.Extension);
                // Cleared only after the response is fully set, so that any earlier failure closes
                // the stream in the finally block.
                closeOnError = false;
            }
            finally
            {
                if (closeOnError && data != null)
                {
                    data.Close();
                }
            }

            string action = GetRequestProperty("action", string.Empty);

            //update doc history
            if (string.Compare(action, "mail", true, CultureInfo.InvariantCulture) == 0)
            {
                LogTransactionItem.DocModMailed trx = AuditEntry.NewEntry<LogTransactionItem.DocModMailed>(base.Session);
                trx.Document = rend.Document;
                trx.Save();
            }
            else if (string.Compare(action, "file", true, CultureInfo.InvariantCulture) == 0)
            {
                LogTransactionItem.DocumentProcessExported trx = AuditEntry.NewEntry<LogTransactionItem.DocumentProcessExported>(base.Session);
                trx.Document = rend.Document;
                trx.Save();
            }
            else if (string.Compare(action, "clipboard", true, CultureInfo.InvariantCulture) == 0)
            {
                LogTransactionItem.DocumentProcessCutAndPaste trx = AuditEntry.NewEntry<LogTransactionItem.DocumentProcessCutAndPaste>(base.Session);
                trx.Document = rend.Document;
                trx.Save();
            }
        }

        /// <summary>
        /// Generates a random attachment file name without extension
        /// </summary>
        /// <returns></returns>
        private static string GenerateRandomOnBaseAttachmentFileName()
        {
            // GetRandomFileName returns an 8.3 form such as "abcdefgh.ijk"; removing the dot
            // leaves 11 characters with no extension.
            return Path.GetRandomFileName().Replace(".", String.Empty);
        }

        /// <summary>
        ///  Get Properties of Document from DocIDs
        ///  Used by 'File as .eml' and Save/Export/Email Attachment functionality
        ///  This method prepares the document properties and logs each document as mailed as link
        /// </summary>
        [ServiceMethod("GetDocumentPropertiesForExportAndLogItemAsLink")]
        [ServiceParameter("docIds", true, ServiceParameterDirection.In, DefaultValue = "")]
        [ServiceParameter("documents", true, ServiceParameterDirection.Out)]
        private void GetExportDocumentProperties()
        {
            DocumentList outList = new DocumentList();
            // An empty docIds gives one empty entry, and Convert.ToInt64 throws on it, so at least
            // one id is required.
            string[] resultList = GetRequestProperty("docIds", string.Empty).Split(new[] { ',' });

            for (long index = 0; index < resultList.Length; index++)
            {
                long docID = Convert.ToInt64(resultList[index]);
                Document document = DocumentHelper.GetDocument(base.Session, docID, false, false);

                // Each document is logged as mailed as a link while its properties are being
                // gathered, before the response is built. A failure on a later id leaves the
                // earlier entries saved.
                LogTransactionItem.DocModMailedAsLink trx = AuditEntry.NewEntry<LogTransactionItem.DocModMailedAsLink>(base.Session);
                trx.Document = document;
                trx.Save();

                outList.Add(document);
            }

            SoaResponse.AddParameter("documents", _exportDocumentPropertiesSerializer.CreateElementList(outList));
        } // end 'GetExportDocumentProperties' method

        /// <summary>
        /// Copies in 4096-byte chunks until Read returns 0. Neither stream is closed or rewound.
        /// </summary>
        private static void CopyStream(Stream source, Stream target)
        {
            byte[] bytes = new byte[4096];
            int nrOfReadBytes = 0;
            while ((nrOfReadBytes = source.Read(bytes, 0, 4096)) > 0)
            {
                target.Write(bytes, 0, nrOfReadBytes);
            }
        } // end 'CopyStream' method

        /// <summary>
        /// Gets the page data of a rendition, as HTML for html documents, applying overlays when set
        /// Called from ReadFile
        /// </summary>
        /// <param name="rendition"></param>
        /// <returns></returns>

        private PageData GetPageData(Rendition rendition)
        {
            var dFlags = DocumentProperties.QueryFlags.OverlayInfo | DocumentProperties.QueryFlags.RenderingProperties;
            var properties = DocumentProperties.GetDocumentProperties(base.Session, rendition, dFlags);
            ContentType contentType = ContentType.None;

            string mimeType = properties.RenderingInfo.MimeType;
            // HTML renditions are requested as HTML; every other MIME type is requested with
            // ContentType.None.
            if ("text/html".Equals(mimeType, StringComparison.InvariantCultureIgnoreCase))
            {
                contentType = ContentType.HTML;
            }

            GetDocumentProperties gdp = null;

            // Overlays are applied only when the document properties ask for them; otherwise null
            // is passed, and the callee replaces it with default properties.
            if (properties.DisplayInfo.Overlay != false)
            {
                gdp = new GetDocumentProperties() { OverlaySettings = OverlaySetting.Apply };
            }

            return GetPageDataOfContentType(rendition, contentType, gdp);

        } // end 'GetPageData' method

        /// <summary>
        /// Gets the page data of a rendition in the requested content type,
        /// applying page ranges, PDF password, overlays and note annotations where they apply
        /// Called from ReadFileEx
        /// </summary>
        /// <param name="rendition"></param>
        /// <param name="getAsType"></param>
        /// <param name="pageRange"></param>
        /// <param name="password"></param>
        /// <param name="NoteIconOnDoc"></param>
        /// <param name="NoteTextOnDoc"></param>
        /// <returns></returns>
        private PageData GetPageData(Rendition rendition, ContentType getAsType, PageRangeSet pageRange, string password, bool NoteIconOnDoc, bool NoteTextOnDoc)
        {
            var dFlags = DocumentProperties.QueryFlags.OverlayInfo | DocumentProperties.QueryFlags.RenderingProperties;
            var properties = DocumentProperties.GetDocumentProperties(base.Session, rendition, dFlags);

            GetDocumentProperties getDocProperties = new GetDocumentProperties();

            // Get Searcheable PDF
            if (getAsType == ContentType.PDF && rendition.DisplayType != DisplayType.Hybrid)
            {
                if (properties.DisplayInfo.Overlay != false)
                {
                    getDocProperties.OverlaySettings = OverlaySetting.Apply;
                }
                getDocProperties.PageRanges = pageRange;
                // The same value is used as both the owner and the user password; an empty string
                // is passed when the client sent none.
                getDocProperties.PDFProperties.OwnerPassword = password;
                getDocProperties.PDFProperties.UserPassword = password;
                //Annotation notes and Annotation note text
                getDocProperties.RenderNoteAnnotations = NoteIconOnDoc;
                getDocProperties.RenderNoteText = NoteTextOnDoc;
            }
            // Get TIF
            else if (getAsType == ContentType.TiffImage)
            {
                if (properties.DisplayInfo.Overlay != false)
                {
                    getDocProperties.OverlaySettings = OverlaySetting.Apply;
                }

                getDocProperties.PageRanges = pageRange;

                // Annotation notes and Annotation note text
                getDocProperties.RenderNoteAnnotations = NoteIconOnDoc;
                getDocProperties.RenderNoteText = NoteTextOnDoc;
            }
            // Get TEXT
            else if (getAsType == ContentType.Text)
            {
                // Text honours the page range only. Overlays and note annotations do not apply to
                // text output.
                getDocProperties.PageRanges = pageRange;
            }
            else if (getAsType == ContentType.Native) // true for covering both HTML and Native file type
            {
                if (rendition.FileType.DisplayType == DisplayType.Html ||
                    rendition.FileType.DisplayType == DisplayType.HtmlChunks ||
                    rendition.FileType.DisplayType == DisplayType.Lists)
                {
                    // NativeHTML returns HTML, HTML-chunk and list files as they are stored,
                    // without further rendering.
                    getAsType = ContentType.NativeHTML; // this fakes out the framework so the html files (including lists) can return without extra processing
                }

                // Other native formats that can be better displayed with HTML
                if (rendition.FileType.DisplayType == DisplayType.Excel ||
                    rendition.FileType.DisplayType == DisplayType.MicrosoftOffice ||
                    rendition.FileType.DisplayType == DisplayType.Word ||
                    rendition.FileType.DisplayType == DisplayType.RTF ||
                    rendition.FileType.DisplayType == DisplayType.EmailPreview ||
                    rendition.FileType.DisplayType == DisplayType.OLEDocument)
                {
                    // These office and mail formats are converted to HTML instead of being
                    // returned as the native file.
                    getAsType = ContentType.HTML;
                }
            }

            // Hybrid renditions are always fetched as Native, whatever was requested and whatever
            // was set above. This is also why the PDF branch leaves them out.
            if (rendition.DisplayType == DisplayType.Hybrid)
            {
                getAsType = ContentType.Native;
            }
            return GetPageDataOfContentType(rendition, getAsType, getDocProperties);
        }

        /// <summary>
        /// Opens the document and gets its data in the given content type,
        /// using the compression quality from the application settings (default 100)
        /// Called from both GetPageData overloads
        /// </summary>
        /// <param name="rendition"></param>
        /// <param name="contentType"></param>
        /// <param name="getDocumentProperties"></param>
        /// <returns></returns>
        private PageData GetPageDataOfContentType(Rendition rendition, ContentType contentType, GetDocumentProperties getDocumentProperties)
        {
            long compressionQuality = 100;

            // The compression quality is read on every call. A missing setting gives 100, while a
            // value that is not numeric throws a FormatException.
            if (ConfigurationManager.AppSettings["CompressionQuality"] != null)
                compressionQuality = Convert.ToInt64(ConfigurationManager.AppSettings["CompressionQuality"]);

            // Both GetPageData overloads may pass null, and CompressionQuality still has to be
            // set, so an empty property set is created here.
            if (getDocumentProperties == null)
            {
                getDocumentProperties = new GetDocumentProperties();
            }
            getDocumentProperties.CompressionQuality = compressionQuality;

            var dataProvider = new DocumentDataProvider(base.Session);

            return dataProvider.GetDocument(rendition, contentType, getDocumentProperties);
        }

        /// <summary>
        /// Retrieves a subset of properties for building the file name
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private DocumentProperties GetDocumentPropertiesForComposingFile(Document doc)
        {
            var dFlags = DocumentProperties.QueryFlags.OverlayInfo | DocumentProperties.QueryFlags.RenderingProperties;
            return DocumentProperties.GetDocumentProperties(base.Session, doc, dFlags);
        }

        /// <summary>
        /// Reads the data of a page data stream into a byte array
        /// </summary>
        /// <param name="pagedata"></param>
        /// <returns></returns>
        private byte[] GetByteDataForPagedata(PageData pagedata)
        {
            using (Stream data = pagedata.Stream)
            {
                byte[] src = new byte[pagedata.Stream.Length];
                data.Read(src, 0, src.Length);
                return src;
            }
        }

        private string ComposeFileNameBasedOnGlobalClientSettings(Document doc)
        {
            string documentMailFileName = string.Empty;
            // The same priority as the serializer: autoname first, then print title, then a random
            // name. The result is always passed through ComposeFileName.
            if (SystemProperties.GetSystemProperties(base.Session.DataSourceName).UseAutonameForMailAttachment)
            {
                documentMailFileName = ComposeFileName(doc.Name);
            }
            else if (SystemProperties.GetSystemProperties(base.Session.DataSourceName).UsePrintTitleForMailAttachment)
            {
                documentMailFileName = ComposeFileName(doc.PrintTitle);
            }
            else
            {
                documentMailFileName = ComposeFileName(GenerateRandomOnBaseAttachmentFileName());
            }

            return (documentMailFileName);
        }

        private string ComposeFileName(string documentName)
        {
            // Each character that Windows rejects is first mapped to a similar-looking one, so the
            // name stays readable; a null name throws here.
            char[] invalidChars = documentName.Replace(@"\", "-").Replace(@"/", "-").Replace(":", ";").Replace("*", "+").Replace("?", "!").
                Replace("\"", "'").Replace("<", "[").Replace(">", "]").Replace("|", "!").ToCharArray();

            //We will loop through all the "bad" characters to see if the filename contains any
            for (int i = 0; i < invalidChars.Length; i++)
            {
                // Some of the mapped characters are URI-reserved, so this pass still turns them
                // into spaces: ':' becomes ';' and then a space, and '"', '<' and '>' become ''',
                // '[' and ']' and then spaces. For example, "a:b?c" gives "a b!c".
                if (Path.GetInvalidFileNameChars().Contains<char>(invalidChars[i]) || Path.GetInvalidPathChars().Contains<char>(invalidChars[i]) || GetUriReservedCharacters().Contains(invalidChars[i]))
                {
                    //We are just going to replace the invalid characters with a space
                    invalidChars[i] = ' ';
                }
            }
            return (new string(invalidChars));
        }

        private char[] GetUriReservedCharacters()
        {
            //Characters '#' and '%' are from client requests. We do not want to process them, and the
            //client property will decode them for us on the control. Not transcoding them here.
            //\\ was added to work for enligthen links.
            //Characters ! $ & ' ( ) * + , / ; = ? @[ ] are all Reserved for future use by IETF, and will not be transcoded.
            return "$&':<>{}[]#%@/;=?\\^|~".ToCharArray();
        }

        //Returns a URI constructed from the document in unique form
        //Delimits URI with "." to enable MIME calcs based off file extensions
        private Uri ComposeUniqueUri(Package zip, Document doc, string fileExtension)
        {
            //Get a unique name for this mail attachment - using the caption
            string potentiallyUniqueName = ComposeFileName(doc.NameLocalized);
            //Default to plain (non-unique) URI to the store
            Uri uriToAdd = PackUriHelper.CreatePartUri(new Uri((potentiallyUniqueName + "." + fileExtension).Replace(" ", "-"), UriKind.Relative));

            //If the name exists, create a unique URI otherwise stick with the plain (non-unique) URI
            if (zip.PartExists(uriToAdd))
            {
                uriToAdd = PackUriHelper.CreatePartUri(new Uri((potentiallyUniqueName + "-" + doc.ID.ToString() + "." + fileExtension).Replace(" ", "-"), UriKind.Relative));
            }
            return uriToAdd;
        }

        private Stream GenerateStreamFromString(string s)
        {
            MemoryStream stream = null;
            try
            {
                stream = new MemoryStream();
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.Write(s);
                    writer.Flush();
                }
                stream.Position = 0;
                MemoryStream stream2 = stream;
                stream = null;
                return stream2;
            }
            finally
            {
                if (stream != null)
                {
                    ((IDisposable)stream).Dispose();
                }
            }
        }
    }
}
