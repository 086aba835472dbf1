using System.Windows;

namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// A measured area: the outline and its measurement label, centred on the text origin.
    /// </summary>
    public class PolyMeasureAnnotationModel : PolyAnnotationModel, ITextModel
    {
        public string Text { get; set; }
        public string FontFamilyName { get; set; }
        public bool IsBoldFont { get; set; }
        public bool IsItalicFont { get; set; }
        public double FontSize { get; set; }
        public ModelColor TextColor { get; set; }
        public Point TransformedTextOrigin { get; set; }
    }
}
