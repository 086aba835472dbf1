// Stand-in for Datalogics.PDFL.Point: a point in PDF user space. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Point : IDisposable
    {
        public Point() { }
        public Point(double h, double v) { H = h; V = v; }
        public double H { get; set; }
        public double V { get; set; }
        public virtual void Dispose() { }
        public Point Transform(Matrix matrix) { return new Point(matrix.A * H + matrix.C * V + matrix.H, matrix.B * H + matrix.D * V + matrix.V); }
    }
}
