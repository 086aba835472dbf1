using System.Collections.Generic;

namespace Meldanix.Common.DataCapture.Client
{
    /// <summary>
    /// The learned data of one AP document that the data capture server analyses: the document's
    /// recognition, the keyword values confirmed on it and its vendor.
    /// </summary>
    public class TagLearningPackage
    {
        public TagLearningPackage()
        {
            VendorData = new List<string>();
        }

        /// <summary>
        /// The chosen vendor's values (identifier, then name).
        /// </summary>
        public List<string> VendorData { get; set; }

        public long ScanQueueID { get; set; }

        public long LearnedDocumentTypeID { get; set; }

        public RecognizedDocument LearnedDocument { get; set; }

        public IList<LearnedKeywordData> LearnedKeywordDataList { get; set; }
    }
}
