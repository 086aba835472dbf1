using System.Collections.Generic;
using Meldanix.Common.DataCapture.Client;

namespace Meldanix.Common.DataCapture
{
    public class ExtractedDocument
    {
        public ExtractedDocument()
        {
            EOBCheckList = new List<EOBCheck>();
            LineItemTableList = new ExtractedTableList();
            SingleInstanceKeywords = new List<ExtractedKeywordValue>();
            APLineItemDetailResults = new List<LineItemDetailResult>();
            MIKGMappingData = new Dictionary<long, MIKGMappingDataList>();
        }

        /// <summary>
        /// The EOB header data (with its claims) extracted from the document.
        /// </summary>
        public EOBRecord EOBRecord { get; set; }

        /// <summary>
        /// The checks extracted from the EOB document.
        /// </summary>
        public List<EOBCheck> EOBCheckList { get; set; }

        /// <summary>
        /// The line item tables found on the document.
        /// </summary>
        public ExtractedTableList LineItemTableList { get; set; }

        /// <summary>
        /// Index in <see cref="LineItemTableList"/> of the table chosen as the document's line items.
        /// </summary>
        public int WinningExtractedTableIndex { get; set; }

        /// <summary>
        /// Names of the cultures the document's values may be written in.
        /// </summary>
        public List<string> PotentialCultureNames { get; set; }

        /// <summary>
        /// The layout of the line item table learned for the document.
        /// </summary>
        public ParsedLineItemTable LineItemTableDefinition { get; set; }

        /// <summary>
        /// The values extracted for single-instance keywords.
        /// </summary>
        public List<ExtractedKeywordValue> SingleInstanceKeywords { get; set; }

        /// <summary>
        /// The vendors identified on an AP document.
        /// </summary>
        public VendorIdentificationData VendorIdentificationData { get; set; }

        /// <summary>
        /// The values of an AP document's line items, one entry per line item.
        /// </summary>
        public List<LineItemDetailResult> APLineItemDetailResults { get; set; }

        /// <summary>
        /// The mapped keyword types of each multi-instance keyword group, by keyword record type ID.
        /// </summary>
        public Dictionary<long, MIKGMappingDataList> MIKGMappingData { get; set; }
    }
}
