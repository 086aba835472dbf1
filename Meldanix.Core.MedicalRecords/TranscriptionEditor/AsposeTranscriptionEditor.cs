/*
 * Converts transcriptions between RTF, HTML and TIFF by loading them into Aspose.Words documents
 * and saving them with the option objects held on the instance. The RTF-to-HTML path replaces
 * page-number fields with a literal "1", copies the primary header and footer into the first-page
 * slots when the first section has none of its own, and then saves HTML. The return path loads the
 * original RTF and the edited HTML, turns the HTML into RTF and back, and copies the original
 * headers and footers onto it section by section. Every load rewinds its input stream to position
 * 0, and every save returns a new MemoryStream rewound to 0.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Core.MedicalRecords.TranscriptionEditor;
using Newtonsoft.Json;

namespace Meldanix.Core.MedicalRecords.TranscriptionEditor
{
    using Aspose.Words;
    using Aspose.Words.Fields;
    using Aspose.Words.Loading;
    using Aspose.Words.Saving;

    /// <summary>
    /// The option properties are shared by every call on the instance, so changing one affects all
    /// later loads and saves.
    /// </summary>
    public class AsposeTranscriptionEditor : IAdvancedTranscriptionEditor
    {
        public RtfLoadOptions rtfLoadOptions { get; set; } = new RtfLoadOptions();
        public HtmlLoadOptions htmlLoadOptions { get; set; } = new HtmlLoadOptions();
        /// <summary>
        /// Headers only reach the HTML for the first page of each section, so the first-page header
        /// and footer must be filled in before saving.
        /// </summary>
        public HtmlSaveOptions htmlSaveOptions { get; set; } = new HtmlSaveOptions
        {
            ExportHeadersFootersMode = ExportHeadersFootersMode.FirstPageHeaderFooterPerSection, // needed for headers
            DocumentSplitCriteria = DocumentSplitCriteria.None, // needed for headers
            ExportImagesAsBase64 = true, // needed to store the images in the database with the HTML content
            ExportRoundtripInformation = true, // needed to maintain page numbers in headers
        };
        public RtfSaveOptions rtfSaveOptions { get; set; } = new RtfSaveOptions();
        /// <summary>
        /// Renders pages as TIFF at 300 dpi.
        /// </summary>
        public ImageSaveOptions imageSaveOptions { get; set; } = new ImageSaveOptions(SaveFormat.Tiff) { Resolution = 300 };

        /// <summary>
        /// The order matters: page fields are replaced in the whole document, headers included,
        /// before the headers are cloned, so the first-page copies already hold the literal "1".
        /// </summary>
        public Stream ConvertTranscriptionFromRtfToHtml(Stream rtfStream)
        {
            var rtfDocument = LoadRtfDocument(rtfStream);
            Stream htmlResult = null;
            if (rtfDocument != null)
            {
                ReplacePageFields(rtfDocument);
                SetFirstPageHeaderFooterForHtml(rtfDocument);
                htmlResult = SaveAsHtmlStream(rtfDocument);
            }

            return htmlResult;
        }

        /// <summary>
        /// Only the first section is adjusted. The flag is set last on purpose, because
        /// SetFirstPageHeader and SetFirstPageFooter copy only while it is still false; setting it
        /// first would skip both copies.
        /// </summary>
        private void SetFirstPageHeaderFooterForHtml(Document rtfDocument)
        {
            SetFirstPageHeader(rtfDocument);

            SetFirstPageFooter(rtfDocument);

            // HTML doesn't support different header footer on first page like Word does, so we have to add it deliberately using the ExportHeadersFootersMode above
            rtfDocument.FirstSection.PageSetup.DifferentFirstPageHeaderFooter = true;
        }

        /// <summary>
        /// If the section already has a distinct first page, its own HeaderFirst is kept. Otherwise
        /// HeaderFirst is rebuilt from HeaderPrimary.
        /// </summary>
        private void SetFirstPageHeader(Document rtfDocument)
        {
            Section rtfSection = rtfDocument.FirstSection;

            HeaderFooter firstHeaderToCopy = rtfSection.HeadersFooters[HeaderFooterType.HeaderFirst];
            HeaderFooter primaryHeaderToCopy = rtfSection.HeadersFooters[HeaderFooterType.HeaderPrimary];

            if (!rtfSection.PageSetup.DifferentFirstPageHeaderFooter)
            {
                ReplaceHeaderFooter(rtfSection, primaryHeaderToCopy, HeaderFooterType.HeaderFirst);
            }
        }

        /// <summary>
        /// Same rule as SetFirstPageHeader, for FooterFirst from FooterPrimary.
        /// </summary>
        private void SetFirstPageFooter(Document rtfDocument)
        {
            Section rtfSection = rtfDocument.FirstSection;

            HeaderFooter firstFooterToCopy = rtfSection.HeadersFooters[HeaderFooterType.FooterFirst];
            HeaderFooter primaryFooterToCopy = rtfSection.HeadersFooters[HeaderFooterType.FooterPrimary];

            if (!rtfSection.PageSetup.DifferentFirstPageHeaderFooter)
            {
                ReplaceHeaderFooter(rtfSection, primaryFooterToCopy, HeaderFooterType.FooterFirst);
            }
        }

        /// <summary>
        /// A header or footer that is missing, or whose text is empty or only whitespace, counts as
        /// invalid.
        /// </summary>
        internal bool IsValidHeaderFooter(HeaderFooter headerFooter)
        {
            return headerFooter != null && !string.IsNullOrWhiteSpace(headerFooter.GetText());
        }

        /// <summary>
        /// The target slot is created or emptied before the source is checked. So an invalid source
        /// leaves an empty target of that type rather than the old content, which blanks that
        /// first-page header or footer.
        /// </summary>
        internal void ReplaceHeaderFooter(Section section, HeaderFooter headerFooterToCopy, HeaderFooterType headerFooterType)
        {
            HeaderFooter newHeaderFooter = section.HeadersFooters[headerFooterType];
            if (newHeaderFooter == null)
            {
                newHeaderFooter = new HeaderFooter(section.Document, headerFooterType);
                section.HeadersFooters.Add(newHeaderFooter);
            }
            else
            {
                newHeaderFooter.RemoveAllChildren();
            }

            if (!IsValidHeaderFooter(headerFooterToCopy))
            {
                return;
            }

            // Takes only the direct children (paragraphs, tables) and deep-clones each one, so the
            // source header is left unchanged.
            var paragraphs = headerFooterToCopy.GetChildNodes(NodeType.Any, false);
            foreach (var paragraph in paragraphs)
            {
                newHeaderFooter.AppendChild(paragraph.Clone(true));
            }
        }

        /// <summary>
        /// Each PAGE or NUMPAGES field is turned into plain text "1". For example, a header "Page 3
        /// of 5" becomes "Page 1 of 1". The nodes from the FieldStart through the first FieldEnd
        /// after it are removed.
        /// </summary>
        private void ReplacePageFields(Document rtfDocument)
        {
            var fieldStarts = rtfDocument.SelectNodes("//FieldStart");
            if (fieldStarts == null)
            {
                return;
            }

            foreach (var fieldStart in fieldStarts.OfType<FieldStart>())
            {
                if (fieldStart.FieldType == FieldType.FieldNumPages || fieldStart.FieldType == FieldType.FieldPage)
                {
                    fieldStart.ParentNode.InsertBefore(new Run(rtfDocument, "1"), fieldStart); // Any number works; we use 1 because that gets the header for the first page and the user can change it afterwards.

                    // remove remaining nodes associated with the field code
                    Node nodeToRemove = fieldStart;
                    // Stops after removing a FieldEnd, or when the paragraph runs out of siblings.
                    while (nodeToRemove != null)
                    {
                        // The next sibling is read before Remove, because a removed node no longer
                        // links to its old neighbours.
                        var nextSibling = nodeToRemove.NextSibling;
                        nodeToRemove.Remove();
                        if (nodeToRemove.NodeType.Equals(NodeType.FieldEnd))
                        {
                            nodeToRemove = null;
                        }
                        else
                        {
                            nodeToRemove = nextSibling;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewinds the stream so a stream that was just written, or read earlier, is read again
        /// from its start.
        /// </summary>
        private void ResetStreamPosition(Stream stream)
        {
            stream.Position = 0;
        }

        private Document LoadRtfDocument(Stream rtfStream)
        {
            ResetStreamPosition(rtfStream);
            return new Document(rtfStream, rtfLoadOptions);
        }

        private Document LoadHtmlDocument(Stream htmlStream)
        {
            ResetStreamPosition(htmlStream);
            return new Document(htmlStream, htmlLoadOptions);
        }

        /// <summary>
        /// The caller owns the returned stream, which is rewound so it can be read at once.
        /// </summary>
        private Stream SaveAsHtmlStream(Document asposeDocument)
        {
            Stream returnStream = new MemoryStream();
            asposeDocument.Save(returnStream, htmlSaveOptions);
            ResetStreamPosition(returnStream);
            return returnStream;
        }

        public Stream SaveAsRtfStream(Document asposeDocument)
        {
            Stream returnStream = new MemoryStream();
            asposeDocument.Save(returnStream, rtfSaveOptions);
            ResetStreamPosition(returnStream);
            return returnStream;
        }

        /// <summary>
        /// Renders the RTF as it is, with no field or header changes.
        /// </summary>
        public Stream SaveRtfAsTiffStream(Stream rtfStream)
        {
            var rtfDocument = LoadRtfDocument(rtfStream);
            Stream returnStream = new MemoryStream();
            rtfDocument.Save(returnStream, imageSaveOptions);
            ResetStreamPosition(returnStream);
            return returnStream;
        }

        /// <summary>
        /// Saving the HTML as RTF and loading it again gives a document with RTF sections. The
        /// original headers and footers then replace whatever the HTML round trip produced.
        /// </summary>
        public Stream CopyTranscriptionEditsAsNewRtfStream(Stream originalRtfRevisionStream, Stream htmlEditRevisionStream)
        {
            var originalRtfDoc = LoadRtfDocument(originalRtfRevisionStream);
            var htmlEditRevisionDoc = LoadHtmlDocument(htmlEditRevisionStream);
            
            var convertedRtfStream = SaveAsRtfStream(htmlEditRevisionDoc);
            var convertedRtfRevisionDoc = LoadRtfDocument(convertedRtfStream);

            CopyHeadersFooters(originalRtfDoc, convertedRtfRevisionDoc);

            return SaveAsRtfStream(convertedRtfRevisionDoc);
        }

        /// <summary>
        /// The odd/even and first-page flags come only from the first section of the original.
        /// Sections are paired by index. If the converted document has more sections, each extra
        /// one gets the headers of the last paired original section: with 2 original and 4
        /// converted sections, converted sections 3 and 4 copy original section 2. Extra original
        /// sections are ignored. If the original has no sections, only the flags are copied.
        /// </summary>
        internal void CopyHeadersFooters(Document rtfDocument, Document newRtfDocument)
        {
            var origHeaderFooterElements = rtfDocument.GetChildNodes(NodeType.Section, true);
            var convertedHeaderFooterElements = newRtfDocument.GetChildNodes(NodeType.Section, true);
            newRtfDocument.FirstSection.PageSetup.OddAndEvenPagesHeaderFooter = rtfDocument.FirstSection.PageSetup.OddAndEvenPagesHeaderFooter;
            newRtfDocument.FirstSection.PageSetup.DifferentFirstPageHeaderFooter = rtfDocument.FirstSection.PageSetup.DifferentFirstPageHeaderFooter;

            if (origHeaderFooterElements != null && origHeaderFooterElements.HasItems() )
            {
                Node[] origHeaderFooterNodes = origHeaderFooterElements.ToArray();
                if (convertedHeaderFooterElements != null && convertedHeaderFooterElements.HasItems())
                {
                    Node[] convertedHeaderFooterNodes = convertedHeaderFooterElements.ToArray();
                    var curSectionIndex = 0;
                    // Starts on the first original section so that curOrigSection holds the last
                    // paired section when the second loop runs.
                    Section curOrigSection = origHeaderFooterNodes[curSectionIndex] as Section;
                    while (curSectionIndex < origHeaderFooterNodes.Length && curSectionIndex < convertedHeaderFooterNodes.Length)
                    {
                        curOrigSection = origHeaderFooterNodes[curSectionIndex] as Section;
                        Section currentNewSection = convertedHeaderFooterNodes[curSectionIndex] as Section;
                        if (curOrigSection != null && currentNewSection != null)
                        {
                            CopyHeaderFooter(newRtfDocument, curOrigSection, currentNewSection);
                        }
                        curSectionIndex++; 
                    }  

                    while (curSectionIndex < convertedHeaderFooterNodes.Length)
                    {
                        Section currentNewSection = convertedHeaderFooterNodes[curSectionIndex] as Section;
                        CopyHeaderFooter(newRtfDocument, curOrigSection, currentNewSection);
                        curSectionIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// All existing headers and footers on the target are dropped first. Each source one is
        /// imported because nodes from another document can't be added directly.
        /// </summary>
        private void CopyHeaderFooter(Document newRtfDocument, Section currentRtfSection, Section currentNewRtfSection)
        {
            currentNewRtfSection.HeadersFooters.Clear();
            foreach (var headerFooter in currentRtfSection.HeadersFooters)
            {
                Node importedHeaderFooter = newRtfDocument.ImportNode(headerFooter, true);
                currentNewRtfSection.HeadersFooters.Add(importedHeaderFooter);
            }
        }
    }
}
