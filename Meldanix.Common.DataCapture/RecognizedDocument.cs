using System.Collections.Generic;
using Meldanix.Common.DataCapture.Client;

namespace Meldanix.Common.DataCapture
{
    public class RecognizedDocument
    {
        public RecognizedDocument()
        {
            RecognizedPageList = new Dictionary<long, RecognizedPage>();
            ExtractedDocument = new ExtractedDocument();
        }

        /// <summary>
        /// The recognition results of the document's pages, by page ID.
        /// </summary>
        public IDictionary<long, RecognizedPage> RecognizedPageList { get; set; }

        /// <summary>
        /// The values extracted from the document.
        /// </summary>
        public ExtractedDocument ExtractedDocument { get; set; }
    }
}
