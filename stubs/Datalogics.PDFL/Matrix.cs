// Stand-in for Datalogics.PDFL.Matrix: a PDF transformation matrix. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Matrix : IDisposable
    {
        public Matrix() : this(1, 0, 0, 1, 0, 0) { }
        public Matrix(double a, double b, double c, double d, double h, double v) { A = a; B = b; C = c; D = d; H = h; V = v; }
        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }
        public double D { get; set; }
        public double H { get; set; }
        public double V { get; set; }
        public Matrix Translate(double h, double v) { return new Matrix(A, B, C, D, H + h, V + v); }
        public Matrix Scale(double h, double v) { return new Matrix(A * h, B * h, C * v, D * v, H, V); }
        public virtual void Dispose() { }
        public Matrix Rotate(double degrees) { double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r); return new Matrix(c * A + s * C, c * B + s * D, -s * A + c * C, -s * B + c * D, H, V); }
    }
}
