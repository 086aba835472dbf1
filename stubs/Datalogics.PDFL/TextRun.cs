// Stand-in for Datalogics.PDFL.TextRun: a run of text with one font and state. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class TextRun : IDisposable
    {
        public TextRun(string text, Font font, GraphicState graphicState, TextState textState, Matrix matrix) { Text = text; Font = font; GraphicState = graphicState; TextState = textState; Matrix = matrix; }
        public TextRun(string text, Font font, double fontSize, Point location) { Text = text; Font = font; Matrix = new Matrix().Translate(location.H, location.V); }
        public string Text { get; set; }
        public Font Font { get; set; }
        public GraphicState GraphicState { get; set; }
        public TextState TextState { get; set; }
        public Matrix Matrix { get; set; }
        public virtual void Dispose() { }
        public double Advance { get { return 0; } }
        public Rect BoundingBox { get { return new Rect(); } }
    }
}
