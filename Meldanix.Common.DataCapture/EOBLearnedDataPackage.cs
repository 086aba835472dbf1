using System.Collections.Generic;
using Meldanix.Common.DataCapture.Client;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// What was learned from one EOB document for its payor: the header field and keyword tags and the claim table layout.
    /// </summary>
    public class EOBLearnedDataPackage
    {
        public long PayorItemNumber { get; set; }

        public long DocumentTypeID { get; set; }

        public long DocumentCaptureTypeNum { get; set; }

        public ClaimTableLearnedData ClaimTableData { get; set; }

        public ICEOBLearnedTagList EOBFieldLearnedTagList { get; set; }

        public ICEOBLearnedTagList EOBKeywordLearnedTagList { get; set; }

        public long BatchID { get; set; }

        public long DocumentID { get; set; }

        public long ScanQueueID { get; set; }

        /// <summary>
        /// The <see cref="EOBLearningType"/> of the submission, as its number.
        /// </summary>
        public long LearningTypeNum { get; set; }

        /// <summary>
        /// The recognition results of the document's pages, by page ID.
        /// </summary>
        public IDictionary<long, RecognizedPage> LearnedPageDictionary { get; set; }

        public IList<LearnedEOBFieldData> LearnedEOBFieldDataList { get; set; }

        public IList<LearnedEOBKeywordData> LearnedEOBKeywordDataList { get; set; }
    }
}
