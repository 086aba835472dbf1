namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// An image stamp placed in its box; ImageRotation is the image's own turn (0, 90, 180 or 270)
    /// within the box.
    /// </summary>
    public class StampAnnotationModel : RectangleAnnotationModel
    {
        public double ImageRotation { get; set; }
    }
}
