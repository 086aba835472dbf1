using System;

namespace Meldanix.Rendering.Print
{
    /// <summary>
    /// Header or footer content, used both for the sheet (OutputSettings) and for each cell
    /// (ContentPageSettings).
    /// </summary>
    public sealed class HeaderFooter
    {
        /// <summary>
        ///     Fixed header or footer text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        ///     Horizontal alignment of header
        /// </summary>
        public Alignment AlignHorizontal { get; set; }

        /// <summary>
        ///     Vertical alignment of header
        /// </summary>
        public Alignment AlignVertical { get; set; }

        /// <summary>
        ///     Height of the header or footer area, which becomes the body paddingTop and paddingBottom.
        /// </summary>
        public Measurement Height { get; set; }

        /// <summary>
        ///     Style to apply the text on a header or footer.
        /// </summary>
        public TextStyles Style { get; set; } = new TextStyles();

        /// <summary>
        ///     Set to TRUE to show the header or footer on on the first page (cover sheet)
        /// </summary>
        public bool FirstPageOnly { get; set; }

        /// <summary>
        ///     Dynamic text function to calculate the header and footer text at run time.
        /// </summary>
        public Func<Context, string> OnText { get; set; }

        /// <summary>
        /// OnText takes precedence. Text is used when OnText is missing or returns null or empty.
        /// The result may still be null.
        /// </summary>
        internal string GetText(Context context)
        {
            string renderText = null;
            if (OnText != null)
            {
                renderText = OnText(context);
            }

            if (string.IsNullOrEmpty(renderText))
            {
                renderText = Text;
            }

            return renderText;
        }

        /// <summary>
        /// An explicit Height above zero wins. A null Height makes the comparison false, so the
        /// text is measured instead.
        /// </summary>
        internal Measurement GetHeight(Canvas canvas, Context context, int maxWidth, double dpi)
        {
            if (Height?.ToPoint() > 0)
            {
                return Height;
            }

            var text = GetText(context);
            if (!string.IsNullOrWhiteSpace(text))
            {
                // The text style must be applied to the canvas before measuring, so that the
                // measured height matches the drawn text.
                Style?.PrepareCanvas(canvas, dpi);

                // The text is wrapped to maxWidth inside a box 1000 pixels tall. Only the height
                // of the returned rectangle is used.
                var rect = canvas.DrawWordWrapText(text, new System.Drawing.Rectangle(0, 0, maxWidth, 1000),
                    AlignHorizontal, AlignVertical, true, 0, 4);

                // The pixel height is converted back using the same dpi, e.g. 48 px at 96 dpi is
                // 36pt.
                return Measurement.Pixel(rect.Height, dpi);
            }

            // Empty or whitespace text reserves no area: a default Measurement is zero.
            return new Measurement();
        }
    }
}
