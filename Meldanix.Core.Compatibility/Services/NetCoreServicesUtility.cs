/*
 * Turns compatibility archival tokens into storage calls: StoreArchivalToken parses the token's
 * action string and sends it to one private handler per action. Most handlers build a
 * DocumentStorageProperties from the token's Behavior dictionary, date, ids, pages and keyword
 * records, then give it and a PageDataList to a new StorageProvider. storeDocument is the shared
 * path for new, revision, rendition, overwrite and composite stores, and the EForm and composite
 * handlers re-enter it with a rewritten or copied token. Page bytes are wrapped into PageData by
 * RetrievePageDataListFromToken, which also writes them back into token.Pages, so later reads of
 * the same token see PageData objects. Keyword records and loose keywords are rebuilt as core
 * keyword objects, with date and decimal values normalized before they are set.
 */
namespace Meldanix.Core.Compatibility.Services
{
    using Meldanix.Common;
    using Meldanix.Core.Audit;
    using Meldanix.Core.Batch;
    using Meldanix.Core.HTML;
    using Meldanix.Drawing;
    using Meldanix.Keywords;
    using Meldanix.Logging;
    using Meldanix.Public;
    using Meldanix.Public.Generic;
    using Meldanix.Types;
    using Meldanix.Types.Emit;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using Guard = Meldanix.Common.Guard;
    using IKeywordRecord = Meldanix.Public.IKeywordRecord;
    using Keyword = Meldanix.Common.Core.Keywords.Keyword;
    using KeywordList = Meldanix.Common.Core.Keywords.KeywordList;
    using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
    using BatchStatus = Meldanix.Common.Core.BatchStatus;

    /// <summary>
    /// Utility methods for Services API interfaces.
    /// </summary>
    public static class NetCoreServicesUtility
    {
        /// <summary>
        /// Convert a ContentType string into an integer constant.
        /// </summary>
        /// <param name="type">Case insensitive ContentType string</param>
        /// <returns>Corresponds to the integer value of a constant in ContentType</returns>
        public static ContentType ContentTypeFromString(string type)
        {
            // Matching ignores case through invariant lowercasing, so "Image/TIFF" and
            // "image/tiff" both give ContentType.ImageTIFF; a null argument fails at
            // ToLowerInvariant before any case is tested.
            switch (type.ToLowerInvariant())
            {
                // Both spellings give NativeFormat: the plain name and the same name with a
                // leading ">>" prefix.
                case ">>native format":
                case "native format":
                    return ContentType.NativeFormat;
                case "image/tiff":
                    return ContentType.ImageTIFF;
                case "image/jpeg":
                    return ContentType.ImageJPEG;
                case "text/plain":
                    return ContentType.TextPlain;
                case "application/pdf":
                    return ContentType.PDF;
                case "text/html":
                    return ContentType.TextHTML;
                case "text/xml":
                    return ContentType.TextXML;
                // Anything not listed, including other MIME types and an empty string, is rejected
                // here rather than mapped to a default.
                default:
                    throw new InvalidOperationException("Invalid ContentType: " + type);
            }
        }

        /// <summary>
        /// Store an Archival Token with the given session.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="token">compatible archival token</param>
        public static Document StoreArchivalToken(Session session, Meldanix.Types.ICompatibleArchivalToken token)
        {
            Meldanix.Public.ArchivalTokenAction action;
            // Enum.Parse is called with ignoreCase set to true, so "revision" and "Revision" match
            // the same member; an unknown name makes Enum.Parse throw ArgumentException before any
            // storage work starts.
            action = (ArchivalTokenAction)Enum.Parse(typeof(ArchivalTokenAction), token.ActionString, true);

            // Five store-style actions share storeDocument, which switches on the action again;
            // every other recognised action has its own handler, and anything else, such as
            // Unknown, throws NotImplementedException.
            switch (action)
            {
                case ArchivalTokenAction.New:
                case ArchivalTokenAction.Revision:
                case ArchivalTokenAction.NewRendition:
                case ArchivalTokenAction.Overwrite:
                case ArchivalTokenAction.Composite:
                    return storeDocument(session, action, token);

                // ReIndex and Create both go to reindexDocument, which only updates date, type and
                // keywords and reads no pages.
                case ArchivalTokenAction.ReIndex:
                case ArchivalTokenAction.Create:
                    return reindexDocument(session, token);
                case ArchivalTokenAction.CreateFromPages:
                    return createDocumentFromPages(session, token);
                case ArchivalTokenAction.AddPage:
                    return addPageToDocument(session, token);
                case ArchivalTokenAction.Redact:
                    return redactDocument(session, token);
                case ArchivalTokenAction.StoreEForm:
                    return storeEForm(session, token);
                case ArchivalTokenAction.StoreSignedEForm:
                    return storeSignedEForm(session, token);
                case ArchivalTokenAction.StoreCompositeDocument:
                    return storeCompositeDocument(session, token);
                case ArchivalTokenAction.Markup:
                    return markupDocument(session, token);
                default:
                    throw new NotImplementedException("Action: " + action.ToString());
            }
        }

        /// <summary>
        /// Stores annotation and text markups for an existing document: it collects image
        /// modifications from the token's "imageModifications" element list, sets colour and
        /// comment, and gives any token pages to StorageProvider.StoreMarkups.
        /// </summary>
        private static Document markupDocument(Session session, ICompatibleArchivalToken token)
        {
            long docid = token.DocumentId;
            Document doc = Document.FromID(session, docid);
            DocumentStorageProperties dsp = new DocumentStorageProperties();
            // Black-and-white adjustment is always off for markups, whatever "useColor" holds;
            // redactDocument instead sets it from that flag.
            dsp.SystemProperties.AdjustBlackAndWhite = false;
            dsp.DocumentProperties.Document = doc;
            // The comment is read only from "revisionComment"; a missing or non-string value
            // leaves the comment null.
            dsp.DocumentProperties.Comment = token.Behavior["revisionComment"] as string;
            dsp.DocumentProperties.DocumentType = doc.DocumentType;

            // The Guard throws when "imageModifications" is null, so a markup token without that
            // entry fails before any storage call.
            Guard.VerifyArgumentNotNull(token.Behavior["imageModifications"], "imageModifications");
            // Only an ElementList is read here; a value of any other type passes the Guard but
            // adds no modifications, and storage proceeds with an empty list.
            if (token.Behavior["imageModifications"] is ElementList eList)
            {
                foreach (Element element in eList)
                {
                    IImageModification mod = ImageModification.GetModification();
                    RedactionFlavor flavor = (RedactionFlavor)Convert.ToInt64(element["flavor"]);
                    // Redaction, Highlight and None flavors are skipped, since they belong to
                    // redactDocument; every other flavor becomes a modification.
                    if (flavor != RedactionFlavor.Redaction && flavor != RedactionFlavor.Highlight && flavor != RedactionFlavor.None)
                    {
                        int left = Convert.ToInt32(element.Properties["left"]);
                        int top = Convert.ToInt32(element.Properties["top"]);
                        int right = Convert.ToInt32(element.Properties["right"]);
                        int bottom = Convert.ToInt32(element.Properties["bottom"]);
                        int metric = Convert.ToInt32(element.Properties["metric"]);
                        int page = Convert.ToInt32(element.Properties["page"]);
                        int penWidth = Convert.ToInt32(element.Properties["penWidth"]);
                        // The element stores edges, but Rectangle wants a size: left 10, top 20,
                        // right 110, bottom 70 gives a rectangle at (10, 20) that is 100 wide and
                        // 50 high.
                        Rectangle ll = new Rectangle(left, top, right - left, bottom - top);
                        mod.Properties.Location = ll;
                        mod.Properties.Page = page;
                        mod.Properties.Metric = (RedactionMetric)metric;
                        mod.Properties.Flavor = flavor;
                        mod.Properties.PenWidth = penWidth;
                        // Colour starts at zero and is replaced only when the element carries
                        // "markupColor", so the key is optional while the geometry keys are not.
                        mod.Properties.MarkupColor = 0;
                        if (element.ContainsProperty("markupColor"))
                        {
                            mod.Properties.MarkupColor = Convert.ToInt64(element.Properties["markupColor"]);
                        }

                        // In Markup, markup collection contains both text and revision markups:
                        // Fill in markup-specific data; redaction rendition storage will ignore these properties.
                        if (flavor == RedactionFlavor.Annotation || flavor == RedactionFlavor.Text)
                        {
                            // An Annotation keeps its "markupRevision" string and a Text markup
                            // keeps its "markupText"; neither reads the other's property.
                            if (flavor == RedactionFlavor.Annotation)
                            {
                                mod.Properties.MarkupRevision = Convert.ToString(element.Properties["markupRevision"]);
                            }
                            else
                            {
                                mod.Properties.MarkupText = Convert.ToString(element.Properties["markupText"]);
                            }
                            // Both flavors take the full set of font fields below, so each of
                            // these keys must be present and convertible or the Convert call
                            // throws.
                            mod.Properties.MarkupTextFontName = Convert.ToString(element.Properties["markupTextFontName"]);
                            mod.Properties.MarkupTextFontHeight = Convert.ToInt32(element.Properties["markupTextFontHeight"]);
                            mod.Properties.MarkupTextFontWidth = Convert.ToInt32(element.Properties["markupTextFontWidth"]);
                            mod.Properties.MarkupTextFontEscapement = Convert.ToInt32(element.Properties["markupTextFontEscapement"]);
                            mod.Properties.MarkupTextFontOrientation = Convert.ToInt32(element.Properties["markupTextFontOrientation"]);
                            mod.Properties.MarkupTextFontColor = Convert.ToInt32(element.Properties["markupTextFontColor"]);
                            mod.Properties.MarkupTextFontWeight = Convert.ToInt32(element.Properties["markupTextFontWeight"]);
                            // Convert.ToByte throws OverflowException for values outside 0 to 255,
                            // so these flag-like font fields must stay in byte range.
                            mod.Properties.MarkupTextFontItalic = Convert.ToByte(element.Properties["markupTextFontItalic"]);
                            mod.Properties.MarkupTextFontStrikeout = Convert.ToByte(element.Properties["markupTextFontStrikeout"]);
                            mod.Properties.MarkupTextFontUnderline = Convert.ToByte(element.Properties["markupTextFontUnderline"]);
                            mod.Properties.MarkupTextFontCharSet = Convert.ToByte(element.Properties["markupTextFontCharset"]);
                            mod.Properties.MarkupTextFontOutPrecision = Convert.ToByte(element.Properties["markupTextFontOutPrecision"]);
                            mod.Properties.MarkupTextFontClipPrecision = Convert.ToByte(element.Properties["markupTextFontClipPrecision"]);
                            mod.Properties.MarkupTextFontQuality = Convert.ToByte(element.Properties["markupTextFontQuality"]);
                            mod.Properties.MarkupTextFontPitchAndFamily = Convert.ToByte(element.Properties["markupTextFontPitchAndFamily"]);
                        }
                        dsp.DocumentProperties.ImageModifications.Add(mod);
                    }
                }
            }

            // useColor is true when the value's text equals "useColor=true" in any case; otherwise
            // the value must convert to bool. Because || short-circuits, Convert.ToBoolean is
            // reached only when that literal does not match.
            bool useColor = false;
            if (token.Behavior["useColor"] != null)
            {
                useColor = token.Behavior["useColor"].ToString().Equals("useColor=true", StringComparison.InvariantCultureIgnoreCase)
                    || Convert.ToBoolean(token.Behavior["useColor"]);
            }
            dsp.PageLayoutProperties.UseColor = useColor;

            PageDataList pages = null;
            // Without token pages an empty list is stored, so markups can be saved against the
            // existing document with no new page data.
            if (token.Pages.Count > 0)
            {
                // translate all the pages
                pages = RetrievePageDataListFromToken(session, token, Meldanix.Common.Core.ExtensionString.tif);
            }
            else
            {
                pages = new PageDataList();
            }

            // The using block disposes the page list after StoreMarkups returns, so the PageData
            // objects must not be used after this method.
            using (pages)
            {
                StorageProvider sp = new StorageProvider(session);
                return sp.StoreMarkups(pages, dsp);
            }
        }

        /// <summary>
        /// Maps a rectangle from viewer coordinates into the rendition's coordinates for one page;
        /// redactDocument calls it when the document has an overlay the server renders.
        /// </summary>
        internal static Rectangle transformRedactionRect(Session session, Rendition rendition, TransformProperties transformProps, int x, int y, int w, int h)
        {
            // The return value of GetTransform is not kept; scaleCoordinates reads scale and
            // offset from the same transformProps instance straight afterwards.
            DocumentDataProvider.GetTransform(session, rendition, transformProps);
            return scaleCoordinates(transformProps, x, y, w, h);
        }

        private static Rectangle scaleCoordinates(TransformProperties props, int x, int y, int w, int h)
        {
            // Only the position gets the offset; width and height are divided by the scale alone,
            // so a box keeps its size relation while moving with the page origin.
            return new Rectangle(scale(x, props.XScale, props.XOffset),
                scale(y, props.YScale, props.YOffset),
                scale(w, props.XScale),
                scale(h, props.YScale));
        }

        private static int scale(Int64 inVal, double scale, double offset = 0)
        {
            // The Int64 value is divided as a double, so 300 with scale 1.5 and offset 10 gives
            // 200 + 10 = 210. Convert.ToInt32 rounds to the nearest integer, with ties going to
            // the even value. A scale of zero gives infinity, which Convert rejects with
            // OverflowException.
            return Convert.ToInt32((inVal / scale) + offset);
        }

        /// <summary>
        /// Builds redaction and highlight modifications for an existing document from either an
        /// element list or an XML string, optionally maps them into rendition coordinates, and
        /// stores them through StorageProvider.StoreRedaction.
        /// </summary>
        private static Document redactDocument(Session session, ICompatibleArchivalToken token)
        {
            Document doc = Document.FromID(session, token.DocumentId);
            DocumentStorageProperties dsp = new DocumentStorageProperties();
            dsp.DocumentProperties.Document = doc;

            Guard.VerifyArgumentNotNull(token.Behavior["imageModifications"], "imageModifications");
            if (token.Behavior["imageModifications"] is ElementList eList)
            {
                foreach (Element element in eList)
                {
                    IImageModification mod = ImageModification.GetModification();
                    RedactionFlavor flavor = (RedactionFlavor)Convert.ToInt64(element["flavor"]);
                    // Only Redaction and Highlight flavors are kept here; markup flavors in the
                    // same list are ignored and are handled by markupDocument.
                    if (flavor == RedactionFlavor.Redaction || flavor == RedactionFlavor.Highlight)
                    {
                        int left = Convert.ToInt32(element.Properties["left"]);
                        int top = Convert.ToInt32(element.Properties["top"]);
                        int right = Convert.ToInt32(element.Properties["right"]);
                        int bottom = Convert.ToInt32(element.Properties["bottom"]);
                        int metric = Convert.ToInt32(element.Properties["metric"]);
                        int page = Convert.ToInt32(element.Properties["page"]);
                        // Width and height come from the edge pairs, so a right edge left of the
                        // left edge gives a negative width.
                        int width = right - left;
                        int height = bottom - top;
                        var hasOverlay = Convert.ToBoolean(element.Properties["hasOverlay"]);
                        // The privilege override lasts only for this block, covering the reads of
                        // the latest revision's default rendition used to decide on and compute
                        // the transform.
                        using (session.Security.OverrideDocumentTypePrivilegeChecks(new
                            List<Meldanix.DocumentPrivilege> { Meldanix.DocumentPrivilege.VIEW_REDACTIONS,
                                                             Meldanix.DocumentPrivilege.REVIEW_REDACTIONS }))
                        {
                            // if document has an overlay that can be rendered by the server, need to translated redaction rectangle
                            // from the viewer's client coords to actual rendition
                            if (hasOverlay && doc.DefaultRenditionOfLatestRevision.FileType.DisplayType != DisplayType.NATIVE)
                            {
                                // The viewer's page size is needed only on this path, where it
                                // goes into TransformProperties with an HTML overlay type;
                                // elements without an overlay need no "pageWidth" or "pageHeight".
                                var pageWidth = Convert.ToInt64(element.Properties["pageWidth"]);
                                var pageHeight = Convert.ToInt64(element.Properties["pageHeight"]);
                                // Example: a box drawn on the client page of an HTML-overlay
                                // document is scaled and offset by transformRedactionRect, so the
                                // stored location fits the server rendition.
                                mod.Properties.Location = transformRedactionRect(session, doc.DefaultRenditionOfLatestRevision,
                                    new TransformProperties(page, pageWidth, pageHeight, OverlayType.HTML), left, top, width, height);
                            }
                            else
                            {
                                // Without an overlay, or when the default rendition displays
                                // natively, the client coordinates are stored unchanged.
                                mod.Properties.Location = new Rectangle(left, top, width, height);
                            }

                            mod.Properties.Page = page;
                            mod.Properties.Metric = (RedactionMetric)metric;
                            mod.Properties.Flavor = flavor;
                            dsp.DocumentProperties.ImageModifications.Add(mod);
                        }
                    }
                }
            }
            else
            {
                // This is what happens when the Compatibility assembly uses
                // NetElement, rather than NetElementList.
                string imageModificationXml = token.Behavior["imageModifications"] as string;
                // This path reads the same fields from an XML string that is parsed into a
                // VerboseElementList tied to the session, so both input forms give the same
                // modifications.
                VerboseElementList elementList = new VerboseElementList(session);
                elementList.ReadXml(imageModificationXml);
                foreach (VerboseElement element in elementList)
                {
                    IImageModification mod = ImageModification.GetModification();
                    RedactionFlavor flavor = (RedactionFlavor)Convert.ToInt64(element["flavor"]);
                    if (flavor == RedactionFlavor.Redaction || flavor == RedactionFlavor.Highlight)
                    {
                        int left = Convert.ToInt32(element.Properties["left"]);
                        int top = Convert.ToInt32(element.Properties["top"]);
                        int right = Convert.ToInt32(element.Properties["right"]);
                        int bottom = Convert.ToInt32(element.Properties["bottom"]);
                        int metric = Convert.ToInt32(element.Properties["metric"]);
                        int page = Convert.ToInt32(element.Properties["page"]);
                        int width = right - left;
                        int height = bottom - top;
                        var hasOverlay = Convert.ToBoolean(element.Properties["hasOverlay"]);
                        using (session.Security.OverrideDocumentTypePrivilegeChecks(new
                            List<Meldanix.DocumentPrivilege> { Meldanix.DocumentPrivilege.VIEW_REDACTIONS,
                                                             Meldanix.DocumentPrivilege.REVIEW_REDACTIONS }))
                        {
                            // if document has an overlay that can be rendered by the server, need to translated redaction rectangle
                            // from the viewer's client coords to actual rendition
                            if (hasOverlay && doc.DefaultRenditionOfLatestRevision.FileType.DisplayType != DisplayType.NATIVE)
                            {
                                var pageWidth = Convert.ToInt64(element.Properties["pageWidth"]);
                                var pageHeight = Convert.ToInt64(element.Properties["pageHeight"]);
                                mod.Properties.Location = transformRedactionRect(session, doc.DefaultRenditionOfLatestRevision,
                                    new TransformProperties(page, pageWidth, pageHeight, OverlayType.HTML), left, top, width, height);
                            }
                            else
                            {
                                mod.Properties.Location = new Rectangle(left, top, width, height);
                            }

                            mod.Properties.Page = page;
                            mod.Properties.Metric = (RedactionMetric)metric;
                            mod.Properties.Flavor = flavor;
                            dsp.DocumentProperties.ImageModifications.Add(mod);
                        }
                    }
                }
            }

            bool useColor = false;
            if (token.Behavior["useColor"] != null)
            {
                useColor = Convert.ToBoolean(token.Behavior["useColor"]);
                // Black-and-white adjustment is set only when "useColor" is present, and then it
                // is the opposite of the colour flag; without the key the default from
                // DocumentStorageProperties stays.
                dsp.SystemProperties.AdjustBlackAndWhite = !useColor;
            }
            dsp.PageLayoutProperties.UseColor = useColor;

            // The comment is read after the modifications are built and comes from
            // "revisionComment" only.
            dsp.DocumentProperties.Comment = token.Behavior["revisionComment"] as string;

            PageDataList pages = null;
            // As in markupDocument, token pages are optional, and an empty list lets the redaction
            // apply to the existing document.
            if (token.Pages.Count > 0)
            {
                // translate all the pages
                pages = RetrievePageDataListFromToken(session, token, Meldanix.Common.Core.ExtensionString.tif);
            }
            else
            {
                pages = new PageDataList();
            }

            using (pages)
            {
                StorageProvider sp = new StorageProvider(session);
                // StoreRedaction returns the stored document, and the page list is disposed as the
                // using block ends.
                return sp.StoreRedaction(pages, dsp);
            }
        }

        /// <summary>
        /// Add the specified page (from a source workflow document) to a new revision of the specified target workflow document. The source document's image should be from the same file format as the target document's file format.
        /// </summary>
        /// <param name="token">Behavior requires srcDocID and srcPage</param>
        /// <param name="session">Session</param>
        /// <returns>Stored document</returns>
        private static Document addPageToDocument(Session session, ICompatibleArchivalToken token)
        {
            // Both ids are read with Convert.ToInt64, so a missing key gives zero rather than an
            // error; "revisionID" then selects revision zero of the source document.
            long srcDocID = Convert.ToInt64(token.Behavior["srcDocID"]);
            long revisionID = Convert.ToInt64(token.Behavior["revisionID"]);
            long fileTypeID = 0;
            // The source revision must have an image rendition; its file type id comes back
            // through the out parameter and picks the rendition read below.
            if (!checkCanBeImage(session, srcDocID, revisionID, out fileTypeID))
            {
                throw new ArgumentException("Specified source document is not an image");
            }

            // The target check uses revision -1, meaning the latest revision, and looks at the
            // first page of its default rendition.
            if (!checkIsImage(session, token.DocumentId, -1))
            {
                throw new ArgumentException("Specified target document is not an image");
            }

            // "srcPage" is one-based in the token and zero-based from here, so srcPage 1 reads the
            // first page; the audit entry adds the 1 back.
            long page = Convert.ToInt64(token.Behavior["srcPage"]) - 1;
            DocumentDataProvider ddp = new DocumentDataProvider(session);
            Document srcDocument = Document.FromID(session, srcDocID);
            Rendition srcRendition;
            // The renditions collection is indexed by the file type id found above, read under a
            // temporary privilege override.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(Meldanix.DocumentPrivilege.VIEW_REDACTIONS))
            {
                srcRendition = srcDocument.Revisions[revisionID].Renditions[fileTypeID];
            }
            // Only the single source page is fetched, using default page properties.
            PageData srcPage = ddp.GetPage(srcRendition, page, new GetPageProperties());
            var document = Document.FromID(session, token.DocumentId);
            Rendition docRendition;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new
                List<Meldanix.DocumentPrivilege> { Meldanix.DocumentPrivilege.VIEW_REDACTIONS,
                                                 Meldanix.DocumentPrivilege.REVIEW_REDACTIONS }))
            {
                docRendition = document.DefaultRenditionOfLatestRevision;
            }

            // Every page of the target's current default rendition is loaded, so the new revision
            // or document is built from the whole target plus the inserted page.
            PageDataList pages = ddp.GetPages(docRendition, PageRangeSet.AllPages(),
                new GetPageProperties());

            // "insertBeforePage" is one-based: 1 gives index 0 and puts the page first. A value
            // past the end is clamped, so 10 on a 3-page target gives 9, clamped to 3, which
            // appends.
            int pageToInsert = Convert.ToInt32(token.Behavior["insertBeforePage"]) - 1;
            if (pageToInsert > pages.Count)
                pageToInsert = pages.Count;
            // The combined list is pushed into token.Pages, and storeDocument reads it back
            // through RetrievePageDataListFromToken, which takes PageData entries as they are when
            // the first entry is PageData.
            pages.Insert(pageToInsert, srcPage);
            foreach (var p in pages)
                token.Pages.Add(p);

            Document doc;
            // With "createRevision" true the pages become a revision of the target; otherwise a
            // new document is stored from the target's current revision, whose id is passed to
            // override the token's revision.
            if (token.Behavior.Contains("createRevision") && Convert.ToBoolean(token.Behavior["createRevision"]))
                doc = storeDocument(session, ArchivalTokenAction.Revision, token, srcDocument, false,
                    page.ToString());
            else
                doc = storeDocument(session, ArchivalTokenAction.New, token, srcDocument, false,
                    page.ToString(), docRendition.RevisionID);
            // The list of target pages plus the inserted page is disposed only after storeDocument
            // has finished with the pages copied into the token.
            pages.Dispose();
            // The audit entry links the stored and source documents and records both page numbers
            // back in one-based form.
            Meldanix.Core.Audit.LogTransactionItem.DocModAddedPage info = AuditEntry.NewEntry<LogTransactionItem.DocModAddedPage>(session);
            info.Document = doc;
            info.SourceDocument = srcDocument;
            info.SourcePageNumber = page + 1;
            info.DestinationPageNumber = pageToInsert + 1;
            ((IDBAudit)info).Save();
            return doc;
        }

        /// <summary>
        /// Checks if the selected document is an image.
        /// </summary>
        private static bool checkIsImage(Session session, long docID, long revisionID)
        {
            // Only the first page of the default rendition is checked, so a document whose first
            // page has an image display type counts as an image.
            DocumentPage page = getRevision(session, docID, revisionID).DefaultRendition.Pages[0];
            if (page != null && page.DisplayTypeID == DisplayType.IMAGE) // image document
            {
                return true;
            }
            return false;
        }

        private static bool checkCanBeImage(Session session, long docID, long revisionID, out long fileTypeID)
        {
            // The first rendition with an image display type is chosen, so the source may hold
            // other renditions too.
            Rendition rendition = (getRevision(session, docID, revisionID).Renditions).Find(r => r.FileType.DisplayType == DisplayType.IMAGE);
            if (rendition != null)
            {
                fileTypeID = rendition.FileTypeID;
                return true;
            }
            fileTypeID = 2; //TIFF
            return false;
        }

        private static Document getDocument(Session session, long docID)
        {
            return Document.FromID(session, docID);
        }

        /// <summary>
        /// Revision id -1 means the latest revision, read under a VIEW_REDACTIONS privilege
        /// override; any other id is looked up with Find without the override.
        /// </summary>
        private static Revision getRevision(Session session, long docID, long revisionID)
        {
            Document doc = getDocument(session, docID);
            Revision revision;
            if (revisionID == -1)
            {
                using (session.Security.OverrideDocumentTypePrivilegeChecks(Meldanix.DocumentPrivilege.VIEW_REDACTIONS))
                {
                    revision = doc.LatestRevision;
                }
            }
            else
            {
                return doc.Revisions.Find(revisionID);
            }
            return revision;
        }

        /// <summary>
        /// Callers pass the token's file type id as renditionID; a value of zero or less falls back
        /// to the revision's default rendition.
        /// </summary>
        private static Rendition getRendition(Session session, long docID, long revisionID, long renditionID)
        {
            Revision rev = getRevision(session, docID, revisionID);
            if (renditionID > 0)
            {
                return rev.Renditions.Find(renditionID);
            }
            return rev.DefaultRendition;
        }

        /// <summary>
        /// Builds storage properties as for a New action and asks StorageProvider to create a new
        /// document from the source rendition's pages; the page range, if any, comes from the
        /// token's "pageRange".
        /// </summary>
        private static Document createDocumentFromPages(Session session, ICompatibleArchivalToken token)
        {
            bool isRevision = false;
            Rendition rendition = getRendition(session, token.DocumentId, token.RevisionId, token.FileTypeId);
            var dsp = convertTokenPropertiesToStorageProperties(session, ArchivalTokenAction.New, token, null, ref isRevision);
            // force copy of parent pages (since we are copying parent page range...)
            dsp.DocumentProperties.CopyNotes = true;
            StorageProvider sp = new StorageProvider(session);
            return sp.StoreNewDocumentFromPages(rendition, dsp);
        }

        /// <summary>
        /// Re-indexes without any page data: date, optional document, optional new document type
        /// and keyword records are all it sends to StorageProvider.ReindexDocument.
        /// </summary>
        private static Document reindexDocument(Session session, ICompatibleArchivalToken token)
        {
            DocumentStorageProperties dsp = new DocumentStorageProperties();
            // An empty token date falls back to the data source's current time, so a re-index
            // always sets a document date.
            dsp.SystemProperties.DocumentDate = getDateFromToken(session, token.Date);
            // Here the workflow flag is OR-ed into the existing options, so other option bits
            // already set are kept.
            if (token.Behavior.Contains("skipWorkflow") && Convert.ToBoolean(token.Behavior["skipWorkflow"]))
                dsp.StorageOptions |= StorageOptions.IgnoreDocumentWorkflowTriggersOnIndex;

            // -1 marks an absent id here, so a token can re-index an existing document, name a new
            // document type, or both.
            if (token.DocumentId != -1)
            {
                dsp.DocumentProperties.Document = getDocument(session, token.DocumentId);
            }

            if (token.DocumentTypeId != -1)
            {
                dsp.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(session).Find(token.DocumentTypeId);
            }
            // The file type extension comes from the new document type when one was found, else
            // from the existing document's type, so at least one of the two must resolve or this
            // line throws.
            var filetype = dsp.DocumentProperties.DocumentType != null ? dsp.DocumentProperties.DocumentType.FileType.Extension 
                : dsp.DocumentProperties.Document.DocumentType.FileType.Extension;
            dsp.KeywordProperties.KeywordRecords = CreateKeywordRecordElementCollection(session, token);
            dsp.KeywordProperties.HiddenKeywordsAreExplicit = true;

            StorageProvider sp = new StorageProvider(session);
            return sp.ReindexDocument(dsp);
        }

        /// <summary>
        /// Shared store path: it converts the token to storage properties, fills in source, target
        /// and source page from the caller, loads the token's pages with a chosen extension, and
        /// runs the StorageProvider call for the action.
        /// </summary>
        private static Document storeDocument(Session session, ArchivalTokenAction action, ICompatibleArchivalToken token, Document sourceDocument = null, bool log = true,
            string sourcePage = null, long? overrideTokenRevision = null)
        {
            bool docPreAssigned = false;
            var dsp = convertTokenPropertiesToStorageProperties(session, action, token, overrideTokenRevision, ref docPreAssigned);

            // When the properties already named a document, a caller-given source document
            // replaces the preset source; without one, the preset source stays.
            if (docPreAssigned)
            {
                dsp.DocumentProperties.SourceDocument = sourceDocument ?? dsp.DocumentProperties.SourceDocument; //doc is the source
            }
            // A caller's source document becomes the target only when no earlier step set one;
            // otherwise the target assigned during conversion is kept.
            dsp.DocumentProperties.Document = dsp.DocumentProperties.Document ?? sourceDocument; //this is the target (leave alone if already assigned by some path)
            dsp.PageLayoutProperties.SourcePage = sourcePage ?? dsp.PageLayoutProperties.SourcePage;

            // A Behavior "extension" wins; otherwise the token's file type id is resolved, and if
            // both give null the extension of the storage file type is used instead.
            string extension = GetExtension(token, session.DataSourceName);

            // The page list is disposed when the switch returns or throws, so no StorageProvider
            // call may keep it for later use.
            using (var pages = RetrievePageDataListFromToken(session, token, extension ?? dsp.SystemProperties.FileType.Extension))
            {
                StorageProvider sp = new StorageProvider(session);
                switch (action)
                {
                    case ArchivalTokenAction.New:
                        Document newDoc = sp.StoreNewDocument(pages, dsp);

                        // A new document joins an existing batch only when a batch id was set
                        // during conversion and BatchScan finds that batch; the document status
                        // from the properties goes with it.
                        if (dsp.BatchProperties.BatchID != 0)
                        {
                            IBatch batchScan = Meldanix.Core.Batch.BatchScan.FromID(session, dsp.BatchProperties.BatchID);
                            if (batchScan != null)
                            {
                                batchScan.AddDocument(newDoc, dsp.DocumentProperties.DocumentStatus);
                            }
                        }

                        return newDoc;

                    case ArchivalTokenAction.NewRendition:
                        sp.StoreRendition(pages, dsp);
                        return dsp.DocumentProperties.Document;
                    case ArchivalTokenAction.Revision: // Must handle insertPage BEFORE storing
                    case ArchivalTokenAction.Composite:
                        // For a Revision on a preset document, the storage type is DOCUMENT_NONE
                        // while StoreRevision runs and is restored after; a Composite keeps its
                        // storage type throughout.
                        StorageType sourceStorageType = dsp.DocumentProperties.StorageType;
                        if (docPreAssigned && ArchivalTokenAction.Revision == action)
                        {
                            dsp.DocumentProperties.StorageType = StorageType.DOCUMENT_NONE;
                        }
                        sp.StoreRevision(pages, dsp);
                        dsp.DocumentProperties.StorageType = sourceStorageType;
                        return dsp.DocumentProperties.Document;
                    case ArchivalTokenAction.Overwrite:
                        sp.StoreDocumentOverwrite(pages, dsp);
                        return dsp.DocumentProperties.Document;
                    case ArchivalTokenAction.StoreCompositeDocument:
                        return storeCompositeDocument(session, token);
                    // Unknown reports as not implemented, while any other action reaching this
                    // switch, such as ReIndex, is rejected as invalid.
                    case ArchivalTokenAction.Unknown:
                        throw new NotImplementedException(action.ToString() +
                            " is currently not implemented for storeDocument.");
                    default:
                        throw new InvalidOperationException(action.ToString() +
                            " is invalid for storeDocument.");
                }
            }
        }

        /// <summary>
        /// Returns the Behavior "extension" when it is not blank; otherwise the extension of the
        /// data source's file type matching the token's file type id. If no type matches, the value
        /// read from Behavior, possibly null, is returned.
        /// </summary>
        public static string GetExtension(ICompatibleArchivalToken token, string dataSourceName)
        {
            string extension = null;
            if (token.Behavior.Contains("extension"))
                extension = token.Behavior["extension"].ToString();

            if (string.IsNullOrWhiteSpace(extension))
            {
                FileType ftFound = Meldanix.Core.FileType.GetFileTypesForSystem(dataSourceName).Find(token.FileTypeId);
                if (ftFound != null)
                {
                    return ftFound.Extension;
                }
            }
            return extension;
        }

        /// <summary>
        /// For Revision and Composite tokens with a "SourceDocumentId" whose document and the
        /// token's document both resolve, presets parent-page copying and both documents; in any
        /// other case returns empty properties and leaves docPreAssigned unchanged.
        /// </summary>
        private static DocumentStorageProperties handleRevisionArchiveToken(Session session, ArchivalTokenAction action, ICompatibleArchivalToken token, ref bool docPreAssigned)
        {
            DocumentStorageProperties dsp = new DocumentStorageProperties();

            if (action == ArchivalTokenAction.Revision || action == ArchivalTokenAction.Composite)
            {
                if (!token.Behavior.Contains("SourceDocumentId"))
                {
                    return dsp;
                }

                Document docFromSource = getDocument(session, Convert.ToInt64(token.Behavior["SourceDocumentId"]));

                if (docFromSource == null)
                {
                    return dsp;
                }

                Document docFromToken = getDocument(session, token.DocumentId);

                if (docFromToken == null)
                {
                    return dsp;
                }

                // The document from "SourceDocumentId" becomes the Document and the token's own
                // document becomes the SourceDocument, and docPreAssigned tells later steps not to
                // overwrite them.
                dsp.DocumentProperties.CopyParentPages = true;
                dsp.DocumentProperties.Document = docFromSource;
                dsp.DocumentProperties.SourceDocument = docFromToken;
                docPreAssigned = true; // assign target document from behavior if needed
            }
            else
            {
                return dsp;
            }
            return dsp;
        }

        private static DocumentStorageProperties convertTokenPropertiesToStorageProperties(Session session, ArchivalTokenAction action, ICompatibleArchivalToken token, long? overrideTokenRevision, ref bool docPreAssigned)
        {
            // Start from the revision presets, then layer on token values common to all actions,
            // then settings for the specific action; later steps can replace values set by earlier
            // ones.
            DocumentStorageProperties dspReturn = handleRevisionArchiveToken(session, action, token, ref docPreAssigned);

            // Zero means unset for document and file type ids here, unlike the -1 checks used
            // elsewhere in this class.
            if (token.DocumentTypeId != 0)
            {
                dspReturn.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(token.DocumentTypeId);
            }
            if (token.FileTypeId != 0)
            {
                // File type id 59 is resolved by FileType.FromID to the XML keyword record
                // collection type; any other id is looked up in the system's file type list.
                dspReturn.SystemProperties.FileType = token.FileTypeId == 59 ?
                    FileType.FromID(session.DataSourceName, Meldanix.FileTypes.XML_KEYWORD_RECORD_COLLECTION) :
                    Meldanix.Core.FileType.GetFileTypesForSystem(session.DataSourceName).Find(token.FileTypeId);
            }
            dspReturn.SystemProperties.DocumentDate = getDateFromToken(session, token.Date);

            string comment;

            // "comment" is preferred; when it is missing, empty or not a string, "revisionComment"
            // is used if present.
            if (token.Behavior.Contains("comment") || token.Behavior.Contains("revisionComment"))
            {
                comment = token.Behavior["comment"] as string;
                if (string.IsNullOrEmpty(comment) && token.Behavior.Contains("revisionComment"))
                {
                    comment = token.Behavior["revisionComment"] as string;
                }
                dspReturn.DocumentProperties.Comment = comment;
            }

            string pageRange = null;

            if (token.Behavior.Contains("pageRange"))
            {
                pageRange = token.Behavior["pageRange"] as string;
            }

            // A missing, empty or "All" (any case) page range leaves the range unset; any other
            // one-based range string is parsed and also turns on copying notes.
            if (!string.IsNullOrEmpty(pageRange)
                && !String.Equals(pageRange, "All", StringComparison.OrdinalIgnoreCase))
            {
                dspReturn.PageLayoutProperties.PageRange = PageRangeSet.FromOneBasedString(pageRange);
                dspReturn.DocumentProperties.CopyNotes = true;
            }

            if (token.Behavior.Contains("page-section"))
            {
                // The "page-section" value is handed as a string to
                // PageSectionExtent.GetPageSectionExtent; a non-string value gives null.
                dspReturn.PageLayoutProperties.PageSectionExtent = PageSectionExtent.GetPageSectionExtent(token.Behavior["page-section"] as string);
            }

            dspReturn.KeywordProperties.KeywordRecords = CreateKeywordRecordElementCollection(session, token);

            long batchID;
            long scanQueueID;
            switch (action)
            {
                // New stores carry batch, scan queue, status, keyword flags, an optional source
                // rendition and an insert position.
                case ArchivalTokenAction.New:
                    batchID = 0;
                    if (token.Behavior.Contains("batchID"))
                    {
                        batchID = Convert.ToInt64(token.Behavior["batchID"]);
                        dspReturn.BatchProperties.BatchID = batchID;
                    }

                    scanQueueID = 0;
                    if (token.Behavior.Contains("scanQueueID"))
                    {
                        scanQueueID = Convert.ToInt64(token.Behavior["scanQueueID"]);
                    }

                    // A new batch is created only for a scan queue with no batch id. Example:
                    // scanQueueID 7 with no batchID sets CreateBatch and a status from
                    // "batchStatus" or Unknown; scanQueueID 7 with batchID 12 creates nothing, and
                    // storeDocument adds the document to batch 12.
                    if (scanQueueID > 0 && batchID == 0)
                    {
                        BatchStatus batchStatus = BatchStatus.Unknown;

                        if (token.Behavior.Contains("batchStatus"))
                        {
                            batchStatus = (BatchStatus)Convert.ToInt64(token.Behavior["batchStatus"]);
                        }

                        dspReturn.BatchProperties.BatchStatus = batchStatus;
                        dspReturn.BatchProperties.CreateBatch = true;
                    }

                    if (scanQueueID > 0)
                    {
                        var scanQueue = ScanQueue.GetScanQueues(session.DataSourceName).Find(scanQueueID);
                        dspReturn.BatchProperties.ScanQueue = scanQueue;

                        // A scan queue that does not start workflow makes the store ignore
                        // workflow triggers on index.
                        if (!scanQueue.InitiateWorkflow)
                        {
                            dspReturn.StorageOptions = StorageOptions.IgnoreDocumentWorkflowTriggersOnIndex;
                        }
                    }

                    // The token's commit setting is used only when some batch or scan queue is
                    // involved; otherwise CommitDocument keeps its default.
                    if (scanQueueID > 0 || batchID > 0 || dspReturn.BatchProperties.CreateBatch)
                    {
                        dspReturn.DocumentProperties.CommitDocument = token.CommitDocument;
                    }
                    // An unidentified document gets Redacted status and skips workflow triggers,
                    // and any "documentStatus" entry is ignored.
                    if (token.Behavior.Contains("unidentified") && Convert.ToBoolean(token.Behavior["unidentified"]))
                    {
                        dspReturn.DocumentProperties.DocumentStatus = DocumentStatus.Redacted;
                        dspReturn.StorageOptions = StorageOptions.IgnoreDocumentWorkflowTriggersOnIndex;
                    }
                    else
                    {
                        DocumentStatus documentStatus = DocumentStatus.None;
                        if (token.Behavior.Contains("documentStatus"))
                        {
                            // The value is unboxed with a cast, unlike the Convert calls around
                            // it, so the stored object must already hold a matching boxed value or
                            // InvalidCastException is thrown.
                            documentStatus = (DocumentStatus)token.Behavior["documentStatus"];
                        }

                        dspReturn.DocumentProperties.DocumentStatus = documentStatus;

                    }

                    // Each of these flags is turned on only when its key is present and converts
                    // to true; none is ever turned off here.
                    if (token.Behavior.Contains("applyDefaultKeywords")
                        && Convert.ToBoolean(token.Behavior["applyDefaultKeywords"]))
                        dspReturn.KeywordProperties.ApplyDefaultKeywords = true;
                    if (token.Behavior.Contains("expandKeysets")
                        && Convert.ToBoolean(token.Behavior["expandKeysets"]))
                        dspReturn.KeywordProperties.ExpandKeywordSets = true;
                    if (token.Behavior.Contains("storeAsReadOnlyHtml")
                        && Convert.ToBoolean(token.Behavior["storeAsReadOnlyHtml"]))
                        dspReturn.DocumentProperties.StoreAsReadOnlyHTML = true;
                    // StorageOptions is assigned rather than combined in this case, so it ends up
                    // holding only the ignore-workflow flag.
                    if (token.Behavior.Contains("skipWorkflow") && Convert.ToBoolean(token.Behavior["skipWorkflow"]))
                    {
                        dspReturn.StorageOptions = StorageOptions.IgnoreDocumentWorkflowTriggersOnIndex;
                    }
                    // A New store with an existing document id also names a source rendition,
                    // taken from the override revision when storeDocument was given one.
                    if (token.DocumentId != -1)
                    {
                        //must have a filetypeid for this null to cast to
                        dspReturn.DocumentProperties.Rendition = getRendition(session, token.DocumentId, overrideTokenRevision ?? token.RevisionId, token.FileTypeId);
                    }
                    long pageBefore = -1;
                    if (token.Behavior.Contains("insertBeforePage"))
                    {
                        // One-based "insertBeforePage" becomes zero-based, so 1 gives 0; -1 means
                        // no insert position.
                        pageBefore = Convert.ToInt32(token.Behavior["insertBeforePage"]) - 1;
                    }
                    dspReturn.PageLayoutProperties.InsertNewPageBeforePage = pageBefore;
                    break;
                case ArchivalTokenAction.NewRendition:
                    dspReturn.DocumentProperties.Document = getDocument(session, token.DocumentId);
                    break;
                case ArchivalTokenAction.Revision:
                    // A preset document from handleRevisionArchiveToken is kept; otherwise the
                    // token's document is the one revised.
                    if (!docPreAssigned)
                    {
                        dspReturn.DocumentProperties.Document = getDocument(session, token.DocumentId);
                    }
                    long pageToDeleteBeforeStore = -1;
                    if (token.Behavior.Contains("pageToDelete"))
                    {
                        // "pageToDelete" is passed through as given, while "insertBeforePage"
                        // below is shifted by one.
                        pageToDeleteBeforeStore = Convert.ToInt64(token.Behavior["pageToDelete"]);
                    }
                    dspReturn.PageLayoutProperties.PageToDeleteFromRevision = pageToDeleteBeforeStore;
                    long pageBeforeInsert = -1;
                    if (token.Behavior.Contains("insertBeforePage"))
                    {
                        pageBeforeInsert = Convert.ToInt64(token.Behavior["insertBeforePage"]) - 1;
                    }
                    dspReturn.PageLayoutProperties.InsertNewPageBeforePage = pageBeforeInsert;
                    dspReturn.DocumentProperties.CopyNotes = true;
                    // docPreAssigned is set for every Revision, so storeDocument applies a
                    // caller's source document as SourceDocument and treats the storage type of
                    // the revision as preset.
                    docPreAssigned = true;
                    break;
                case ArchivalTokenAction.Overwrite:
                    {
                        // Overwrite takes the document, file type and document type from the
                        // resolved rendition, replacing any document type or file type set from
                        // token ids above.
                        Rendition rendition = getRendition(session, token.DocumentId, overrideTokenRevision ?? token.RevisionId, token.FileTypeId);
                        dspReturn.DocumentProperties.Document = rendition.Document; //doc is the source
                        dspReturn.SystemProperties.FileType = rendition.FileType;
                        dspReturn.DocumentProperties.DocumentType = rendition.Document.DocumentType;
                        break;
                    }
                case ArchivalTokenAction.Composite:
                    if (!docPreAssigned)
                    {
                        dspReturn.DocumentProperties.Document = getDocument(session, token.DocumentId);
                    }
                    // Composite always copies parent pages, whether or not the document was
                    // preset.
                    dspReturn.DocumentProperties.CopyParentPages = true;
                    break;
                // Other actions get only the common settings and leave docPreAssigned as it was.
                default:
                    {
                        break;
                    }
            }

            return dspReturn;
        }

        /// <summary>
        /// A non-empty date is parsed with the WCF date pattern and the XmlTime time pattern and
        /// throws ArgumentException when it does not parse; an empty or null date falls back to the
        /// data source's current time.
        /// </summary>
        private static DateTime? getDateFromToken(Session session, string date)
        {
            if (!string.IsNullOrEmpty(date))
            {
                DateTimeFormatInfo info = new DateTimeFormatInfo();
                info.ShortDatePattern = Meldanix.Common.DateTimeFormatUtility.GetDateFormatString(Meldanix.Common.DateTimeFormat.WCF);
                info.ShortTimePattern = Meldanix.Common.DateTimeFormatUtility.GetDateFormatString(Meldanix.Common.DateTimeFormat.XmlTime);
                DateTime documentDate;
                if (!DateTime.TryParse(date, info, DateTimeStyles.None, out documentDate))
                {
                    throw new ArgumentException("Could not parse date: " + date + " expected format: " +
                        Meldanix.Common.DateTimeFormatUtility.GetDateFormatString(Meldanix.Common.DateTimeFormat.WCF));
                }
                return documentDate;
            }
            return DataSource.GetDataSourceTime(session.DataSourceName);
        }

        /// <summary>
        /// Determins the set of branch arcitive steps to be applied to a token that contains and EForm.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="token">Compatible archival token holding the EForm</param>
        /// <returns>Stored document</returns>
        private static Document storeEForm(Session session, ICompatibleArchivalToken token)
        {
            // A missing "saveType" means "new"; the value is compared case-insensitively through
            // ToLower.
            string saveType = string.Empty;
            if (token.Behavior.Contains("saveType"))
            {
                saveType = token.Behavior["saveType"].ToString();
            }
            else
            {
                saveType = "new";
            }

            if (saveType.ToLower().CompareTo("new") == 0)
            {
                DocumentType type = DocumentType.GetDocumentTypes(session).Find(token.DocumentTypeId);
                // A fresh ArchivalToken is built so the file type id can be replaced without
                // changing the caller's token; action, date, ids, pages, revision, Behavior
                // entries and keyword records are copied.
                ArchivalToken storeToken = new ArchivalToken();
                storeToken.ActionString = token.ActionString;
                storeToken.Date = token.Date;

                long FTID = 24; //default html load page

                // The document type's own file type is used only when it displays as HTML or
                // Office; any other display type keeps the default id set above.
                if (type.FileType.DisplayType == DisplayType.HTML ||
                    type.FileType.DisplayType == DisplayType.OFFICE)
                {
                    FTID = type.FileTypeID;
                }
                storeToken.FileTypeId = FTID;
                storeToken.DocumentTypeId = token.DocumentTypeId;
                storeToken.DocumentId = token.DocumentId;

                foreach (byte[] page in token.Pages)
                {
                    storeToken.AddPage(page);
                }
                storeToken.RevisionId = token.RevisionId;
                // Every Behavior entry is copied, so flags such as "skipWorkflow" still reach
                // convertTokenPropertiesToStorageProperties for the new store.
                foreach (DictionaryEntry entry in token.Behavior)
                {
                    storeToken.Behavior.Add(entry.Key, entry.Value);
                }

                foreach (IKeywordRecord kwr in token.KeywordRecordCollection)
                {
                    storeToken.AddKeywordRecord(kwr);
                }

                return storeDocument(session, ArchivalTokenAction.New, storeToken);
            }

            // Overwrite and revision save types pass the original token straight to storeDocument
            // with that action.
            if (saveType.ToLower().CompareTo("overwrite") == 0)
            {
                return storeDocument(session, ArchivalTokenAction.Overwrite, token);
            }

            if (saveType.ToLower().CompareTo("revision") == 0)
            {
                return storeDocument(session, ArchivalTokenAction.Revision, token);
            }

            // Any other save type, such as "copy", is rejected after none of the three names
            // matched.
            throw new InvalidOperationException("StoreEForm ArchivalTokens must be New, Overwrite, or Revision");
        }

        /// <summary>
        /// Determins the set of branch arcitive steps to be applied to a token that contains and EForm.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="token">Compatible archival token holding the signed EForm</param>
        /// <returns>Stored document</returns>
        private static Document storeSignedEForm(Session session, ICompatibleArchivalToken token)
        {
            // With an existing document id, overwrites the latest revision's rendition with the
            // posted form as read-only HTML; otherwise builds a new token with keywords taken from
            // the post data and stores a new document.
            Document doc;
            if (token.DocumentId > 0)
            {
                using (PageDataList pages = RetrievePageDataListFromToken(session, token, Meldanix.Common.Core.ExtensionString.htm))
                {
                    // Post data is decoded as UTF-8 and turned into keyword records for the
                    // token's document type; these records replace any keyword records in the
                    // token.
                    Meldanix.PostData pd = Meldanix.PostData.FromString(token.PostData, Encoding.UTF8);
                    DocumentType docType = DocumentType.FromID(session, token.DocumentTypeId);

                    Meldanix.Common.Core.Keywords.KeywordRecordList kwrList = new Meldanix.Common.Core.Keywords.KeywordRecordList();

                    HTMLServices.GetKeywordRecordsFromPostData(session, pd, docType, new GetPageProperties(), kwrList);

                    Document sourceDoc = getDocument(session, token.DocumentId);
                    Revision rev = null;
                    Rendition eForm = null;
                    // The rendition is chosen from the latest revision by the token's file type
                    // id, read under a privilege override.
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(Meldanix.DocumentPrivilege.VIEW_REDACTIONS))
                    {
                        rev = sourceDoc.LatestRevision;
                        eForm = sourceDoc.LatestRevision.Renditions[token.FileTypeId];
                    }
                    // The rendition is taken out of the revision before its file type changes to
                    // id 17 and put back afterwards; the revision's renditions are read by file
                    // type id through the indexer above.
                    rev.Renditions.Remove(eForm);
                    eForm.FileType = FileType.FromID(session.DataSourceName, 17L);
                    rev.Renditions.Add(eForm);

                    DocumentStorageProperties dsp = new DocumentStorageProperties();
                    dsp.DocumentProperties.Document = eForm.Document;
                    dsp.DocumentProperties.DocumentType = eForm.Document.DocumentType;
                    dsp.SystemProperties.FileType = eForm.FileType;
                    dsp.DocumentProperties.Rendition = eForm;
                    // The overwrite stores the posted pages as read-only HTML under the changed
                    // file type, with the keywords parsed from the post data.
                    dsp.DocumentProperties.StoreAsReadOnlyHTML = true;
                    dsp.KeywordProperties.KeywordRecords = kwrList;

                    StorageProvider sp = new StorageProvider(session);
                    sp.StoreDocumentOverwrite(pages, dsp);
                    doc = dsp.DocumentProperties.Document;
                }
            }
            else
            {
                // "PostData" must be present in Behavior here, since ToString is called on it
                // directly; it is parsed from the diskgroup string form.
                String postDataString = token.Behavior["PostData"].ToString();
                KeywordList kwList = new KeywordList();

                Meldanix.PostData pd = Meldanix.PostData.FromDiskgroupString(postDataString, false);

                Meldanix.Core.HTML.HTMLServices.GetKeywordsFromPostDataWithValidation(session, pd, kwList);

                ArchivalToken storeToken = new ArchivalToken();
                storeToken.ActionString = token.ActionString;
                storeToken.Date = token.Date;
                storeToken.FileTypeId = 17L;
                storeToken.DocumentTypeId = token.DocumentTypeId;
                storeToken.DocumentId = token.DocumentId;

                foreach (byte[] page in token.Pages)
                {
                    storeToken.AddPage(page);
                }
                storeToken.RevisionId = token.RevisionId;
                foreach (DictionaryEntry entry in token.Behavior)
                {
                    storeToken.Behavior.Add(entry.Key, entry.Value);
                }

                // Adding this flag makes the New conversion set StoreAsReadOnlyHTML; Add assumes
                // the copied Behavior did not already contain the key.
                storeToken.Behavior.Add("storeAsReadOnlyHtml", true);

                foreach (Keyword kw in kwList)
                {
                    // Keywords are attached by type id with their normalized string and currency
                    // format, not as keyword records, so CreateKeywordRecordElementCollection
                    // later converts them as loose keywords.
                    storeToken.AddKeywordByID(kw.KeywordType.ID, kw.GetNormalizedString(), kw.CurrencyFormatID);
                }

                doc = storeDocument(session, ArchivalTokenAction.New, storeToken);
            }
            return doc;
        }

        /// <summary>
        /// Determins the set of branch arcitive steps to be applied to a Cpomposite Document token.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="token">CompositeDocument Token is the same as New and Overwrite, 
        /// overwrite is ignored most of the time. File locations are tracked in behavior a
        /// nd used to set input locations on compositeDocument signature that will be used
        /// if CompositeDocument.SignDocument is called later</param>
        /// <returns>Stored document</returns>
        private static Document storeCompositeDocument(Session session, ICompatibleArchivalToken token)
        {

            // A positive document id always means overwrite; "filePath", "strippedPath" and
            // "scopeId" are not needed on that path.
            if (token.DocumentId > 0)
            {
                return storeDocument(session, ArchivalTokenAction.Overwrite, token);
            }
            else
            {
                Document doc = storeDocument(session, ArchivalTokenAction.New, token);

                string filePath = string.Empty;
                // The three required keys are read only after the new document has been stored, so
                // a missing key raises ArgumentException after storage has happened.
                if (token.Behavior.Contains("filePath"))
                {
                    filePath = token.Behavior["filePath"].ToString();
                }
                else
                {
                    throw new ArgumentException("Unable to find required property 'filePath' in token");
                }

                string strippedPath = string.Empty;
                if (token.Behavior.Contains("strippedPath"))
                {
                    strippedPath = token.Behavior["strippedPath"].ToString();
                }
                else
                {
                    throw new ArgumentException("Unable to find required property 'strippedPath' in token");
                }

                long scopeId = 0;
                if (token.Behavior.Contains("scopeId"))
                {
                    scopeId = Convert.ToInt64(token.Behavior["scopeId"]);
                }
                else
                {
                    throw new ArgumentException("Unable to find required property 'scopeId' in token");
                }

                // The stored document is linked to the file paths and scope id so a later signing
                // step can find its inputs.
                CompositeDocument.ScopedStore(session, doc, filePath, strippedPath, scopeId);

                return doc;
            }
        }

        /// <summary>
        /// Retrieves the page data specified in the ICompatibleArchivalToken.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="token">Compatible ArchivalToken</param>
        /// <param name="extension">Page extension</param>
        /// <returns>The token's pages</returns>
        public static PageDataList RetrievePageDataListFromToken(Session session, ICompatibleArchivalToken token, string extension)
        {
            // Returns a new list the caller owns and must dispose; every caller here wraps it in a
            // using block or passes it on to one.
            PageDataList pages = new PageDataList();

            // translate all the pages
            if (token.Pages.Count > 0)
            {
                // The type of the first entry decides for the whole list: all entries are then
                // treated as PageData, or all as byte arrays, and a mixed list fails at the cast
                // in the foreach.
                if (token.Pages[0] is PageData)
                {
                    foreach (PageData pageData in token.Pages)
                        pages.Add(pageData);
                }
                else
                {
                    // build the PageData objects from the byteArrays
                    foreach (byte[] byteArray in token.Pages)
                    {
                        // Each byte array becomes a PageData over a MemoryStream tagged with the
                        // given extension, so the extension must match the page format.
                        PageData pageData = new PageData(new MemoryStream(byteArray), extension);
                        pages.Add(pageData);
                    }

                    // replace the pages in the list with the PageData objects.
                    token.Pages.Clear();
                    // token.Pages is replaced with the PageData objects, so a second call on the
                    // same token takes the PageData branch and builds nothing new.
                    token.Pages.AddRange(pages);
                }
            }

            if (pages.Count == 0)
            {
                // With no pages, a "pageRange" is required; null or empty throws
                // InvalidOperationException.
                string pageRange = token.Behavior["pageRange"] as string;
                if (pageRange == null || pageRange.Length == 0)
                {
                    throw new InvalidOperationException("Token has neither pages nor a page range");
                }
                PageRangeSet prs = PageRangeSet.FromOneBasedString(pageRange);
                DocumentDataProvider ddp = new DocumentDataProvider(session);
                GetPageProperties gpp = new GetPageProperties();
                // Pages read by range are forced onto backing file streams before being returned.
                gpp.GeneralProperties.ForceToBackingFileStream = true;
                Rendition rendition = getRendition(session, token.DocumentId, token.RevisionId, token.FileTypeId);
                pages = ddp.GetPages(rendition, prs, gpp);
                // As with byte arrays, the token's page list is replaced by the pages just read so
                // later readers of the token see them.
                token.Pages.Clear();
                token.Pages.AddRange(pages);
            }
            return pages;
        }

        /// <summary>
        /// Creates a keyword record element list from the KeywordRecordCollection in the ICompatibleArchivalToken.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="token">The compatibleArchivalToekn, containing the KeywordRecordCollection to be converted.</param>
        /// <returns>The converted keyword records</returns>
        public static Meldanix.Common.Core.Keywords.KeywordRecordList CreateKeywordRecordElementCollection(Session session, ICompatibleArchivalToken token)
        {
            //We have to handle the case in which users are running CreateFromPostData, which populates the Keywords collection and not the KeywordRecord collection.
            if (token.KeywordRecordCollection.Count == 0 && token.Keywords.Count > 0)
            {
                // When only loose keywords are present, records are built from the document type
                // instead of from the record elements.
                return convertLooseKeywordsToKeywordRecords(session, token);
            }

            Meldanix.Common.Core.Keywords.KeywordRecordList kwrList = new Meldanix.Common.Core.Keywords.KeywordRecordList();
            Meldanix.Common.Core.Keywords.KeywordRecord kwr = null;

            // These queries are cached and were probably put here because otherwise when calls to GetKeywordKeywordRecordType were made they 
            // would otherwise go out to the database in a different thread.
            Meldanix.Common.Core.Keywords.KeywordTypeList ktList = KeywordType.GetKeywordTypes(session.DataSourceName);
            // Both type lists are loaded once before the loop; the record type list is used for
            // the GroupID lookups below.
            Meldanix.Common.Core.Keywords.KeywordRecordTypeList krtList = Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName);

            //Loop through the KeywordRecords in the collection and handle accordingly.
            foreach (Meldanix.Public.IElement kwrElem in token.KeywordRecordCollection)
            {
                //Instantiate the right type of KeywordRecord 
                Object obj = kwrElem.Properties["GroupID"];
                // GroupID 0 creates a standalone record; any other id must match a record type or
                // the Guard throws with that id in the message.
                if (obj != null)
                {
                    long id = Convert.ToInt64(obj);
                    if (id == 0)
                    {
                        kwr = Meldanix.Common.Core.Keywords.KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(session);
                    }
                    else
                    {
                        Meldanix.Common.Core.Keywords.KeywordRecordType krt = krtList.Find(id);
                        Guard.VerifyArgumentNotNull<Meldanix.Common.Core.Keywords.KeywordRecordType>(krt,
                            "No KeywordRecordType with ID: " + obj?.ToString());
                        kwr = krt.CreateKeywordRecord(session);
                    }
                }

                //Set the ID of the keyword record if neccessary.
                obj = kwrElem.Properties["ID"];
                if (obj != null)
                {
                    long id = Convert.ToInt64(obj);
                    // Only a positive "ID" is applied, so 0 or a negative value leaves the new
                    // record's id unset.
                    if (id > 0) kwr.ID = id;
                }

                //Get the collection of keywords.
                Meldanix.Common.Core.Keywords.Keyword kw = null;
                // "KeywordCollection" is preferred and "Keywords" is the fallback; an element with
                // neither throws NotImplementedException.
                Meldanix.Public.IElementList kwList = kwrElem.Properties["KeywordCollection"] as Meldanix.Public.IElementList;
                if (kwList == null)
                    kwList = kwrElem.Properties["Keywords"] as Meldanix.Public.IElementList;

                if (kwList != null)
                {
                    foreach (Meldanix.Public.IElement kwElem in kwList)
                    {
                        kw = getKeywordFromElement(session, token, kwElem);
                        // A SeriesFixed record adds each keyword as a further entry, while other
                        // record types set the keyword, so a repeated type takes the last value.
                        if (kwr.Type == Meldanix.Keywords.KeywordStorageType.SeriesFixed)
                        {
                            kwr.AddKeyword(kw);
                        }
                        else
                        {
                            kwr.SetKeyword(kw);
                        }
                    }
                }
                else
                    throw new NotImplementedException("keywordRecordCollection has neither Keywords nor a KeywordCollection");

                // Records are added in the order of the token's collection.
                kwrList.Add(kwr);
            }

            return kwrList;
        }

        /// <summary>
        /// Builds keywords from the token's loose keyword elements and groups them into records for
        /// the document type, with blank keywords filling the records.
        /// </summary>
        private static Meldanix.Common.Core.Keywords.KeywordRecordList convertLooseKeywordsToKeywordRecords(Session session, ICompatibleArchivalToken token)
        {
            KeywordList keywords = new KeywordList();
            DocumentType dt;

            foreach (Meldanix.Public.IElement keyElem in token.Keywords)
            {
                Meldanix.Common.Core.Keywords.Keyword keyword = getKeywordFromElement(session, token, keyElem);
                keywords.Add(keyword);
            }

            // The document type comes from the token's type id, else from the existing document;
            // with both ids -1 there is nothing to group by and ArgumentNullException is thrown.
            if (token.DocumentTypeId != -1)
            {
                dt = DocumentType.GetDocumentTypes(session).Find(token.DocumentTypeId);
            }
            else if (token.DocumentId != -1)
            {
                dt = Document.FromID(session, token.DocumentId).DocumentType;
            }
            else
            {
                throw new ArgumentNullException("No document type available; cannot process keyword collection.");
            }
            return Meldanix.Common.Core.Keywords.KeywordRecord.CreateRecordListFromKeywordListFillRecordsWithBlankKeywords(session, dt, keywords);
        }

        /// <summary>
        /// Creates a keyword of the element's type, applies any currency format, and tries to set
        /// the element's value after date and decimal normalization; a value that cannot be set is
        /// logged and the keyword is still returned.
        /// </summary>
        private static Meldanix.Common.Core.Keywords.Keyword getKeywordFromElement(Session session, ICompatibleArchivalToken token, Meldanix.Public.IElement element)
        {
            Meldanix.Common.Core.Keywords.KeywordTypeList typeList = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(session.DataSourceName);
            Object obj = element.Properties["TypeID"];
            Meldanix.Common.Core.Keywords.KeywordType type = null;
            Meldanix.Common.Core.Keywords.Keyword keyword = null;

            // "TypeID" wins over "TypeName" when both are present; whichever is used must match a
            // keyword type or the Guard throws with that id or name.
            if (obj != null)
            {
                type = typeList.Find(Convert.ToInt64(obj));
                Guard.VerifyArgumentNotNull<Meldanix.Common.Core.Keywords.KeywordType>(type, $"No KeywordType with ID: {obj}");
            }
            else
            {
                obj = element.Properties["TypeName"];
                type = typeList.Find(Convert.ToString(obj));
                Guard.VerifyArgumentNotNull<Meldanix.Common.Core.Keywords.KeywordType>(type, $"No KeywordType with Name: {obj}");
            }
            keyword = type.CreateKeyword(session);

            Object curID = element.Properties["currencyFormat"];
            // A missing or zero "currencyFormat" leaves the keyword's currency format as created.
            if (curID != null && Convert.ToInt64(curID) != 0)
                keyword.CurrencyFormat = (Meldanix.Common.Core.CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID(Convert.ToInt64(curID));

            obj = element.Properties["Value"];
            if (obj != null)
            {
                // shall we translate the string according to our locale then?  Well don't attempt it for text/numeric types
                // the translation is meant to localize the value *before* we set it to the keyword, so that our SetLocalized() call expects
                // a localized string, allowing us to utilize the existing localization methods of keywords.
                string foundFormat = string.Empty;
                string val = Convert.ToString(obj);
                // Only date, date-time, float and currency values are rewritten; other data types
                // keep the value's text unchanged.
                switch (type.DataType)
                {
                    case KeywordDataType.DateOnly:
                    case KeywordDataType.DateTime:
                        {
                            string dateFormatString = string.Empty;
                            if (!string.IsNullOrEmpty(token.DateFormat))
                            {
                                dateFormatString = token.DateFormat;
                            }
                            else
                            {
                                dateFormatString = Meldanix.Common.DateTimeFormatUtility.GetDateFormatString(Meldanix.Common.DateTimeFormat.WCF);
                            }

                            string timeFormatString = string.Empty;
                            if (!string.IsNullOrEmpty(token.TimeFormat))
                            {
                                timeFormatString = token.TimeFormat;
                            }
                            else
                            {
                                timeFormatString = Meldanix.Common.DateTimeFormatUtility.GetDateFormatString(Meldanix.Common.DateTimeFormat.XmlTime);
                            }
                            DateTimeFormatInfo info = new DateTimeFormatInfo();
                            info.ShortDatePattern = dateFormatString;
                            info.ShortTimePattern = timeFormatString;


                            DateTime date;
                            // The token's date and time formats are used when set, otherwise the
                            // WCF and XmlTime defaults. A parsed date is written back in the
                            // FileSystem format for DateOnly or ISO for DateTime; a failed parse
                            // leaves the value unchanged and foundFormat empty, so any error log
                            // shows no attempted format.
                            if (DateTime.TryParse(val, info, DateTimeStyles.None, out date))
                            {
                                foundFormat = type.DataType == KeywordDataType.DateOnly
                                    ? Meldanix.Common.DateTimeFormatUtility.GetDateFormatString(Common.DateTimeFormat.FileSystem)
                                    : Meldanix.Common.DateTimeFormatUtility.GetDateFormatString(Common.DateTimeFormat.ISO);
                                // now insert it to the value to something the keyword can localize back when setting it
                                val = date.ToString(foundFormat, info);
                            }
                            break;
                        }
                    // Every comma becomes a dot, so "12,50" is passed on as "12.50".
                    case KeywordDataType.Float:
                    case KeywordDataType.Currency:
                        {
                            // Neither floats or currency are correctly localized to the token. In order to get the correct string, we must change them to match the token.
                            // If the passed Decimal value has separation, but the comma value is not actually a decimal it should still work the way it did before.
                            val = val.Replace(",", ".");
                            break;
                        }
                }

                // Alphanumeric and bulk text values go through the localized setter; every other
                // data type, including the normalized dates, goes through the normalized setter.
                if (type.DataType == KeywordDataType.AlphaNumeric || type.DataType == KeywordDataType.BulkText)
                {
                    if (!keyword.TrySetLocalizedString(val))
                    {
                        // A failed value is logged only when the type is not security masked or
                        // the user may retrieve secure keywords, so masked values stay out of the
                        // log for other users.
                        if (!type.IsSecurityMasked || User.AccessPermissions(session, Meldanix.ClientPrivilege.RETRIEVE_SECURE_KEYWORDS))
                        {
                            Meldanix.Logging.ErrorViewerWriter.Write(0,
                                "Value: '" + val + "' could not be set on keyword type #" + type.ID + (foundFormat != string.Empty ? ". Attempted format: '" + foundFormat + "'" : string.Empty),
                                Microsoft.Extensions.Logging.LogLevel.Error);
                        }
                    }
                }
                else
                {
                    if (!keyword.TrySetNormalizedString(val))
                    {
                        if (!type.IsSecurityMasked || User.AccessPermissions(session, Meldanix.ClientPrivilege.RETRIEVE_SECURE_KEYWORDS))
                        {
                            ErrorViewerWriter.Write(0,
                                "Value: '" + val + "' could not be set on keyword type #" + type.ID + (foundFormat != string.Empty ? ". Attempted format: '" + foundFormat + "'" : string.Empty),
                               Microsoft.Extensions.Logging.LogLevel.Error);
                        }
                    }
                }
            }
            // The keyword is returned even when no value was set or setting failed, so callers
            // receive a blank keyword of that type in those cases.
            return keyword;
        }
    }
}
