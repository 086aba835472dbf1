using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A request to the data capture server to recognize (OCR) pages of a document.
    /// </summary>
    public class RecognitionRequest
    {
        public RecognitionRequest()
        {
            PageIDList = new List<long>();
        }

        public ProductContext Context { get; set; }

        public long OcrFormatID { get; set; }

        public long DocumentID { get; set; }

        public IList<long> PageIDList { get; set; }

        public long ScanQueueID { get; set; }

        public long BatchID { get; set; }

        /// <summary>
        /// A request to recognize the given pages of a document with the given OCR format.
        /// </summary>
        public static RecognitionRequest CreateRequestRecognizePages(ProductContext context, long ocrFormatId, long documentId,
            IList<long> pageIds, long scanQueueId, long batchId)
        {
            return new RecognitionRequest
            {
                Context = context,
                OcrFormatID = ocrFormatId,
                DocumentID = documentId,
                PageIDList = new List<long>(pageIds),
                ScanQueueID = scanQueueId,
                BatchID = batchId
            };
        }
    }
}
