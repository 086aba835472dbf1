using System.Collections.Generic;
using System.Windows;

namespace Meldanix.Common.DataCapture.Client
{
    /// <summary>
    /// A keyword value a user confirmed on a document, sent to the data capture server to learn from.
    /// </summary>
    public class LearnedKeywordData
    {
        public long KeywordTypeID { get; set; }

        public string KeywordTypeName { get; set; }

        public string KeywordValue { get; set; }

        /// <summary>
        /// The recognized words that make up the value.
        /// </summary>
        public List<RecognizedWord> KeywordValueWords { get; set; }

        public Rect ValueRect { get; set; }

        /// <summary>
        /// ID of the recognized page the value was found on.
        /// </summary>
        public long FoundOnPage { get; set; }

        public DataCaptureExtractStatus ExtractionStatus { get; set; }

        public bool IsCurrencyTypeRelated { get; set; }

        public string CurrencyTypeValue { get; set; }
    }
}
