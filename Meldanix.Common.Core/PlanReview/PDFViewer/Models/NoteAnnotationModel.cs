using System.Windows;

namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// A note: an icon of ImageSize at ImageDPI, at a location in page pixel space.
    /// </summary>
    public class NoteAnnotationModel
    {
        public Point TransformedLocation { get; set; }
        public Size ImageSize { get; set; }
        public double ImageDPI { get; set; }
    }
}
