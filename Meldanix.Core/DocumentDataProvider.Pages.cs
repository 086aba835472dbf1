/*
 * Supplies page handlers for DocumentDataProvider that turn a rendition into pages, document
 * properties, transforms, cross references and text search results. The XML handler's helpers
 * rewrite base64-encoded itemdata elements into textlist or datetimelist elements, pick an
 * XmlStyleSheet by template ID, template name or matching keyword value, and report an XML or
 * InfoPath content type with a single page. PlaceholderPageHandler answers page requests with a
 * small HTML message explaining why no rendition can be shown. TextPageHandler serves a text
 * rendition as plain text or as an image drawn by a TextPageRenderer. It shares one lazily created
 * text parser across GetPage, CrossReference, GetTransform, GetDocumentProperties and TextSearch
 * until Dispose releases it, so options a call sets on that parser stay in place for later calls;
 * TextSearch is the exception and restores Decompress.
 */
using Meldanix.Common.Core.Keywords;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.Text;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Security.Cryptography;
using Meldanix.Core.Compression;
using DrawingFileType = Meldanix.Drawing.ImageFileType;

namespace Meldanix.Core {
    public sealed partial class DocumentDataProvider {
        private partial class XMLPageHandler : DocumentDataProvider.PageHandler {
            /// <summary>
            /// For every itemdata element whose "type" attribute is exactly "502", the inner text
            /// is base64-decoded as ASCII and the element is replaced in its parent. When the
            /// parent's "name" attribute is PostedDate, the first 23 characters are dropped and the
            /// rest is reformatted into a datetimelist holding one datetime element. For any other
            /// name, the first 14 characters are dropped and the rest goes into a textlist holding
            /// one text element. Invalid base64 makes Convert.FromBase64String throw
            /// FormatException, which leaves this method uncaught.
            /// </summary>
            private void decodeBase64Tags(XmlDocument xmlDoc)
            {
                XmlNodeList elements;
                XmlNode parentNode, currentNode, textNode, textListNode, datetimeNode, datetimeListNode;
                string s;

                // GetElementsByTagName returns a live list, so itemdata elements replaced below
                // drop out of it while the loop is still running.
                elements = xmlDoc.GetElementsByTagName("itemdata");

                // Walking from the last index down means a replaced element leaves the list only
                // behind the cursor, so the indices still to be visited keep pointing at the same
                // elements.
                for (int i = elements.Count - 1; i >= 0; i--)
                {
                    currentNode = elements.Item(i);
                    foreach (XmlAttribute att in currentNode.Attributes)
                    {
                        // The attribute name is matched case-insensitively, but the value below is
                        // compared case-sensitively, so "502" must match exactly.
                        if (string.Compare(att.Name, "type", true) == 0)
                        {
                            if( string.Compare(att.Value, "502") == 0)
                            {
                                // The ASCII decoder turns any byte above 127 into '?', so
                                // non-ASCII content does not survive this step.
                                s = ASCIIEncoding.ASCII.GetString(Convert.FromBase64String(currentNode.InnerText));
                                // An empty decoded value leaves the itemdata element untouched.
                                if (!string.IsNullOrEmpty(s))
                                {   
                                    // The parent element's "name" attribute, not the itemdata
                                    // element itself, decides whether the value becomes a date or
                                    // a text entry; a parent with no "name" attribute keeps its
                                    // itemdata unchanged.
                                    parentNode = currentNode.ParentNode;
                                    foreach (XmlAttribute ia in parentNode.Attributes)
                                    {
                                        // Name matching is case-sensitive here, unlike the "type"
                                        // check on the itemdata element.
                                        if (string.Compare(ia.Name, "name") == 0)
                                        {          
                                            if (string.Compare(ia.Value, "PostedDate") == 0)
                                            {
                                                //dd MMM yyyy HH:mm:ss
                                                s = s.Substring(23);
                                                // After the 23-character prefix is cut, the
                                                // remaining string must split on spaces into at
                                                // least six tokens, with day, month name, year and
                                                // time at positions 2 to 5, or formatDXLPostedDate
                                                // throws.
                                                s = formatDXLPostedDate(s);
                                                // The new element gets the namespace URI shown, and
                                                // the datetimelist that wraps it below gets the same
                                                // one.
                                                datetimeNode = xmlDoc.CreateNode(XmlNodeType.Element, "datetime", "http://www.lotus.com/dxl");
                                                datetimeNode.InnerText = s;
                                                datetimeListNode = xmlDoc.CreateNode(XmlNodeType.Element, "datetimelist", "http://www.lotus.com/dxl");
                                                datetimeListNode.AppendChild(datetimeNode);

                                                // ReplaceChild puts the new list at the exact
                                                // position of the itemdata element, so sibling order
                                                // in the parent is kept.
                                                parentNode.ReplaceChild(datetimeListNode, currentNode);
                                            }
                                            else
                                            {
                                                // Non-date values lose a fixed 14-character prefix
                                                // and are wrapped as a single-entry textlist in the
                                                // same namespace.
                                                s = s.Substring(14);
                                                textNode = xmlDoc.CreateNode(XmlNodeType.Element, "text", "http://www.lotus.com/dxl");
                                                textNode.InnerText = s;
                                                textListNode = xmlDoc.CreateNode(XmlNodeType.Element, "textlist", "http://www.lotus.com/dxl");
                                                textListNode.AppendChild(textNode);
                                                parentNode.ReplaceChild(textListNode, currentNode);
                                            }
                                            // The loop stops at the first attribute called "name",
                                            // whether or not it held PostedDate, so later
                                            // attributes of the parent are never examined.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }                   
                }
            }
            /// <summary>
            /// Splits the string on single spaces, takes tokens 2 to 5 as day, month name, year and
            /// time, and joins them as year, two-digit month, two-digit day, 'T' and the six time
            /// digits. For example, the tokens "5", "MAR", a year Y and "14:07:09" give Y followed
            /// by "0305T140709". Fewer than six tokens make the list indexer throw
            /// ArgumentOutOfRangeException.
            /// </summary>
            private string formatDXLPostedDate(string formatted)
            {
                int space = 0, index = 0;
                string token;
                List<string> stringTokens = new List<string>();
                // Each pass takes the text between the current start and the next space, then
                // moves the start past that space; two spaces in a row yield an empty token, which
                // shifts every later token's position.
                while ((index = formatted.IndexOf(' ', space)) > -1)
                {
                    token = formatted.Substring(space, index - space);           
                    stringTokens.Add(token);
                    space = index + 1;
                }
                // Adds the text after the last space; a string ending in a space adds an empty
                // final token, and an empty string adds none.
                if(formatted.Length > 0)
                {
                    token = formatted.Substring(space);
                    stringTokens.Add(token);
                }
                // A one-character day is padded, so "5" becomes "05"; a day that is already two or
                // more characters is kept as it is.
                string date = stringTokens[2];
                if (date.Length < 2)
                {
                    date = "0" + date;
                }
                // The month name becomes a two-digit number when recognised; otherwise its first
                // three characters are passed through unchanged.
                string month = convertDXLMonthStrToNumStr(stringTokens[3]);
                string year = stringTokens[4];
                string time = stringTokens[5];
                StringBuilder sb = new StringBuilder(50);
                // The time characters at indexes 0, 1, 3, 4, 6 and 7 are copied and the separators
                // at 2 and 5 are skipped, so "14:07:09" becomes "140709". The time token must be
                // at least eight characters long.
                sb.Append(year).Append(month).Append(date).Append('T')
                    .Append(time[0]).Append(time[1])
                    .Append(time[3]).Append(time[4])
                    .Append(time[6]).Append(time[7]);
                return sb.ToString();
            }
            /// <summary>
            /// Maps the first three characters of an upper-case month name to a zero-padded number,
            /// so "SEPT" becomes "SEP" and then "09". Lower- or mixed-case input such as "Mar"
            /// matches no case and comes back as "Mar". A string shorter than three characters
            /// makes Substring throw ArgumentOutOfRangeException.
            /// </summary>
            private string convertDXLMonthStrToNumStr(string month)
            {
                month = month.Substring(0, 3);
                long numericMonth = 0;
                switch (month)
                {
                    case "JAN": numericMonth = 1;
                        break;
                    case "FEB": numericMonth = 2;
                        break;
                    case "MAR": numericMonth = 3;
                        break;
                    case "APR": numericMonth = 4;
                        break;
                    case "MAY": numericMonth = 5;
                        break;
                    case "JUN": numericMonth = 6;
                        break;
                    case "JUL": numericMonth = 7;
                        break;
                    case "AUG": numericMonth = 8;
                        break;
                    case "SEP": numericMonth = 9;
                        break;
                    case "OCT": numericMonth = 10;
                        break;
                    case "NOV": numericMonth = 11;
                        break;
                    case "DEC": numericMonth = 12;
                        break;
                    default:break;
                }
                // A numericMonth of zero means no case matched; months 1 to 9 get a leading zero,
                // so 3 becomes "03", while 10 to 12 are returned as they are.
                if (numericMonth > 0)
                {
                    if (numericMonth <10)
                    {
                        return "0" + numericMonth.ToString();
                    }
                    return numericMonth.ToString();
                }
                return month;
            }
            /// <summary>
            /// Fetches the document type's style sheets for the current document and returns null
            /// when there are none. For non-keyword types, a sheet is chosen by ID when
            /// useTemplateId is set and by StyleName otherwise, and a zero ID or an empty name
            /// selects the first sheet in list order. For keyword-based types, the first sheet
            /// whose KeywordValue equals the localized string of any keyword of its keyword type on
            /// the document wins. The result is null when nothing matches.
            /// </summary>
            private XmlStyleSheet getStyleSheet(DocumentType dt, bool useTemplateId,
                long templateId = 0, string templateName = "")
            {
                XmlStyleSheetList styles = dt.GetXmlStyleSheets(this._renditionContext.Rendition.Document);
                if (styles.Count == 0)
                {
                    return null;
                }

                foreach (XmlStyleSheet xs in styles)
                {
                    if (!dt.Options.KeywordBasedXML)
                    {
                        if (useTemplateId)
                        {
                            // A templateId of 0 acts as a wildcard, so the first sheet in the list
                            // is returned without comparing IDs.
                            if (templateId == 0)
                            {
                                return xs;
                            }
                            // Sheets whose ID differs from the requested one are skipped, and the
                            // first one that matches is returned.
                            if (!templateId.Equals(xs.ID))
                            {
                                continue;
                            }
                            return xs;
                        }
                        else
                        {
                            // A null or empty templateName acts as a wildcard and returns the
                            // first sheet.
                            if (string.IsNullOrEmpty(templateName))
                            {
                                return xs;
                            }
                            // String.Compare with no options is case-sensitive, so the sheet's
                            // StyleName must match templateName including case.
                            if (string.Compare(xs.StyleName, templateName) != 0)
                            {
                                continue;
                            }
                            return xs;
                        }
                    }
                    else // keyword type
                    {
                        // The keyword type is resolved per sheet from the session's data source
                        // name and the sheet's own KeywordTypeID, so each sheet can be tied to a
                        // different keyword type.
                        KeywordType kt = KeywordType.FromID(_sessionContext.Session.DataSourceName, xs.KeywordTypeID);
                        IEnumerable<Meldanix.Common.Core.Keywords.Keyword> keywords = this._renditionContext.Rendition.Document.GetKeywordsOfType(kt);
                        foreach (Meldanix.Common.Core.Keywords.Keyword k in keywords)
                        {
                            // The comparison uses each keyword's localized string and is
                            // case-sensitive, so a keyword shown in another language or case does
                            // not select the sheet.
                            if (string.Compare(k.GetLocalizedString(), xs.KeywordValue) == 0)
                            {
                                return xs;
                            }
                        }
                    }
                }
                return null;
            }
            /// <summary>
            /// Returns true only when the relevant file type's FileTypeID equals FileTypes.DXL. The
            /// first page's file type is used when that page exists; otherwise the document type's
            /// file type is used. A null file type yields false.
            /// </summary>
            private bool doIDecodeBase64()
            {
                DocumentPage page = this._renditionContext.Rendition.Pages[0];
                FileType fileType; 
                if (page == null)
                {
                    fileType = this._renditionContext.Rendition.Document.DocumentType.FileType;
                }
                else
                {
                    fileType = page.FileType;
                }
                if (fileType != null)
                {
                    if (fileType.FileTypeID == FileTypes.DXL)
                    {
                        return true;
                    }          
                }
                return false;
            }

            /// <summary>
            /// Being static, this one lock object is shared by every XMLPageHandler instance, not
            /// held per handler.
            /// </summary>
            private static object tLock = new object();

            /// <summary>
            /// Looks up the stored XML document record for this document and revision. The content
            /// type stays "text/xml" unless the record exists and has bit 0x1 set in its flags, in
            /// which case it becomes the InfoPath type. The native content type is filled in only
            /// for the Document query flag, and the Rendering flag reports exactly one page.
            /// </summary>
            public override void GetDocumentProperties(DocumentProperties properties,
                DocumentProperties.QueryParameters queryParameters) {
                DocumentDataAccess docAccess = new DocumentDataAccess(this._sessionContext.Session);
                FenteLor.xmldocument xmlInfo = docAccess.GetXmlDocument(this._renditionContext.Rendition.Document.ID,
                    this._renditionContext.Rendition.RevisionID);
                string content_type = "text/xml";
                if (xmlInfo != null)
                    if (FlagUtility.IsFlagSet(xmlInfo.flags, 0x1))
                        content_type = "application/ms-infopath.xml";
                if (FlagUtility.IsFlagSet(properties.Flags, DocumentProperties.QueryFlags.Document)) {
                    properties.GeneralInfo.NativeContentType = content_type;
                }
                if (FlagUtility.IsFlagSet(properties.Flags, DocumentProperties.QueryFlags.Rendering)) {
                    properties.RenderingInfo.PageCount = (long)1;
                }
            }

            /// <summary>
            /// Delegates to a short-lived TextPageHandler built on the same contexts; the using
            /// block disposes that handler, and with it the parser it created, once the search
            /// returns.
            /// </summary>
            public override ITextSearchResults TextSearch(TextSearchProperties properties)
            {
                using (TextPageHandler tph =
                    new TextPageHandler(this._sessionContext, this._renditionContext))
                {
                    return tph.TextSearch(properties);
                }
            }

            /// <summary>
            /// Convenience overload for callers that do not need to know whether the file is CRT
            /// accessible.
            /// </summary>
            private Stream getStreamForDocumentPage(DocumentPage docPage) {
                bool unused = false;
                return getStreamForDocumentPage(docPage, out unused);
            }

            /// <summary>
            /// Resolves the storage URL for the page, reports through the out parameter what
            /// IsFileCRTAccessible returns for it, and returns its document stream, which the
            /// caller must dispose.
            /// </summary>
            private Stream getStreamForDocumentPage(DocumentPage docPage, out bool isCRTAccessible) {
                Meldanix.PlatterManagement.Url docUrl = resolveUrlForDocumentPage(docPage);
                isCRTAccessible = docUrl.IsFileCRTAccessible();
                return docUrl.GetDocStream();
            }
        }

        private class PlaceholderPageHandler : DocumentDataProvider.PageHandler {
            public PlaceholderPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext) : base(
                sessionContext, renditionContext, new ContentType[] {
                    ContentType.TextHtml
                }
            )
            {
            }

            /// <summary>
            /// Reports one page and turns off native format, so callers cannot request the
            /// underlying file through this handler.
            /// </summary>
            public override void GetDocumentProperties(DocumentProperties properties,
                DocumentProperties.QueryParameters queryParameters) {
                if (FlagUtility.IsFlagSet(properties.Flags, DocumentProperties.QueryFlags.Rendering)) {
                    properties.RenderingInfo.PageCount = (long)1;
                    properties.RenderingInfo.AllowNativeFormat = false;
                }
            }

            /// <summary>
            /// Picks one of three localized messages. If any rendition of the current revision,
            /// including this one, has a FileTypeID other than 74, the "cannot view" text is used.
            /// Otherwise, a document holding any lock gets the "locked" text, and every remaining
            /// case gets the "cannot generate" text. A revision with no renditions skips the first
            /// check.
            /// </summary>
            public override PageHandlerResults GetPage(IGetPageProperties properties) {
                properties.HtmlProperties.IsHTMLDocument = true;
                Document doc = _renditionContext.Rendition.Document;
                bool foundImageNotGreen = false;
                foreach (Rendition rendition in _renditionContext.Rendition.Revision.Renditions) {
                    if (rendition.FileTypeID != 74) {
                        foundImageNotGreen = true;
                        break;
                    }
                }

                //create in-memory html document
                MemoryStream htmlStream = new MemoryStream();
                // leaveOpen is true so that disposing the writer flushes its text without closing
                // htmlStream, which is returned below. Encoding.UTF8 makes the writer emit its
                // byte order mark at the start of the empty stream.
                using (var writer = new StreamWriter(htmlStream, Encoding.UTF8, 4096, true)) {
                    writer.WriteLine("<HTML><BODY>");
                    if (foundImageNotGreen) {
                        writer.WriteLine(Strings.GetString("STR_TPCF_CANNOT_VIEW_RENDITION"));
                    }
                    else if (doc.IsLocked(LockTypes.All)) {
                        writer.WriteLine(Strings.GetString("STR_TPCF_NO_RENDITION_DOC_LOCKED"));
                    } else {
                        writer.WriteLine(Strings.GetString("STR_TPCF_CANNOT_GENERATE_RENDITION"));
                    }
                    writer.WriteLine("</BODY></HTML>");
                }
                // The stream is rewound after writing so the consumer reads the HTML from the
                // first byte.
                htmlStream.Position = 0;

                // The object initializer sets ContentType on the nested GeneralProperties of the
                // new PageData, next to the htm extension.
                return new PageHandlerResults(new PageData(htmlStream, ExtensionString.htm)
                {
                    GeneralProperties = {ContentType = "text/html"}
                });
            }

            /// <summary>
            /// This handler has no searchable text and returns null rather than an empty result.
            /// </summary>
            public override ITextSearchResults TextSearch(TextSearchProperties properties) {
                return null;
            }
        }

        /// <summary>
        /// Serves text renditions either as plain text streams or as images rendered in one of the
        /// listed image formats.
        /// </summary>
        private class TextPageHandler :
            ImagePageHandlerBase {
            /// <summary>
            /// Resolution given to rendered text images when the request's DotsPerInch is zero or
            /// negative.
            /// </summary>
            private const long DEFAULT_TEXT_DPI = 96;
            /// <summary>
            /// Created on first use through the parser property, reused for the life of the handler
            /// and released in Dispose.
            /// </summary>
            private ITextDocumentParser _parser;
            /// <summary>
            /// Guards Dispose so the parser is released only once.
            /// </summary>
            private bool _isDisposed;

            public TextPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext) :
                base(sessionContext, renditionContext, new ContentType[] {
                    ContentType.TiffImage, ContentType.PlainText, ContentType.FaxImage, ContentType.BmpImage,
                    ContentType.JpegImage, ContentType.PngImage
                }) {
            }

            /// <summary>
            /// Creating the parser lazily lets handlers that never touch text avoid building one.
            /// Its FirstLineInPage and CurrentPage values are read from the same instance that
            /// GetPage used, which is why addCommon must run after a page has been fetched.
            /// </summary>
            private ITextDocumentParser parser {
                get {
                    if (_parser == null) {
                        _parser = _sessionContext.GetTextDocumentParser(_renditionContext);
                    }

                    return _parser;
                }
            }

            /// <summary>
            /// The caller's content type is saved, then forced to TIFF for printing and passed
            /// through DetermineContentType along with the overlay settings. The resulting type
            /// selects the text path or the image path. The caller's value is restored before
            /// returning, and the result wraps either the IImage itself, when ReturnPageType is
            /// Image, or a PageData.
            /// </summary>
            public override PageHandlerResults GetPage(IGetPageProperties properties) {
                PageData pageData = null;
                IImage image = null;
                string contentType = string.Empty;
                string extension = string.Empty;
                ContentType originalContentType = properties.GeneralProperties.ContentType;

                // Printing forces TIFF before DetermineContentType runs, and that call can still
                // change the type based on the overlay settings, rendition and session.
                if (properties.GeneralProperties.ForPrinting) {
                    properties.GeneralProperties.ContentType = ContentType.TiffImage;
                }

                properties.GeneralProperties.ContentType = GetPageProperties.DetermineContentType(
                    properties.GeneralProperties.ContentType,
                    properties.OverlayProperties.OverlaySettings, this._renditionContext.Rendition,
                    this._sessionContext.Session);

                ContentType contentTypeToCreate = properties.GeneralProperties.ContentType;
                switch (contentTypeToCreate) {
                    // Default is handled as plain text; a null stream from getText leaves pageData
                    // null, and that null is wrapped in the returned results.
                    case ContentType.Default:
                    case ContentType.PlainText:
                        extension = ExtensionString.txt;
                        contentType = "text/plain";
                        Stream textPage = getText(properties);
                        if (textPage != null) {
                            pageData = new PageData(textPage, extension);
                        }

                        break;
                    case ContentType.TiffImage:
                    case ContentType.FaxImage:
                    case ContentType.BmpImage:
                    case ContentType.JpegImage:
                    // All image formats share one path; DetermineOutputImageFileType chooses the
                    // saved format and fills in the MIME type and extension from the request and
                    // the image.
                    case ContentType.PngImage: {
                        image = this.getImage(properties);
                        if (image != null) {
                            DrawingFileType imageSaveType =
                                ImageUtilities.DetermineOutputImageFileType(properties, image, out contentType,
                                    out extension);
                            // Only the DataString return type serializes the image into PageData,
                            // and the using block disposes the image once it has been saved.
                            if (properties.ImageProperties.ReturnPageType == GetPageProperties.PageType.DataString &&
                                image != null) {
                                using (image) {
                                    pageData = image.SaveToPageData(imageSaveType, extension,
                                        properties.GeneralProperties.ForceToBackingFileStream,
                                        properties.GeneralProperties.TakeOwnershipOfBackingFileStream);
                                }
                            }
                        }

                        break;
                    }
                    default:
                        // Any other content type left after DetermineContentType is rejected with
                        // its name in the message.
                        throw new InvalidOperationException("Invalid ContentType :" +
                                                            properties.GeneralProperties.ContentType.ToString());
                }

                // don't leak new page type
                properties.GeneralProperties.ContentType = originalContentType;

                // For the Image return type, the live IImage goes back to the caller together with
                // the parser's page offsets and the extension chosen on the image path.
                if (properties.ImageProperties.ReturnPageType == GetPageProperties.PageType.Image) {
                    PageHandlerResults result = new PageHandlerResults(image);
                    this.addCommon(contentType, result);
                    result.GeneralProperties.Extension = extension;
                    return result;
                }

                // Page metadata is added only when there is page data, so a missing page returns
                // results without line or page numbers.
                if (pageData != null)
                    addCommon(contentType, pageData);
                return new PageHandlerResults(pageData);
            }

            /// <summary>
            /// The parser's line and page counters are one-based and are stored zero-based:
            /// CurrentPage 3 becomes PageNumber 2, and FirstLineInPage 67 becomes offset 66.
            /// </summary>
            private void addCommon(string contentType, PageData pageData) {
                pageData.GeneralProperties.PageLineOffSet = parser.FirstLineInPage - 1;
                pageData.GeneralProperties.PageNumber = parser.CurrentPage - 1;
                pageData.GeneralProperties.ContentType = contentType;
            }

            /// <summary>
            /// Same zero-based conversion as the PageData overload, applied to results that carry
            /// an image instead.
            /// </summary>
            private void addCommon(string contentType, PageHandlerResults phr) {
                phr.GeneralProperties.PageLineOffSet = parser.FirstLineInPage - 1;
                phr.GeneralProperties.PageNumber = parser.CurrentPage - 1;
                phr.GeneralProperties.ContentType = contentType;
            }

            /// <summary>
            /// Takes the explicit PageNumber, or failing that the DocumentPage's Page, copies the
            /// request's text options onto the shared parser and reads that page's characters. The
            /// characters are then encoded into a new stream using the requested encoding, or the
            /// parser's current one when none is given. The stream is positioned after the byte
            /// order mark only when a PageSectionExtent was supplied. A missing page gives null.
            /// </summary>
            private Stream getText(IGetPageProperties properties) {
                long pageNumber = properties.GeneralProperties.PageNumber ??
                                  properties.GeneralProperties.DocumentPage.Page;
                parser.ConvertSpaceToTab = properties.TextProperties.ConvertSpaceToTab;
                parser.SpaceToTabCount = properties.TextProperties.SpaceToTabCount ?? 0;
                parser.PreserveFormFeeds = properties.TextProperties.PreserveFormFeeds;
                parser.MakeOneParagraph = properties.TextProperties.MakeOneParagraph;
                parser.RemoveHeaderLine = properties.TextProperties.RemoveHeaderLine;
                parser.RemoveFooterLine = properties.TextProperties.RemoveFooterLine;
                // Header and footer line counts are looked up for the data source, document type,
                // document type revision and institution, so RemoveHeaderLine and RemoveFooterLine
                // know how many lines to drop.
                parser.SetHeaderFooterLineCount(this._sessionContext.DataSourceName,
                    this._renditionContext.DocumentTypeID,
                    this._renditionContext.DocumentTypeRevisionID, this._renditionContext.Institution);
                // PageSectionExtent is overwritten only when supplied, so a value set by an
                // earlier call stays on the shared parser otherwise.
                if (properties.GeneralProperties.PageSectionExtent != null)
                    parser.PageSectionExtent = properties.GeneralProperties.PageSectionExtent;
                parser.AutonomyFullTextProperties = properties.TextProperties.AutonomyFullTextProperties;
                // always decompress since we know we are retrieving text
                parser.Decompress = true;
                int readCount = 0;
                // readCount is the number of valid characters; the returned array can be longer,
                // so only the first readCount characters are written.
                char[] page = parser.GetPage(pageNumber, false, out readCount);
                if (page != null) {
                    Encoding encoding = properties.TextProperties.RequestedEncoding == null
                        ? parser.CurrentEncoding
                        : properties.TextProperties.RequestedEncoding;
                    Stream textStream = new PagedMemoryStream(readCount);
                    // leaveOpen keeps textStream usable after the writer is disposed; the writer
                    // writes the encoding's preamble, if it has one, ahead of the text.
                    using (TextWriter tw = new StreamWriter(textStream, encoding, 4096, true)) {
                        tw.Write(page, 0, readCount);
                        tw.Flush();
                    }

                    // With a PageSectionExtent, reading starts after the byte order mark so only
                    // text bytes are returned; otherwise the stream is rewound to 0 and the mark
                    // stays at the front.
                    int skipOffset = 0;
                    if (properties.GeneralProperties.PageSectionExtent != null) {
                        skipOffset = StreamUtils.DetermineByteOrderMarkLength(textStream);
                    }

                    textStream.Seek(skipOffset, SeekOrigin.Begin);
                    return textStream;
                }

                return null;
            }

            /// <summary>
            /// Builds a renderer from the document type's font and page size, fetches the page
            /// characters, applies the request's overrides and renders. Notes, resizing and
            /// cropping follow in that order, and then both DPI values are set. An exception during
            /// these steps disposes any image already made and returns null. Failures while
            /// creating the renderer or reading the page lie outside the try block and propagate to
            /// the caller.
            /// </summary>
            private IImage getImage(IGetPageProperties properties) {
                IImage image = null;
                using (TextPageRenderer pageRenderer = getInitializedRenderer()) {
                    long pageNumber = properties.GeneralProperties.PageNumber ??
                                      properties.GeneralProperties.DocumentPage.Page;
                    int readCount = 0;
                    char[] page = parser.GetPage(pageNumber, false, out readCount);
                    // This runs after GetPage, so parser.LinesInPage, which updateRenderer may
                    // copy into LinesPerPage, is read after the page has been fetched.
                    updateRenderer(properties, pageRenderer);
                    if (page != null) {
                        try {
                            // passing in the array with readCount is so much faster as it does not check anything beyond readCount inside
                            image = pageRenderer.Render(page, readCount);
                            // The renderer is released right after Render produces the image,
                            // before the note, resize and crop steps run; the using block disposes
                            // it again on exit.
                            pageRenderer.Dispose();
                            // NOTE: it's important that the rendered image is not coerced in size before adding notes, else the notes will be rendered over top of the image instead of next to it
                            // any additional rendering on the image shouldn't take place until after this call
                            image = renderNotesOnImageIfRequested(image, properties, pageNumber);
                            resizeImageIfRequested(image, properties);
                            // this should take place after the call to rendernotesonimage, otherwise the positioning of the notes will be inaccurate since the image will have been coerced to the permittable size
                            cropImageIfRequested(image, properties);
                            // DotsPerInch 0 or below falls back to DEFAULT_TEXT_DPI, so such a
                            // request is tagged 96 by 96.
                            image.SetXDPI(properties.ImageProperties.DotsPerInch > 0
                                ? properties.ImageProperties.DotsPerInch
                                : DEFAULT_TEXT_DPI);
                            image.SetYDPI(properties.ImageProperties.DotsPerInch > 0
                                ? properties.ImageProperties.DotsPerInch
                                : DEFAULT_TEXT_DPI);
                        } catch {
                            // The catch covers every exception, so callers see a null image rather
                            // than an error, and the partly processed image is not leaked.
                            if (image != null) {
                                image.Dispose();
                                image = null;
                            }
                        }
                    }
                }

                return image;
            }

            /// <summary>
            /// A TargetDocumentTypeID other than -1 runs a targeted cross reference, and a negative
            /// offset runs one over the whole document. Otherwise, the clicked point is converted
            /// to a text line and column, the page text is read up to that line, and that line is
            /// cross-referenced. Template cross references run first when the document type has
            /// any, and keyword text results are added to them.
            /// </summary>
            public override CrossReferenceResults CrossReference(CrossReferenceProperties properties) {
                int unused = 0;
                if (properties.TargetDocumentTypeID != -1)
                    return
                        Meldanix.Core.CrossReference.ExecuteTargetedDocumentTypeCrossReference(
                            this._renditionContext.Rendition.Document, properties.TargetDocumentTypeID);
                if (properties.XOffset < 0 || properties.YOffset < 0)
                    return Meldanix.Core.CrossReference.ExecuteCrossReference(this._renditionContext.Rendition.Document);

                using (TextPageRenderer pageRenderer = getInitializedRenderer()) {
                    pageRenderer.LinesPerPage = properties.LinesPerPage;
                    pageRenderer.CharactersPerLine = properties.CharsPerLine;
                    if (properties.YDPI > 0)
                        pageRenderer.DPI = properties.YDPI;
                    long startX = properties.XOffset;
                    long startY = properties.YOffset;
                    long adjustLine = 0;
                    // When the image size is known, offsets are scaled up to undo the margin
                    // shrink. With ImageWidth 1000 and RightMargin 200, multiplyX is about 0.8, so
                    // XOffset 400 gives about 500.49 and converts to 500. adjustLine 1 then takes
                    // one line off the result.
                    if (properties.ImageWidth > 0 && properties.ImageHeight > 0) {
                        float multiplyX =
                            (float)(properties.ImageWidth - properties.RightMargin) / (float)properties.ImageWidth;
                        // A margin equal to or larger than the image would give a factor of zero
                        // or less, so the factor falls back to 1 and the offset is left unscaled.
                        if (multiplyX <= 0.0f) multiplyX = 1.0f;
                        float multiplyY =
                            (float)(properties.ImageHeight - properties.BottomMargin) / (float)properties.ImageHeight;
                        if (multiplyY <= 0.0f) multiplyY = 1.0f;
                        startX = Convert.ToInt64((double)startX / multiplyX + 0.5);
                        startY = Convert.ToInt64((double)startY / multiplyY + 0.5);
                        adjustLine = 1;
                    }

                    long charsPad = 0;
                    long line =
                        Convert.ToInt64(Math.Floor((float)(startY - properties.TopMargin) /
                                                   (float)pageRenderer.FontHeight) / pageRenderer.Spacing + 1 -
                                        adjustLine);
                    // The column pad is (x - LeftMargin) / FontWidth in characters: x 130,
                    // LeftMargin 10 and FontWidth 8 give 15.
                    charsPad = Convert.ToInt64((float)(startX - properties.LeftMargin) /
                                               (float)pageRenderer.FontWidth);
                    long foundLines = 0;
                    char[] buffer = null;
                    GetPageProperties getPageProperties = new GetPageProperties();
                    // Only the page number is set here, and getText copies this new object's text
                    // options onto the shared parser, replacing whatever an earlier call had set.
                    getPageProperties.GeneralProperties.PageNumber = properties.PageNumber;

                    using (Stream s = getText(getPageProperties)) {
                        using (Meldanix.Core.IO.StreamReaderEx reader = new Meldanix.Core.IO.StreamReaderEx(s, parser.CurrentEncoding)) {
                            char unknownBreaker = ' ';
                            int bufferCount = 0;
                            // Lines are read until the target line is reached, leaving buffer
                            // holding that line. When line is 0 or less, no line is read and
                            // xrefStr ends up null.
                            while (foundLines < line && (buffer =
                                       reader.ReadLine(false, out bufferCount, out unused, out unknownBreaker)) !=
                                   null) {
                                foundLines++;
                            }
                            // A page with fewer lines than the target line returns an empty-search
                            // result instead of cross-referencing.
                            if (foundLines < line)
                                return new CrossReferenceResults() {
                                    EmptySearchString = true
                                };
                            string xrefStr = buffer != null ? new string(buffer, 0, bufferCount) : null;

                            // Check if there are any template based crossreferences to run
                            if (this._renditionContext.Rendition.Document.DocumentType
                                .CrossReferenceTemplateInformation.Count > 0) {
                                // Run Template Crossreferences first, since they may set the keywords that the 
                                // keyword based cross reference might operate on.
                                s.Seek(0, SeekOrigin.Begin);
                                // The stream was rewound just before this call so the template
                                // cross reference receives the whole page text as well as the
                                // chosen line and its number.
                                CrossReferenceResults templateXrefResults =
                                    Meldanix.Core.CrossReference.ExecuteTemplateCrossReference(
                                        this._renditionContext.Rendition.Document, xrefStr, line, s);

                                // If there are also keyword based cross references then run them next.
                                if (this._renditionContext.Rendition.Document.DocumentType
                                        .GetCrossReferences(this._sessionContext.Session).CanRunKeywordCrossReference
                                    && !string.IsNullOrWhiteSpace(xrefStr)) {
                                    // Keyword text results are merged only when the document type
                                    // allows keyword cross references and the line has
                                    // non-whitespace text; EmptySearchString is then cleared,
                                    // since a search string was used.
                                    templateXrefResults.AddResults(
                                        Meldanix.Core.CrossReference.ExecuteTextCrossReference(
                                            this._renditionContext.Rendition.Document, xrefStr, charsPad));
                                    templateXrefResults.EmptySearchString = false;
                                }

                                return templateXrefResults;
                            }

                            // Without templates, only the text cross reference on the chosen line
                            // runs, with the column pad as its position.
                            return Meldanix.Core.CrossReference.ExecuteTextCrossReference(
                                this._renditionContext.Rendition.Document, xrefStr, charsPad);
                        }
                    }
                }
            }

            /// <summary>
            /// For the Rendering flag, native format stays allowed only when the document was not
            /// destroyed by records management or retention, its first page is uncompressed, and
            /// the stored stream length equals the recorded size. Page counts and line ranges come
            /// from the page context or the parser, depending on the query parameters, before the
            /// image sizes are filled in. For the Display flag, the handler reports a text display
            /// with text search enabled.
            /// </summary>
            public override void GetDocumentProperties(DocumentProperties properties,
                DocumentProperties.QueryParameters queryParameters) {
                if (FlagUtility.IsFlagSet(properties.Flags, DocumentProperties.QueryFlags.Rendering)) {
                    IDocumentPageContext docPageContext = new DocumentPageContext(this._renditionContext.Rendition.Pages[0]);
                    if (properties.RenderingInfo.AllowNativeFormat) {
                        if (this._renditionContext.Rendition.Document.IsDestroyedByRecordsManagement || this._renditionContext.Rendition.Document.IsDestroyedByDocumentRetention) {
                            properties.RenderingInfo.AllowNativeFormat = false;
                        } else {
                            properties.RenderingInfo.AllowNativeFormat =
                                this._renditionContext.Rendition.Pages[0].CompressionMode == CompressionAgent.None;
                        }
                        if (properties.RenderingInfo.AllowNativeFormat) {
                            // The stream is opened only to compare its length with the recorded
                            // size and is disposed straight away.
                            using (Stream s = docPageContext.GetStreamForDocumentPage(this._sessionContext, out var unused)) {
                                if (s.Length != docPageContext.Size) {
                                    properties.RenderingInfo.AllowNativeFormat = false;
                                }
                            }
                        }
                    }
                    // A negative page count from the page context is reported as 0.
                    properties.RenderingInfo.PageCount = docPageContext.PageCount >= 0 ? docPageContext.PageCount : 0;
                    if (queryParameters != null) {
                        // When the page context knows no pages and a text page count is asked for,
                        // the parser's page count is used, along with the zero-based first and
                        // last lines of the parser's current page.
                        if (docPageContext.PageCount == 0 && queryParameters.GetPageCountForText) {
                            properties.RenderingInfo.PageCount = parser.PageCount;
                            properties.RenderingInfo.FirstLineInPage = parser.FirstLineInPage - 1;
                            properties.RenderingInfo.LastLineInPage = parser.LastLineInPage - 1;
                        } else {
                            if (queryParameters.GetPageCountForParsedText) {
                                properties.RenderingInfo.PageCount = parser.PageCount;
                            }

                            if (queryParameters.PageNumber != 0) {
                                long temp1 = 0;
                                long temp2 = 0;
                                parser.GetFirstAndLastLineNumbersInPage(queryParameters.PageNumber, out temp1,
                                    out temp2);
                                properties.RenderingInfo.FirstLineInPage = temp1 - 1;
                                properties.RenderingInfo.LastLineInPage = temp2 - 1;
                            }
                        }
                    }

                    fillImageRenderingProperties(properties, queryParameters);
                }

                if (FlagUtility.IsFlagSet(properties.Flags, DocumentProperties.QueryFlags.Display)) {
                    properties.DisplayInfo.DisplayTypeId = Convert.ToInt64(DisplayType.Text);
                    properties.DisplayInfo.TextSearch = true;
                }
            }

            /// <summary>
            /// Without an overlay, the renderer's default image width and height are reported. With
            /// an overlay that the overlay properties allow, the size comes from the overlay header
            /// for the requested page, and the renderer's DPI is set from YPelsPerMeter before the
            /// font metrics are read at the end. Null queryParameters mean no overlay, so the
            /// overlay branch never reads from a null object.
            /// </summary>
            private void
                fillImageRenderingProperties(DocumentProperties properties,
                    DocumentProperties.QueryParameters queryParameters) {
                using (TextPageRenderer pageRenderer = getInitializedRenderer()) {
                    OverlayType overlayType =
                        queryParameters != null ? queryParameters.OverlayOption : OverlayType.None;
                    if (overlayType == OverlayType.None) {
                        properties.RenderingInfo.ImageHeight = pageRenderer.ImageHeight;
                        properties.RenderingInfo.ImageWidth = pageRenderer.ImageWidth;
                    } else {
                        GetPageProperties temp = new GetPageProperties();
                        temp.OverlayProperties.OverlaySettings = OverlaySetting.OverlayOn;
                        temp.OverlayProperties.OverlayType = overlayType;
                        temp.GeneralProperties.PageNumber = queryParameters.PageNumber;
                        OverlayProperties overlayProperties =
                            OverlayCache.GetOverlayProperties(this._renditionContext.Rendition, temp);
                        if (overlayProperties.AllowOverlay) {
                            BITMAPINFOHEADER imageInfo = OverlayCache.GetOverlayHeader(this._sessionContext.Session,
                                overlayProperties.OverlayID, queryParameters.PageNumber);
                            pageRenderer.DPI = (long)imageInfo.YPelsPerMeter;
                            properties.RenderingInfo.ImageHeight = imageInfo.Height;
                            properties.RenderingInfo.ImageWidth = imageInfo.Width;
                        }
                    }

                    properties.RenderingInfo.FontHeight = pageRenderer.FontHeight;
                    properties.RenderingInfo.FontWidth = pageRenderer.FontWidth;
                }
            }

            /// <summary>
            /// Negative page IDs act as markers: -2 is changed to the first page and -3 to the
            /// last, anything below -3 throws, and -1 passes through unchanged. Scales are
            /// character cell sizes in pixels, FontWidth across and FontHeight times Spacing down.
            /// With an allowed overlay, they are shrunk by the overlay's share of the
            /// margin-extended size, and the offsets become minus the left and top margins in
            /// character units. For example, FontWidth 10 and scaleX 0.8 give XScale 8, and
            /// LeftMarginView 40 then gives XOffset -5.
            /// </summary>
            public override void GetTransform(TransformProperties properties) {
                int pageID = Convert.ToInt32(properties.PageID);
                if (pageID < -3) {
                    throw new InvalidOperationException("The document pageID is invalid");
                }

                if (pageID == -2) {
                    pageID = 0;
                }
                else if (pageID == -3) {
                    pageID = _renditionContext.Rendition.Pages.Count - 1;
                }
                
                using (TextPageRenderer pageRenderer = getInitializedRenderer()) {
                    if (properties.OverlayOption == OverlayType.None) {
                        // A FontID of 0 keeps the document type's font from
                        // getInitializedRenderer.
                        if (properties.FontID != 0L) {
                            setFontOnRenderer(pageRenderer, properties.FontID, true);
                        }

                        properties.XScale = (double)pageRenderer.FontWidth;
                        properties.YScale = (double)pageRenderer.FontHeight * pageRenderer.Spacing;
                        properties.YOffset = 1.0;
                    } else {
                        GetPageProperties getPageProperties = new GetPageProperties();
                        getPageProperties.OverlayProperties.OverlaySettings = OverlaySetting.OverlayOn;
                        getPageProperties.OverlayProperties.OverlayType = properties.OverlayOption;
                        if (OverlayCache.GetOverlayProperties(this._renditionContext.Rendition, getPageProperties)
                            .AllowOverlay) {
                            double scaleX = 1.0;
                            double scaleY = 1.0;
                            OverlayItem overlay = this._renditionContext.Rendition.Document.GetOverlayItem();
                            setFontOnRenderer(pageRenderer,
                                overlay.GetOverlayFontID(properties.OverlayOption), true);
                            BITMAPINFOHEADER overlayHeader = OverlayCache.GetOverlayHeader(this._sessionContext.Session,
                                overlay.GetOverlayID(properties.OverlayOption), pageID);
                            pageRenderer.DPI = (long)overlayHeader.YPelsPerMeter;
                            // The overlay's width and height plus the right and bottom view
                            // margins form the full area, so an 800-pixel overlay with a 200-pixel
                            // margin gives scaleX 800 / 1000 = 0.8.
                            long totalWidth = (long)overlayHeader.Width + overlay.RightMarginView;
                            long totalHeight = (long)overlayHeader.Height + overlay.BottomMarginView;
                            // A total of zero or less leaves both scales at 1; a computed scale of
                            // zero or less also resets to 1.
                            if (totalWidth > 0L && totalHeight > 0L) {
                                BITMAPINFO overlayInfo = OverlayCache.GetOverlayInfo(this._sessionContext.Session,
                                    overlay.GetOverlayID(properties.OverlayOption),
                                    pageID);
                                scaleX = (double)overlayInfo.Header.Width / (double)totalWidth;
                                if (scaleX <= 0.0)
                                    scaleX = 1.0;
                                scaleY *= (double)overlayInfo.Header.Height / (double)totalHeight;
                                if (scaleY <= 0.0)
                                    scaleY = 1.0;
                            }

                            properties.XScale = (double)pageRenderer.FontWidth * scaleX;
                            properties.YScale = (double)pageRenderer.FontHeight * pageRenderer.Spacing * scaleY;
                            properties.XOffset = -((double)overlay.LeftMarginView / properties.XScale);
                            properties.YOffset = -((double)overlay.TopMarginView / properties.YScale);
                        }
                    }

                    properties.FontSettings = pageRenderer.FontSetting;
                    long firstLine = 0L;
                    long lastLine = 0L;
                    // The line range of the resolved page is converted from the parser's one-based
                    // numbers to zero-based ones; rotation is taken from the first page whatever
                    // pageID is.
                    this.parser.GetFirstAndLastLineNumbersInPage((long)pageID, out firstLine, out lastLine);
                    properties.FirstLineInPage = firstLine - 1L;
                    properties.LastLineInPage = lastLine - 1L;
                    properties.PageRotation = this._renditionContext.Rendition.Pages[0].Rotation;
                    properties.IsTextPage = true;
                }
            }

            /// <summary>
            /// Any requested text encoding overrides the rendition's encoding for the duration of
            /// the using block. The parser's Decompress flag is turned off for the search and
            /// restored afterwards. StartPage is set only when it is above 1, so a lower value
            /// leaves the parser's existing start page as it was.
            /// </summary>
            public override ITextSearchResults TextSearch(TextSearchProperties properties) {
                Encoding requestedEncoding = null;
                if (properties != null && properties.GetPageProperties != null &&
                    properties.GetPageProperties.TextProperties.TextEncoding != null) {
                    requestedEncoding = properties.GetPageProperties.TextProperties.TextEncoding;
                }

                using (_renditionContext.Rendition.OverrideTextEncoding(requestedEncoding)) {
                    bool previousDecompress = parser.Decompress;
                    parser.Decompress = false;
                    if (properties.StartPage > 1) {
                        parser.StartPage = properties.StartPage;
                    }

                    ITextSearchResults result = Meldanix.Core.Text.TextSearchResults.CreateTextSearchResults(
                        this._sessionContext.Session, parser, properties,
                        DocumentTypeProperties.GetDocumentTypeProperties(this._renditionContext.Rendition.Document));
                    parser.Decompress = previousDecompress;
                    return result;
                }
            }

            /// <summary>
            /// Returns a new renderer with the document type's font and fixed pitch forced. A
            /// document destroyed by records management or retention gets a fixed 66 lines of 100
            /// characters instead of the document type's page size. The caller owns the renderer
            /// and disposes it.
            /// </summary>
            private TextPageRenderer getInitializedRenderer() {
                TextPageRenderer renderer = new TextPageRenderer();
                IDocumentTypeProperties dtp = this._renditionContext.GetDocumentTypeProperties();
                setFontOnRenderer(renderer, dtp.FontID, true);
                if (!this._renditionContext.IsDestroyedByRecordsManagement &&
                    !this._renditionContext.IsDestroyedByDocumentRetention) {
                    renderer.LinesPerPage = dtp.LinesPerPage;
                    renderer.CharactersPerLine = dtp.CharactersPerLine;
                }
                else {
                    renderer.LinesPerPage = 66;
                    renderer.CharactersPerLine = 100;
                }
                return renderer;
            }

            /// <summary>
            /// Pitch handling is set before the font settings fetched for fontID are applied.
            /// </summary>
            private void setFontOnRenderer(TextPageRenderer renderer, long fontID, bool forceFixedPitch) {
                renderer.ForceFixedPitch = forceFixedPitch;
                renderer.FontSetting = this._sessionContext.GetFontSettings(fontID);
            }

            /// <summary>
            /// The font is chosen in priority order: the overlay font with fixed pitch forced, then
            /// the print font, then the text font, the last two without forcing fixed pitch. Width,
            /// height, offsets and DPI change only when the request supplies them. With form feeds
            /// used for page calculation on a non-destroyed document, lines per page follow the
            /// parser's current page. AdvanceBeforeRendering is on only when overlays are on.
            /// </summary>
            private void updateRenderer(IGetPageProperties properties, TextPageRenderer renderer) {
                if (properties.TextProperties.UseOverlayFont)
                    setFontOnRenderer(renderer, this._renditionContext.Rendition.Document.OverlayFontID, true);
                else if (properties.PrintFontID.HasValue)
                    setFontOnRenderer(renderer, properties.PrintFontID.Value, false);
                else if (properties.TextProperties.FontID.HasValue)
                    setFontOnRenderer(renderer, properties.TextProperties.FontID.Value, false);
                if (properties.TextProperties.Width.HasValue)
                    renderer.ImageWidth = properties.TextProperties.Width.Value;
                if (properties.TextProperties.Height.HasValue)
                    renderer.ImageHeight = properties.TextProperties.Height.Value;
                if (properties.TextProperties.XOffset.HasValue)
                    renderer.HorizontalOffset = properties.TextProperties.XOffset.Value;
                if (properties.TextProperties.YOffset.HasValue)
                    renderer.VerticalOffset = properties.TextProperties.YOffset.Value;
                if (properties.TextProperties.YDPI.HasValue)
                    renderer.DPI = properties.TextProperties.YDPI.Value;
                if (!_renditionContext.IsDestroyedByRecordsManagement &&
                    !_renditionContext.IsDestroyedByDocumentRetention &&
                    _renditionContext.GetDocumentTypeProperties().UseFormFeedsForPageCalculation)
                    renderer.LinesPerPage = this.parser.LinesInPage;
                if (properties.OverlayProperties.OverlaySettings == OverlaySetting.OverlayOn)
                    renderer.AdvanceBeforeRendering = true;
                else
                    renderer.AdvanceBeforeRendering = false;
            }

            /// <summary>
            /// The parser is released only on an explicit dispose and only the first time; the base
            /// class is called on every call, including repeated ones.
            /// </summary>
            protected override void Dispose(bool isDisposing) {
                if (!_isDisposed) {
                    if (isDisposing) {
                        if (_parser != null) {
                            _parser.Dispose();
                            _parser = null;
                        }
                    }

                    _isDisposed = true;
                }

                base.Dispose(isDisposing);
            }
        }

        private partial class UnityFormHtmlPageHandler :
            PageHandler {
            /// <summary>
            /// Each handler instance carries its own default DocumentPage and IGetPageProperties;
            /// nothing is shared between instances through these fields.
            /// </summary>
            private DocumentPage _defaultPage;
            private IGetPageProperties _pageProperties;
        }
    }
}
