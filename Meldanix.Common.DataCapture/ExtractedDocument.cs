using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class ExtractedDocument
    {
        public ExtractedDocument()
        {
            EOBCheckList = new List<EOBCheck>();
            LineItemTableList = new ExtractedTableList();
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
    }
}
