using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Words;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.DeficiencyPop;
using Meldanix.Keywords;
using Meldanix.Localization;
using FenteLor;
using HtmlAgilityPack;

namespace Meldanix.Core.MedicalRecords.TranscriptionEditor
{
    /// <summary>
    /// Object for editing RTF transcription headers.
    /// </summary>
    public class TranscriptionHeaderEditRtf : ITranscriptionHeaderEditRtf
    {
        private const long RtfFileTypeID = 15;
        private const long HtmlFileTypeID = 43;
        private const long TiffFileTypeID = 2;

        private ISession _session;
        private IDocumentStorage _documentStorage;
        private IAdvancedTranscriptionEditor _advancedTranscriptionEditor;
        private IHtmlAllowList _htmlAllowList;

        /// <summary>
        /// Constructs a new instance of TranscriptionHeaderEditRtf.
        /// </summary>
        /// <param name="session">Current OnBase session.</param>
        /// <param name="documentStorage">Instance of object for performing document storage operations.</param>
        /// <param name="advancedTranscriptionEditor">Instance of object for performing transcription conversion operations.</param>
        /// <param name="htmlAllowList"> Instance of object implementing <see cref="IHtmlAllowList"/> interface.</param>
        public TranscriptionHeaderEditRtf(ISession session, IDocumentStorage documentStorage, IAdvancedTranscriptionEditor advancedTranscriptionEditor, IHtmlAllowList htmlAllowList)
        {
            _session = session;
            _documentStorage = documentStorage;
            _advancedTranscriptionEditor = advancedTranscriptionEditor;
            _htmlAllowList = htmlAllowList;
        }

        /// <summary>
        /// Updates transcription headers based on latest keyword values.
        /// </summary>
        /// <param name="documentID">Document ID of RTF transcription document.</param>
        /// <param name="rtfHeaderKeywordLabelPatternSet">Rendering instructions for RTF header creation.</param>
        public void UpdateRtfTranscriptionHeadersWithLatestKeywords(long documentID, RtfHeaderKeywordLabelPatternSet rtfHeaderKeywordLabelPatternSet)
        {
            Document doc = TranscriptionHeaderEditPermissions.GetDocumentCheckPermissions(_session, documentID);
            TranscriptionHeaderEditPermissions.CheckPermissions(_session, doc.DocumentTypeID); // check permissions again with document type ID in case it was changed
            doc.GetHL7Transcription(_session);                                                 // check if document type is HL7 transcription

            // The newest revision carrying an RTF rendition is chosen by highest revision ID, so
            // the RTF and HTML sources may come from different revisions.
            Revision rtfTranscriptionRevision = doc.Revisions
                .OrderByDescending(r => r.ID).FirstOrDefault(_ => _.Renditions.Cast<Rendition>().Any(rendition => rendition.FileType.ID.Equals(RtfFileTypeID)));

            Revision htmlTranscriptionRevision = doc.Revisions
                .OrderByDescending(r => r.ID).FirstOrDefault(_ => _.Renditions.Cast<Rendition>().Any(rendition => rendition.FileType.ID.Equals(HtmlFileTypeID)));

            // Both renditions must exist before any validation or storage runs, so a document
            // missing either is rejected with nothing written.
            if (rtfTranscriptionRevision == null)
            {
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_MISSING_RTF_RENDITION"));
            }
            if (htmlTranscriptionRevision == null)
            {
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_MISSING_HTML_RENDITION"));
            }

            // Labels are checked before keyword IDs and before the RTF is opened, so a bad
            // configuration fails without reading any rendition content.
            validateKeywordLabelsEndWithQualifier(rtfHeaderKeywordLabelPatternSet);

            List<long> keywordTypeIDs = doc.KeywordTypeContainer.KeywordTypes.Select(k => k.ID).ToList();
            List<IKeyword> documentKeywords = doc.KeywordRecords.Cast<KeywordRecord>().SelectMany(f => f.Keywords.Cast<IKeyword>()).ToList();

            validateKeywordIDs(rtfHeaderKeywordLabelPatternSet, keywordTypeIDs);                     // check if labels any have invalid ids

            Rendition rtfTranscriptionRendition = rtfTranscriptionRevision.Renditions[RtfFileTypeID];
            Rendition htmlTranscriptionRendition = htmlTranscriptionRevision.Renditions[HtmlFileTypeID];
            // The TIFF lookup is made on the latest revision only, unlike the RTF and HTML
            // lookups, which search every revision.
            Rendition latestDocumentTiffRendition = doc.LatestRevision.Renditions[TiffFileTypeID];

            DocumentDataProvider documentProvider = new DocumentDataProvider((Session)_session);

            using (PageData rtf = documentProvider.GetDocument(rtfTranscriptionRendition, ContentType.Original))
            {
                Stream updatedRTFDoc = updateRTFHeaders(rtf.Stream, rtfHeaderKeywordLabelPatternSet, documentKeywords);

                // With a TIFF present, the updated RTF is stored as a new revision and a fresh
                // TIFF is rendered from it; the HTML rendition is left untouched on this path.
                if (latestDocumentTiffRendition != null) // if a tiff is found, its the pretranscribed fax and we're going to save off the big rtf, and the tiff rendition
                {
                    _documentStorage.StoreDocumentRevision(doc, updatedRTFDoc, ExtensionString.rtf, (FileTypes)RtfFileTypeID);
                    // The TIFF is rendered from the same stream that was just stored, so this
                    // depends on that stream still being readable after the store.
                    Stream tiffRendition = _advancedTranscriptionEditor.SaveRtfAsTiffStream(updatedRTFDoc);  // convert the updated RTF to TIFF
                    _documentStorage.StoreDocumentRendition(doc, tiffRendition, ExtensionString.tiff, (FileTypes)TiffFileTypeID);
                }
                else//otherwise we identify the seperate html rendition and update it with headers from new RTF rendition
                {
                    // Without a TIFF, the header edits are merged with the current HTML content,
                    // and the resulting RTF and HTML are stored together.
                    using (PageData html = documentProvider.GetDocument(htmlTranscriptionRendition, ContentType.Original)) //no tiff, we need to update both the rtf and html renditions
                    {
                        using (Stream rtfStream = _advancedTranscriptionEditor.CopyTranscriptionEditsAsNewRtfStream(updatedRTFDoc, html.Stream))    // copy over the edits into a memory stream - no actual save to DB
                        {
                            using (Stream htmlFromRtf = _advancedTranscriptionEditor.ConvertTranscriptionFromRtfToHtml(rtfStream))               // from that memory stream we need to create a different representative stream for html, not db - this is to copy up the header information for the html file
                            {
                                using (Stream htmlRendition = updateHtmlHeadersFooters(html.Stream, htmlFromRtf))
                                {
                                    // The revision is stored before the rendition, so the HTML
                                    // attaches to the revision holding the new RTF.
                                    _documentStorage.StoreDocumentRevision(doc, rtfStream, ExtensionString.rtf, (FileTypes)RtfFileTypeID);
                                    _documentStorage.StoreDocumentRendition(doc, htmlRendition, ExtensionString.html, (FileTypes)HtmlFileTypeID);
                                    // The same HTML stream that was just stored is handed on, so
                                    // this depends on it still being readable after the store.
                                    _htmlAllowList.SaveHtmlToAllowList(htmlRendition);
                                }
                            }
                        }
                    }
                }
                // Notes are moved only after all storage calls, so they land on the revision
                // created above.
                doc.MoveNotesToLatestRevision(_session);
            }
        }

        /// <summary>
        /// Appends formatted keyword values to each header paragraph whose text starts with a
        /// configured label, then resets the paragraph to the bare label text.
        /// </summary>
        internal Stream updateRTFHeaders(Stream rtfStream, RtfHeaderKeywordLabelPatternSet rtfHeaderKeywordLabelPatternSet, List<IKeyword> keywords)
        {
            Aspose.Words.Document doc = new Aspose.Words.Document(rtfStream);                      // grabbing document as node of type document from input stream

            var headerFooters = doc.FirstSection.HeadersFooters;  // get the header/footer collections - by type first, primary and even

            var headerMappings = new List<(HeaderFooter, IEnumerable<KeywordLabelPattern>)>()
            {
                ( headerFooters[HeaderFooterType.HeaderFirst], rtfHeaderKeywordLabelPatternSet.HeaderFirst),
                ( headerFooters[HeaderFooterType.HeaderPrimary], rtfHeaderKeywordLabelPatternSet.HeaderPrimary),
                ( headerFooters[HeaderFooterType.HeaderEven], rtfHeaderKeywordLabelPatternSet.HeaderEven),
            };

            // Runs before any paragraph is edited, so a header missing its configured labels
            // throws with the document unchanged.
            validateRtfHeaderKeywordLabelsMatchConfiguration(headerMappings);

            foreach (var (header, patterns) in headerMappings)
            {
                // A null pattern list means that header kind is not configured and is skipped,
                // even if the document has such a header.
                if (patterns != null)
                {
                    foreach (Paragraph paragraph in header.Paragraphs)
                    {

                        // aspose will have a trailing \r\n from a newline character - so we clean that up before we do the replacement
                        string paragraphText = paragraph.Range.Text.TrimEnd(new[] { '\r', '\n' });

                        // match the keyword label against the text of the entire paragraph
                        KeywordLabelPattern keyword = patterns.FirstOrDefault(_ => paragraph.Range.Text.StartsWith(_.KeywordLabel));

                        if (keyword != null)
                        {
                            object[] keywordValues = keyword.GetKeywordValues(keywords);
                            string output = string.Format(keyword.KeywordPatternFormat, keywordValues);

                            // grab the last child node of the paragraph
                            Node lastRun = paragraph.ChildNodes.Last();

                            // The value is appended to the text of the paragraph's last child
                            // node, keeping that node's formatting.
                            lastRun.Range.Replace(lastRun.Range.Text, $"{lastRun.Range.Text}{output}");

                            // Replacing the whole original paragraph text with the label alone
                            // means a later update starts again from the bare label.
                            paragraph.Range.Replace(paragraphText, keyword.KeywordLabel);       // we're going to replace what we found originally with cleaned up label - as the labels are keys for the system
                        }
                    }
                }
            }
            return _advancedTranscriptionEditor.SaveAsRtfStream(doc);
        }

        /// <summary>
        /// Copies the first-page header and footer from the HTML converted from the RTF into the
        /// stored HTML, leaving the body as it is.
        /// </summary>
        internal Stream updateHtmlHeadersFooters(Stream destHtmlStream, Stream sourceHtmlStream)
        {

            // Both streams may already have been read, so they are rewound before loading.
            sourceHtmlStream.Seek(0L, SeekOrigin.Begin);
            destHtmlStream.Seek(0L, SeekOrigin.Begin);

            var destinationHtmlDocument = new HtmlDocument();
            destinationHtmlDocument.Load(destHtmlStream);


            var sourceHtmlDocument = new HtmlDocument();
            sourceHtmlDocument.Load(sourceHtmlStream);

            // These selectors match the header-first and footer-first style markers in the HTML;
            // other header kinds are not carried over.
            string XPathHtmlHeader = @"//div[contains(@style, '-aw-headerfooter-type:header-first')]";
            string XPathHtmlFooter = @"//div[contains(@style, '-aw-headerfooter-type:footer-first')]";
            //  styles need to contain singular quotes according to html normalization rules
            HtmlNode destinationHeaderNode = destinationHtmlDocument.DocumentNode.SelectSingleNode(XPathHtmlHeader);
            var sourceHeaderNode = sourceHtmlDocument.DocumentNode.SelectSingleNode(XPathHtmlHeader)?.Clone();

            // If either document lacks the header, the destination keeps its existing header
            // without error.
            if (destinationHeaderNode != null && sourceHeaderNode != null)
            {
                destinationHeaderNode.CopyFrom(sourceHeaderNode);
            }

            HtmlNode destinationFooterNode = destinationHtmlDocument.DocumentNode.SelectSingleNode(XPathHtmlFooter);
            var sourceFooterNode = sourceHtmlDocument.DocumentNode.SelectSingleNode(XPathHtmlFooter);

            if (destinationFooterNode != null && sourceFooterNode != null)
            {
                destinationFooterNode.CopyFrom(sourceFooterNode);
            }

            // The result is rewound so the caller can store it straight away.
            MemoryStream resultingHtmlStream = new MemoryStream();
            destinationHtmlDocument.Save(resultingHtmlStream, System.Text.Encoding.UTF8);
            resultingHtmlStream.Seek(0L, SeekOrigin.Begin);

            return resultingHtmlStream;
        }

        /// <summary>
        /// All three header sets are validated, so these must be non-null even though the RTF
        /// update skips null sets.
        /// </summary>
        internal void validateKeywordIDs(RtfHeaderKeywordLabelPatternSet rtfHeaderKeywordLabelPatternSet, List<long> keywordTypeIDs)
        {
            rtfHeaderKeywordLabelPatternSet.HeaderEven.ValidateKeywordIDs(keywordTypeIDs);
            rtfHeaderKeywordLabelPatternSet.HeaderFirst.ValidateKeywordIDs(keywordTypeIDs);
            rtfHeaderKeywordLabelPatternSet.HeaderPrimary.ValidateKeywordIDs(keywordTypeIDs);
        }

        internal void validateRtfHeaderKeywordLabelsMatchConfiguration(List<(HeaderFooter, IEnumerable<KeywordLabelPattern>)> headerMappings)
        {
            foreach (var (node, pattern) in headerMappings)
            {
                if (pattern != null)
                {
                    if (node == null)
                    {
                        throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_INVALID_HEADER_FORMAT"));
                    }

                    // A CRLF line break yields an empty entry between the '\r' and '\n', so the
                    // list can hold empty lines as well as text lines.
                    var lineCountText = node.Range.Text.Split(new[] { '\r', '\n' });

                    var textLines = lineCountText.ToList();

                    pattern.ValidateHeaderKeywordLabelsMatchConfiguration(textLines);
                }
            }
        }

        internal void validateKeywordLabelsEndWithQualifier(RtfHeaderKeywordLabelPatternSet rtfHeaderKeywordLabelPatternSet)
        {
            rtfHeaderKeywordLabelPatternSet.HeaderFirst.ValidateKeywordLabelsEndWithQualifier();
            rtfHeaderKeywordLabelPatternSet.HeaderEven.ValidateKeywordLabelsEndWithQualifier();
            rtfHeaderKeywordLabelPatternSet.HeaderPrimary.ValidateKeywordLabelsEndWithQualifier();
        }
    }
}
