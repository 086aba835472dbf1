using System.Windows;

namespace Meldanix.Common.DataCapture.Client
{
    /// <summary>
    /// A keyword value extracted from a captured document: which keyword type it fills, for
    /// which capture data type, and where on which page it was found.
    /// </summary>
    public class ExtractedKeywordValue
    {
        public CaptureDataTypes CaptureType { get; set; }

        public long KeywordTypeID { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// ID of the recognized page the value was found on.
        /// </summary>
        public long PageLocated { get; set; }

        public Rect ValueRect { get; set; }
    }
}
