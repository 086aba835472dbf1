namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// How an end of a line markup is drawn.
    /// </summary>
    public enum LineEndingStyle
    {
        None,
        Arrow,
        OpenArrow,
    }
}
