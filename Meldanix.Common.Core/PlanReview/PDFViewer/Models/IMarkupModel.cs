namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// A viewer markup: its kind, line and fill colours and line width.
    /// </summary>
    public interface IMarkupModel
    {
        MarkupType Type { get; }
        ModelColor LineColor { get; }
        ModelColor FillColor { get; }
        double LineWidth { get; }
    }
}
