/*
 * Describes how a document packet is to be assembled: an ordered list of entries, each pairing a
 * rendition with page ranges, plus the storage format, watermark, header and footer texts and
 * table of contents options. DocumentPacketProperties also turns the chosen table of contents page
 * size into a width and height in points.
 */
using System.Collections.Generic;
using Meldanix.Core;

namespace Meldanix.Core
{
    /// <summary>
    /// Groups the watermark settings a packet refers to through
    /// DocumentPacketProperties.WatermarkProperties, which the constructor leaves null.
    /// </summary>
    public class PacketWatermarkProperties
    {
        public WatermarkType WatermarkType { get; set; }
        public long DocumentID { get; set; }
        public string FilePath { get; set; }
        public string WatermarkText { get; set; }
        public class PackWatermarkProperties
        {
        }
    }

    public class DocumentPacketProperties
    {
        /// <summary>
        /// Defaults give a PDF packet with no watermark, headers, footers, table of contents or
        /// note pages; PageCollection is not set here and stays null until assigned.
        /// </summary>
        public DocumentPacketProperties()
        {
            StorageType = DocumentPacketStorageType.PDF;
            WatermarkProperties = null;
            HeaderAndFooterList = null;
            IncludeTableOfContents = false;
            IncludeNotePages = false;
            TableOfContentsPageSize = TOCPageSize.Letter;
        }
        public List<DocumentPacketObject> PageCollection { get; set; }
        public DocumentPacketStorageType StorageType { get; set; }
        public PacketWatermarkProperties WatermarkProperties { get; set; }
        public List<Meldanix.PDF.PDFText> HeaderAndFooterList { get; set; }
        public bool IncludeTableOfContents { get; set; }
        public bool IncludeNotePages { get; set; }
        public TOCPageSize TableOfContentsPageSize { get; set; }

        /// <summary>
        /// Width in points for the table of contents page; an unlisted size gives 0.
        /// </summary>
        public double TableOfContentsWidth
        {
            get
            {
                // Values are inches times 72: Letter and Legal are 8.5 inches wide (612), A4 8.3
                // (597.6) and Ledger 11 (792).
                double width = 0;
                switch (TableOfContentsPageSize)
                {
                    case TOCPageSize.Letter:
                        width = 612;
                        break;
                    case TOCPageSize.A4:
                        width = 597.6;
                        break;
                    case TOCPageSize.Legal:
                        width = 612;
                        break;
                    case TOCPageSize.Ledger:
                        width = 792;
                        break;
                }

                return width;
            }
        }

        /// <summary>
        /// Height in points for the table of contents page; an unlisted size gives 0.
        /// </summary>
        public double TableOfContentsHeight
        {
            get
            {
                // Letter is 11 inches (792), A4 11.7 (842.4), Legal 14 (1008) and Ledger 17
                // (1224), so Ledger comes out as 792 by 1224 points.
                double height = 0;
                switch (TableOfContentsPageSize)
                {
                    case TOCPageSize.Letter:
                        height = 792;
                        break;
                    case TOCPageSize.A4:
                        height = 842.4;
                        break;
                    case TOCPageSize.Legal:
                        height = 1008;
                        break;
                    case TOCPageSize.Ledger:
                        height = 1224;
                        break;
                }

                return height;
            }
        }
    }

    /// <summary>
    /// One packet entry, pairing a rendition with a page range set; IsTableOfContentsRecord starts
    /// false.
    /// </summary>
    public class DocumentPacketObject
    {
        public DocumentPacketObject()
        {
            IsTableOfContentsRecord = false;
        }

        public Rendition Rendition { get; set; }
        public PageRangeSet Pages { get; set; }

        public bool IsTableOfContentsRecord { get; set; }
    }
}
