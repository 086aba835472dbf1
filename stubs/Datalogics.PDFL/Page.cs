// Stand-in for Datalogics.PDFL.Page: a document page. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Page : IDisposable
    {
        public Document Document { get; set; }
        public int PageNumber { get; set; }
        public Rect MediaBox { get; set; }
        public Rect CropBox { get; set; }
        public int Rotation { get; set; }
        public Content Content { get; } = new Content();
        public int NumAnnotations { get { return 0; } }
        public Annotation GetAnnotation(int index) { throw new IndexOutOfRangeException(); }
        public void UpdateContent() { }
        public void Dispose() { }
    }
}
