using System.Drawing;

namespace Meldanix.Rendering.Print
{
    /// <summary>
    ///     The drawing surface of the PDF engine that the print layout draws on and measures text
    ///     with. Colors are the engine's color values (see MakeColor); coordinates are pixels.
    /// </summary>
    public abstract class Canvas
    {
        /// <summary>
        ///     Starts a blank page of the given size.
        /// </summary>
        public abstract void BlankPage(int width, int height, string name);

        /// <summary>
        ///     Selects the font; style is a set of flags: 1 bold, 2 italics, 4 underline.
        /// </summary>
        public abstract void SetFont(string name, int size, int style);

        public abstract void SetBrush(int color, int style);

        public abstract void SetPen(int color, int width, int style);

        /// <summary>
        ///     The engine's color value for a color.
        /// </summary>
        public abstract int MakeColor(Color color);

        public abstract void MoveTo(int x, int y);

        public abstract void LineTo(int x, int y);

        public abstract void Rect(Rectangle rect);

        public abstract int TextWidth(string text);

        public abstract int TextHeight(string text);

        public abstract void TextOut(int x, int y, string text);

        /// <summary>
        ///     Draws (or, with measureOnly, only measures) the text wrapped into rect, and returns
        ///     the rectangle the text takes.
        /// </summary>
        public abstract Rectangle DrawWordWrapText(string text, Rectangle rect, Alignment alignHorizontal, Alignment alignVertical, bool measureOnly, int lineSpacing, int padding);
    }
}
