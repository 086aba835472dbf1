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
        public PageRotation Rotation { get; set; }
        public Content Content { get; } = new Content();
        public int NumAnnotations { get { return 0; } }
        public Annotation GetAnnotation(int index) { throw new IndexOutOfRangeException(); }
        public void UpdateContent() { }
        public void Dispose() { }
        public Page(Document document, int pageNumber) { Document = document; PageNumber = pageNumber; }
        public Page() { }
        public Rect BBox { get; set; } = new Rect();
        public PDFDict PDFDict { get; set; }
        public void RemoveAnnotation(int index) { }
        public System.Drawing.Bitmap GetBitmap(Rect updateRect, PageImageParams imageParams) { throw new LibraryException("No PDF renderer is installed."); }
    }
}
