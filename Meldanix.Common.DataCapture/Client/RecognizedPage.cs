using System.Collections.Generic;

namespace Meldanix.Common.DataCapture.Client
{
    /// <summary>
    /// The recognition (OCR) results of one page of a document.
    /// </summary>
    public class RecognizedPage
    {
        public long PageID { get; set; }

        /// <summary>
        /// The page image's horizontal and vertical resolution (dots per inch).
        /// </summary>
        public double XDpi { get; set; }

        public double YDpi { get; set; }

        /// <summary>
        /// The words recognized on the page.
        /// </summary>
        public List<RecognizedWord> Words { get; set; }
    }
}
