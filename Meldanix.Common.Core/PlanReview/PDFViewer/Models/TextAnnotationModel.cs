namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// A text box: a box markup with text written inside it at TextAngle degrees.
    /// </summary>
    public class TextAnnotationModel : RectangleAnnotationModel, ITextModel
    {
        public string Text { get; set; }
        public string FontFamilyName { get; set; }
        public bool IsBoldFont { get; set; }
        public bool IsItalicFont { get; set; }
        public double FontSize { get; set; }
        public ModelColor TextColor { get; set; }
        public double TextAngle { get; set; }
    }
}
