// Stand-in for Datalogics.PDFL.Document: a PDF document. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Document : IDisposable
    {
        public Document() { }
        public Document(string fileName) { throw new LibraryException("No PDF library is installed to open " + fileName + "."); }
        public Document(System.IO.Stream stream) { throw new LibraryException("No PDF library is installed to open the stream."); }
        public int NumPages { get { return 0; } }
        public Bookmark BookmarkRoot { get; } = new Bookmark();
        public PDFDict Root { get; set; }
        public Page GetPage(int pageNumber) { throw new IndexOutOfRangeException(); }
        public Page CreatePage(int afterPage, Rect mediaBox) { return new Page { Document = this, PageNumber = afterPage + 1, MediaBox = mediaBox }; }
        public void Save(SaveFlags flags, string fileName) { throw new LibraryException("No PDF library is installed to save " + fileName + "."); }
        public void Save(SaveFlags flags, System.IO.Stream stream) { throw new LibraryException("No PDF library is installed to save the document."); }
        public void Dispose() { }
    }
}
