// Stand-in for Datalogics.PDFL.GraphicState: the graphic state of a content element. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class GraphicState : IDisposable
    {
        public Color FillColor { get; set; }
        public Color StrokeColor { get; set; }
        public double Width { get; set; }
        public virtual void Dispose() { }
        public ExtendedGraphicState ExtendedGraphicState { get; set; }
    }
}
