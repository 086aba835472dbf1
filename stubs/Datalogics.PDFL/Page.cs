// Stand-in for Datalogics.PDFL.Page: a page of a Document, handed on to PDFsharp: its boxes and
// rotation, and the images added to its content. Drawing a page to a bitmap needs a PDF renderer,
// which is not rebuilt here: GetBitmap refuses. Annotations are not read.
using System;

namespace Datalogics.PDFL
{
    public class Page : IDisposable
    {
        private Content _content;

        public Document Document { get; set; }
        public int PageNumber { get; set; }
        public Rect MediaBox
        {
            get { return Document == null ? null : toRect(pdfPage.MediaBox); }
            set { pdfPage.MediaBox = toBox(value); }
        }
        public Rect CropBox
        {
            get { return Document == null ? null : toRect(pdfPage.CropBox); }
            set { pdfPage.CropBox = toBox(value); }
        }
        public PageRotation Rotation
        {
            get { return Document == null ? PageRotation.Rotate0 : (PageRotation)(((pdfPage.Rotate % 360) + 360) % 360); }
            set { pdfPage.Rotate = (int)value; }
        }
        public Content Content { get { return _content ?? (_content = new Content()); } }
        public int NumAnnotations { get { return 0; } }
        public Annotation GetAnnotation(int index) { throw new IndexOutOfRangeException(); }
        /// <summary>Draws the images added to the content since the last update onto the page.</summary>
        public void UpdateContent() { _content?.DrawAdded(pdfPage); }
        public void Dispose() { }
        public Page(Document document, int pageNumber) { Document = document; PageNumber = pageNumber; }
        public Page() { }
        public Rect BBox { get; set; } = new Rect();
        public PDFDict PDFDict { get; set; }
        public void RemoveAnnotation(int index) { }
        public System.Drawing.Bitmap GetBitmap(Rect updateRect, PageImageParams imageParams) { throw new LibraryException("No PDF renderer is installed."); }

        private PdfSharp.Pdf.PdfPage pdfPage { get { return Document.PdfPage(PageNumber); } }

        private static Rect toRect(PdfSharp.Pdf.PdfRectangle box)
        {
            return new Rect(box.X1, box.Y1, box.X2, box.Y2);
        }

        private static PdfSharp.Pdf.PdfRectangle toBox(Rect rect)
        {
            return new PdfSharp.Pdf.PdfRectangle(new PdfSharp.Drawing.XPoint(rect.LLx, rect.LLy), new PdfSharp.Drawing.XPoint(rect.URx, rect.URy));
        }
    }
}
