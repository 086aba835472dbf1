// Stand-in for Datalogics.PDFL.Color: a PDF colour value. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Color : IDisposable
    {
        public Color() { }
        public Color(double gray) { R = G = B = gray; }
        public Color(double r, double g, double b) { R = r; G = g; B = b; }
        public double R { get; set; }
        public double G { get; set; }
        public double B { get; set; }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color White { get { return new Color(1, 1, 1); } }
        public virtual void Dispose() { }
    }
}
