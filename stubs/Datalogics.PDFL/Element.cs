// Stand-in for Datalogics.PDFL.Element: an element of a page's content. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Element : IDisposable
    {
        public Matrix Matrix { get; set; }
        public void Translate(double h, double v) { }
        public void Scale(double h, double v) { }
        public virtual void Dispose() { }
        public Element Clone() { return (Element)MemberwiseClone(); }
        public void Rotate(double degrees) { }
    }
}
