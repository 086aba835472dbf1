// Stand-in for Datalogics.PDFL.Element: an element of a page's content. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Element
    {
        public Matrix Matrix { get; set; }
        public void Translate(double h, double v) { }
        public void Scale(double h, double v) { }
    }
}
