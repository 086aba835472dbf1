// Stand-in for Datalogics.PDFL.Document: a PDF document, handed on to PDFsharp (MIT), which opens,
// counts, creates, merges, moves, deletes and saves pages. Converting XPS and PDF/A stays refused.
// PDFsharp saves a document only once, so each save writes a copy and goes on with that copy.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Pdf.IO;
using PdfDocument = PdfSharp.Pdf.PdfDocument;

namespace Datalogics.PDFL
{
    /// <summary>
    /// Page counting, creation, insertion, moving, deletion and saving all go through the wrapped
    /// PDFsharp document. Insertion positions pass through insertionIndex, and InsertPages reads
    /// its source through a saved snapshot of that source.
    /// </summary>
    public class Document : IDisposable
    {
        private PdfDocument _pdf;
        private readonly string _fileName;

        public Document() { _pdf = new PdfDocument(); }
        public Document(string fileName) { _fileName = fileName; _pdf = open(File.ReadAllBytes(fileName), null); }
        public Document(System.IO.Stream stream) : this(stream, null, PermissionRequestOperation.Open, false) { }
        public int NumPages { get { return _pdf.PageCount; } }
        public Bookmark BookmarkRoot { get; } = new Bookmark();
        public PDFDict Root { get; set; }
        public Page GetPage(int pageNumber)
        {
            if (pageNumber < 0 || pageNumber >= NumPages) throw new IndexOutOfRangeException();
            return new Page(this, pageNumber);
        }
        /// <summary>A new empty page after <paramref name="afterPage"/> (-1 before the first, LastPage after the last).</summary>
        public Page CreatePage(int afterPage, Rect mediaBox)
        {
            int index = insertionIndex(afterPage);
            var page = _pdf.Pages.Insert(index);
            page.MediaBox = new PdfSharp.Pdf.PdfRectangle(new PdfSharp.Drawing.XPoint(mediaBox.LLx, mediaBox.LLy), new PdfSharp.Drawing.XPoint(mediaBox.URx, mediaBox.URy));
            return new Page(this, index);
        }
        public void Save(SaveFlags flags, string fileName) { File.WriteAllBytes(fileName, snapshot()); }
        public void Save(SaveFlags flags, System.IO.Stream stream) { byte[] bytes = snapshot(); stream.Write(bytes, 0, bytes.Length); }
        public void Dispose() { }
        public const int LastPage = -2;
        public const int AllPages = -3;
        public Document(string fileName, XPSConvertParams convertParams) { throw new LibraryException("No XPS converter is installed to convert " + fileName + "."); }
        /// <summary>
        /// The operation and repair arguments are ignored here; only the password is used.
        /// </summary>
        public Document(System.IO.Stream stream, string password, PermissionRequestOperation operation, bool repair)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            _pdf = open(copy.ToArray(), password);
        }
        public bool NeedsSave { get; set; }
        public bool DeleteOnClose { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Always All here, whatever protection the opened file carries.
        /// </summary>
        public PermissionFlags PermissionFlags { get { return PermissionFlags.All; } }
        public OptionalContentConfig DefaultOptionalContentConfig { get; } = new OptionalContentConfig();
        /// <summary>Saves to the file the document was opened from.</summary>
        public void Save(SaveFlags flags)
        {
            if (_fileName == null) throw new LibraryException("The document has no file to save to.");
            Save(flags, _fileName);
        }
        public void Close() { }
        /// <summary>
        /// EmbedFonts does nothing here, so no fonts are embedded.
        /// </summary>
        public void EmbedFonts() { }
        public void EmbedFonts(EmbedFlags flags) { }
        public void EmbedFonts(int flags) { }
        public void EmbedFonts(IList<Font> fonts) { }
        /// <summary>
        /// Always an empty list here, unlike the library, which lists the fonts the pages use.
        /// </summary>
        public IList<Font> GetFonts(int firstPage, int lastPage) { return new List<Font>(); }
        /// <summary>Copies <paramref name="numPages"/> pages (AllPages: to the end) of <paramref name="source"/> from <paramref name="startPage"/> after <paramref name="afterPage"/>.</summary>
        public void InsertPages(int afterPage, Document source, int startPage, int numPages, PageInsertFlags flags)
        {
            PdfDocument pages = PdfReader.Open(new MemoryStream(source.snapshot()), PdfDocumentOpenMode.Import);
            int last = numPages == AllPages ? pages.PageCount : Math.Min(pages.PageCount, startPage + numPages);
            int index = insertionIndex(afterPage);
            for (int page = startPage; page < last; page++)
            {
                _pdf.Pages.Insert(index++, pages.Pages[page]);
            }
        }
        public void DeletePages(int firstPage, int lastPage)
        {
            for (int page = Math.Min(lastPage, NumPages - 1); page >= firstPage; page--)
            {
                _pdf.Pages.RemoveAt(page);
            }
        }
        /// <summary>Moves page <paramref name="pageToMove"/> after page <paramref name="afterPage"/> (-1: to the front).</summary>
        public void MovePage(int afterPage, int pageToMove)
        {
            _pdf.Pages.MovePage(pageToMove, afterPage < pageToMove ? afterPage + 1 : afterPage);
        }
        /// <summary>
        /// Both Secure overloads do nothing here, so saved files are not encrypted.
        /// </summary>
        public void Secure(PermissionFlags permissions, string ownerPassword, string userPassword, EncryptionType encryptionType) { }
        public void Secure(PermissionFlags permissions, string ownerPassword, string userPassword) { }
        /// <summary>
        /// No colour conversion happens here; pages keep their colours.
        /// </summary>
        public void ColorConvertPages(ColorConvertParams convertParams) { }
        public PDFAConvertResult CloneAsPDFADocument(PDFAConvertType type, PDFAConvertParams convertParams) { throw new LibraryException("No PDF/A converter is installed to convert the document."); }
        public void EnumIndirectPDFObjects(PDFObjectEnumeration enumeration) { }
        /// <summary>
        /// Both Watermark overloads leave the pages unchanged here.
        /// </summary>
        public void Watermark(Page page, WatermarkParams watermarkParams) { }
        public void Watermark(WatermarkTextParams textParams, WatermarkParams watermarkParams) { }

        internal PdfSharp.Pdf.PdfPage PdfPage(int pageNumber) { return _pdf.Pages[pageNumber]; }

        private int insertionIndex(int afterPage)
        {
            return afterPage == LastPage || afterPage >= NumPages ? NumPages : Math.Max(0, afterPage + 1);
        }

        /// <summary>The document's bytes; the document goes on as a copy opened from them.</summary>
        private byte[] snapshot()
        {
            var stream = new MemoryStream();
            _pdf.Save(stream, false);
            byte[] bytes = stream.ToArray();
            _pdf = open(bytes, null);
            return bytes;
        }

        private static PdfDocument open(byte[] bytes, string password)
        {
            try
            {
                return string.IsNullOrEmpty(password)
                    ? PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Modify)
                    : PdfReader.Open(new MemoryStream(bytes), password, PdfDocumentOpenMode.Modify);
            }
            catch (Exception e) when (!(e is LibraryException))
            {
                throw new LibraryException("The document could not be opened: " + e.Message);
            }
        }
    }
}
