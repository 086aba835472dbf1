using System.Collections.Generic;
using Meldanix.Common.DataCapture.Client;
using Meldanix.Types;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The answer to saving (and sending forward) an AP document's extracted values.
    /// </summary>
    public class SendForwardResult
    {
        public SendForwardResult()
        {
            FailedKeywordSets = new List<ExtractedKeywordValue>();
        }

        public bool Success { get; set; }

        /// <summary>
        /// The extracted values that could not be set on their keywords.
        /// </summary>
        public List<ExtractedKeywordValue> FailedKeywordSets { get; set; }

        public string DocumentNameLocalized { get; set; }

        /// <summary>
        /// The result as an element, one property per member (see <see cref="RecognitionObjectSerializer"/>).
        /// </summary>
        public Element ToElement()
        {
            return RecognitionObjectSerializer.SerializeSendForwardResult(this);
        }
    }
}
