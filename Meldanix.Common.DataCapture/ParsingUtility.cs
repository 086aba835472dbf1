using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Meldanix.Common.DataCapture.Client;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// Helpers the AP capture service uses over recognized pages and capture data types.
    /// </summary>
    public static class ParsingUtility
    {
        /// <summary>
        /// The AP field of a capture data type: capture types are compared by their last two
        /// digits (147 gives 47).
        /// </summary>
        public static APDataTypes GetAPDataTypeFromCaptureDataType(CaptureDataTypes captureDataType)
        {
            return (APDataTypes)((long)captureDataType % 100);
        }

        /// <summary>
        /// The words of <paramref name="page"/> that lie inside <paramref name="rect"/>, in page
        /// order; none without a page.
        /// </summary>
        public static List<RecognizedWord> FindRecognizedWordsInsideRect(Rect rect, RecognizedPage page)
        {
            if (page?.Words == null || rect.IsEmpty)
            {
                return new List<RecognizedWord>();
            }
            return page.Words.Where(w => w != null && !w.Rect.IsEmpty && rect.Contains(w.Rect)).ToList();
        }
    }
}
