/*
 * The markup's font is built in pixels, so its em size equals FontSize and every result is in
 * FontSize's units. Width is measured with GDI+ on a throwaway 1x1 bitmap. Height and baseline are
 * scaled from the font family's design metrics.
 */
using System.Drawing;

namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// Measures a markup's text in its font, in the same units as its font size.
    /// </summary>
    public static class FontSerialization
    {
        public class FormattedTextInfo
        {
            public double Width { get; set; }
            public double Height { get; set; }

            /// <summary>
            /// From the top of the line down to the baseline.
            /// </summary>
            public double Baseline { get; set; }
        }

        public static FormattedTextInfo GetFormattedTextInfo(ITextModel textModel)
        {
            // Regular is 0 in FontStyle, so OR-ing it adds nothing and each flag stands alone.
            var style = (textModel.IsBoldFont ? FontStyle.Bold : FontStyle.Regular) | (textModel.IsItalicFont ? FontStyle.Italic : FontStyle.Regular);

            // The font, bitmap and graphics are all disposed when the using block ends.
            using (var font = new Font(textModel.FontFamilyName, (float)textModel.FontSize, style, GraphicsUnit.Pixel))
            using (var bitmap = new Bitmap(1, 1))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // Pixel units here match the font's unit, so MeasureString returns widths in
                // FontSize units.
                graphics.PageUnit = GraphicsUnit.Pixel;
                var family = font.FontFamily;
                // Design metrics are in em units. With em height 2048, line spacing 2355 and size
                // 20, Height is 20*2355/2048, about 23.0.
                double emHeight = family.GetEmHeight(font.Style);

                // GenericTypographic leaves out the default padding around text; null Text is
                // measured as empty and gives width 0.
                return new FormattedTextInfo
                {
                    Width = graphics.MeasureString(textModel.Text ?? string.Empty, font, PointF.Empty, StringFormat.GenericTypographic).Width,
                    Height = textModel.FontSize * family.GetLineSpacing(font.Style) / emHeight,
                    Baseline = textModel.FontSize * family.GetCellAscent(font.Style) / emHeight
                };
            }
        }
    }
}
