namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// A markup that carries text, with its font and colour.
    /// </summary>
    public interface ITextModel
    {
        string Text { get; }
        string FontFamilyName { get; }
        bool IsBoldFont { get; }
        bool IsItalicFont { get; }
        double FontSize { get; }
        ModelColor TextColor { get; }
    }
}
