// Stand-in for Datalogics.PDFL.Document: a PDF document. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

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
        public const int LastPage = -2;
        public const int AllPages = -3;
        public Document(string fileName, XPSConvertParams convertParams) { throw new LibraryException("No PDF library is installed to convert " + fileName + "."); }
        public Document(System.IO.Stream stream, string password, PermissionRequestOperation operation, bool repair) { throw new LibraryException("No PDF library is installed to open the stream."); }
        public bool NeedsSave { get; set; }
        public bool DeleteOnClose { get; set; }
        public string Title { get; set; }
        public PermissionFlags PermissionFlags { get { return PermissionFlags.All; } }
        public OptionalContentConfig DefaultOptionalContentConfig { get; } = new OptionalContentConfig();
        public void Save(SaveFlags flags) { throw new LibraryException("No PDF library is installed to save the document."); }
        public void Close() { }
        public void EmbedFonts() { }
        public void EmbedFonts(EmbedFlags flags) { }
        public void EmbedFonts(int flags) { }
        public void EmbedFonts(IList<Font> fonts) { }
        public IList<Font> GetFonts(int firstPage, int lastPage) { return new List<Font>(); }
        public void InsertPages(int afterPage, Document source, int startPage, int numPages, PageInsertFlags flags) { }
        public void DeletePages(int firstPage, int lastPage) { }
        public void MovePage(int afterPage, int pageToMove) { }
        public void Secure(PermissionFlags permissions, string ownerPassword, string userPassword, EncryptionType encryptionType) { }
        public void Secure(PermissionFlags permissions, string ownerPassword, string userPassword) { }
        public void ColorConvertPages(ColorConvertParams convertParams) { }
        public PDFAConvertResult CloneAsPDFADocument(PDFAConvertType type, PDFAConvertParams convertParams) { throw new LibraryException("No PDF library is installed to convert the document."); }
        public void EnumIndirectPDFObjects(PDFObjectEnumeration enumeration) { }
        public void Watermark(Page page, WatermarkParams watermarkParams) { }
        public void Watermark(WatermarkTextParams textParams, WatermarkParams watermarkParams) { }
    }
}
