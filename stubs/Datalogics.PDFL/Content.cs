// Stand-in for Datalogics.PDFL.Content: the content of a page or form. It holds the elements added
// to it; a page's UpdateContent draws the images among them through PDFsharp. The content a
// document already holds is not parsed, and other elements (text, paths, forms) are not drawn.
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;

namespace Datalogics.PDFL
{
    public class Content : IDisposable
    {
        private readonly List<Element> _elements = new List<Element>();
        private int _drawn;

        public int NumElements { get { return _elements.Count; } }
        public void AddElement(Element element) { _elements.Add(element); }
        public void AddElement(Element element, int index) { _elements.Insert(Math.Min(Math.Max(index + 1, 0), _elements.Count), element); }
        public void RemoveElement(int index) { _elements.RemoveAt(index); _drawn = Math.Min(_drawn, _elements.Count); }
        public virtual void Dispose() { }
        public Element GetElement(int index) { return _elements[index]; }

        /// <summary>
        /// Draws each image added since the last call: its matrix maps the unit square, in PDF
        /// space with its origin at the bottom left, onto the page.
        /// </summary>
        internal void DrawAdded(PdfSharp.Pdf.PdfPage page)
        {
            if (_drawn == _elements.Count)
            {
                return;
            }
            double height = page.Height.Point;
            using (XGraphics graphics = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
            {
                for (; _drawn < _elements.Count; _drawn++)
                {
                    var image = _elements[_drawn] as Image;
                    if (image == null)
                    {
                        continue;
                    }
                    Matrix m = image.Matrix;
                    var state = graphics.Save();
                    graphics.MultiplyTransform(new XMatrix(m.A, -m.B, -m.C, m.D, m.C + m.H, height - m.D - m.V));
                    using (XImage picture = image.ToXImage())
                    {
                        graphics.DrawImage(picture, 0, 0, 1, 1);
                    }
                    graphics.Restore(state);
                }
            }
        }
    }
}
