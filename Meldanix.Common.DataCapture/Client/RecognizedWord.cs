using System.Windows;

namespace Meldanix.Common.DataCapture.Client
{
    /// <summary>
    /// One word recognized (OCR) on a page, with the rectangle it covers.
    /// </summary>
    public class RecognizedWord
    {
        public string Text { get; set; }

        public Rect Rect { get; set; }
    }
}
