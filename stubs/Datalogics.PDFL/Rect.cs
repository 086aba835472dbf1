// Stand-in for Datalogics.PDFL.Rect: a rectangle in PDF user space. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Rect : IDisposable
    {
        public Rect() { }
        public Rect(double llx, double lly, double urx, double ury) { LLx = llx; LLy = lly; URx = urx; URy = ury; }
        public double LLx { get; set; }
        public double LLy { get; set; }
        public double URx { get; set; }
        public double URy { get; set; }
        public double Left { get { return LLx; } set { LLx = value; } }
        public double Bottom { get { return LLy; } set { LLy = value; } }
        public double Right { get { return URx; } set { URx = value; } }
        public double Top { get { return URy; } set { URy = value; } }
        public double Width { get { return URx - LLx; } }
        public double Height { get { return URy - LLy; } }
        public virtual void Dispose() { }
        public double RoundedWidth { get { return Math.Round(Width); } }
        public double RoundedHeight { get { return Math.Round(Height); } }
        /// <summary>
        /// The matrix is ignored here and an unchanged copy comes back, whereas the real
        /// Rect.Transform applies it.
        /// </summary>
        public Rect Transform(Matrix matrix) { return new Rect(LLx, LLy, URx, URy); }
    }
}
