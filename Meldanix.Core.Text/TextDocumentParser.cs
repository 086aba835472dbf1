using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Core.DocumentRetention;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.Records;
using Meldanix.Drawing;
using Meldanix.Core.Compression;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Text
{
    /// <summary>
    /// Splits a rendition's text into pages of _linesPerPage lines, or at form feeds, records page
    /// references so later reads can seek near a page instead of rereading from the start, and owns
    /// a GDI device context used to measure characters. Dispose releases the GDI handles and
    /// closes the reader and stream.
    /// </summary>
    internal class TextDocumentParser : ITextDocumentParser, IDisposable
    {
        // The character offset for the page references
        private const long REFERENCE_OFFSET = 131008;
        /// <summary>
        /// Not referenced by the shown code; the page buffer is sized from lines per page times
        /// characters per line instead.
        /// </summary>
        private const int START_PAGE_LEN = 8192;

        // Default values, used if these vaiables are not set.
        internal const long DEFAULT_LINES_PER_PAGE = 66;
        internal const long DEFAULT_CHARACTERS_PER_LINE = 100;
        internal const long DEFAULT_FOND_ID = 1;
        internal const long LINES_PER_PAGE_THRESHOLD = 200;

        // The number of lines we want to read into a page.
        private long _linesPerPage = DEFAULT_LINES_PER_PAGE;
        private char[] _pageBuffer = null;
        private Meldanix.Core.IO.StreamReaderEx _reader;
        private System.IO.Stream _stream;
        private Session _session;
        private Rendition _docRendition;
        private long _charactersPerLine = DEFAULT_CHARACTERS_PER_LINE;
        private long _docStartOffset;
        private long _currentLine = 1;
        private long _firstLineInPage = 1;
        private long _lastLineInPage = 1;
        private long _linesInPage = 0;
        private long _maxCharactersPerLine = 0;
        private long _pageCount;
        private long _currentPage = 0;
        private long _currentOffset = 0;
        private bool _createPageReferences = false;
        private IPageReferenceDataAccess _dataAccess = null;
        private PageReferenceCacheItem _pageReferences = null;
        private PageSectionExtent _pageSectionExtent = null;
        private CompressionAgent _agent = CompressionAgent.TextCompression;
        private bool _decompress = true;
        private FontSettings _fontSetting;
        private System.Drawing.Size _defaultCharSize;
        private StringBuilder _charBuilder = new StringBuilder(1);

        // Contains calculated character measurements for the font settings of this document retrieved from GDI32
        private Dictionary<char, System.Drawing.Size> _charWidthDictionary = new Dictionary<char, System.Drawing.Size>();

        private IntPtr _hdc = IntPtr.Zero;
        private IntPtr _newFont = IntPtr.Zero;
        private IntPtr _originalFont = IntPtr.Zero;
        // Memory containing a System.Drawing.Size
        private IntPtr _fontSizePtr = IntPtr.Zero;
        private bool _isDisposed;

        // Event handler for receiving text lines
        public event TextLineParsed TextLineParsed;

        public Encoding CurrentEncoding { get { return _reader.CurrentEncoding; } }

        /// <summary> Number of characters in the encoding's preamble bytes. </summary>
        internal int BOMCharLength
        {
            get
            {
                return CurrentEncoding.GetString(CurrentEncoding.GetPreamble()).Length;
            }
        }

        public bool HasParsedEntireFile { get { return _reader.EndOfStream; } }

        /// <summary>
        /// Returns the total number of pages available in this stream.
        /// </summary>
        public long PageCount
        {
            get
            {
                if (!HasParsedEntireFile)
                {
                    int linesParsed = 0;

                    // One below int.MaxValue, so the read loop runs until the stream ends and
                    // _pageCount ends up as the real page count.
                    int lastPage = 0x7ffffffe;

                    // Starting from the nearest cached reference means only the pages after it are
                    // read again, not the whole document.
                    PageReference pageReference = findNearestPageReferenceToPageNumber(lastPage);

                    readToPage(pageReference, lastPage, true, out linesParsed);
                }

                return _pageCount;
            }
        }

        /// <summary> The current page being handled. </summary>
        public long CurrentPage { get { return _currentPage; } }

        /// <summary> The number of the first line in the last page parsed. </summary>
        public long FirstLineInPage { get { return _firstLineInPage; } }

        /// <summary> The number of the last line in the last page parsed. </summary>
        public long LastLineInPage { get { return _lastLineInPage; } }

        /// <summary> The number of lines read for the last page parsed. </summary>
        public long LinesInPage { get { return _linesInPage; } }

        /// <summary> Gets the maximum length of the characters found in the pages being parsed. </summary>
        internal long MaxCharactersInLine { get { return _maxCharactersPerLine; } }

        internal long CurrentOffset { get { return _currentOffset; } }

        /// <summary> List of masks that will restrict the resulting text. </summary>
        internal TextMaskList TextMasks { get; set; }
        /// <summary> Whether input lines have spaces converted to tabs. </summary>
        public bool ConvertSpaceToTab { get; set; }
        /// <summary> How many space characters will be converted to a tab character, if ConvertSpaceToTab is true. </summary>
        public long SpaceToTabCount { get; set; }
        /// <summary> Whether input lines have form feeds altered to \r\n as if '&lt;br /&gt;' was in the text line. </summary>
        public bool PreserveFormFeeds { get; set; }
        /// <summary> Whether page retrieval returns only one long line. </summary>
        public bool MakeOneParagraph { get; set; }
        /// <summary> Whether the first line of the page should be ommited. </summary>
        public bool RemoveHeaderLine { get; set; }
        /// <summary> Whether the last line of the page should be ommited. </summary>
        public bool RemoveFooterLine { get; set; }
        /// <summary> The number of lines to be ommited for RemoveHeaders. </summary>
        public long HeaderLineCount { get; set; }
        /// <summary> The number of lines to be ommited for RemoveFooters. </summary>
        public long FooterLineCount { get; set; }


        // Taken from the document type properties; false when they were not loaded.
        internal bool UseFormFeedsForPageCalculations { get; private set; }

        /// <summary> Specifies text property values to be prepended to the parsed pages. </summary>
        public AutonomyFullTextProperties AutonomyFullTextProperties { get; set; }

        public bool Decompress { get { return _decompress; } set { _decompress = value; } }

        public CompressionAgent CompressionAgentType { get { return _agent; } }

        public bool AndSearch { get; set; }

        public bool FoundFirst { get; set; }

        public bool FoundSecond { get; set; }

        public long StartPage { get; set; }

        public PageSectionExtent PageSectionExtent
        {
            get
            {
                return _pageSectionExtent;
            }
            set
            {
                _pageSectionExtent = value;
            }
        }

        /// <summary>
        /// Creates an instance of TextDocumentParser.
        /// </summary>
        /// <param name="stream">System.IO.Stream containing the document text.</param>
        /// <param name="encoding">Document Encoding</param>
        private TextDocumentParser(Stream stream, Encoding encoding)
        {
            _stream = stream;
            // This constructor loads no page references and no font, so it only serves the static
            // page count methods; _docRendition stays null here.
            _reader = new Meldanix.Core.IO.StreamReaderEx(_stream, encoding, _agent);
            _pageReferences = new PageReferenceCacheItem();
        }

        /// <summary>
        /// Creates an instance of TextDocumentParser with an institution and document revision.
        /// </summary>
        /// <param name="session">Active session.</param>
        /// <param name="rendition">DocumentRevision containing the document text.</param>
        internal TextDocumentParser(Session session, Rendition rendition)
        {
            Guard.VerifyArgumentNotNull(session, "Session");
            Guard.VerifyArgumentNotNull(rendition, "rendition");

            _session = session;
            _docRendition = rendition;

            // The text of a rendition starts at its first page
            DocumentPage firstDocPage = rendition.Pages[0];
            // Stored offsets are absolute, so the reader position is always this start offset
            // subtracted from a reference offset.
            _docStartOffset = firstDocPage.Offset;
            _agent = firstDocPage.CompressionMode;

            if (_docRendition.Document.IsDestroyedByDocumentRetention)
            {
                Core.DocumentRetention.Module docRetentionModule = new Core.DocumentRetention.Module(_session);
                string messageString = docRetentionModule.GenerateCertificateOfDestruction(_docRendition, _charactersPerLine);
                // A destroyed document is paged from the certificate text rather than the stored
                // stream, so page counts and references describe the certificate.
                _stream = new System.IO.MemoryStream(rendition.TextEncoding.GetBytes(messageString));
            }
            else if (_docRendition.Document.IsDestroyedByRecordsManagement)
            {
                Core.Records.Module rmModule = new Core.Records.Module(_session);
                string messageString = rmModule.GenerateCertificateOfDestruction(_docRendition, _charactersPerLine);
                _stream = new System.IO.MemoryStream(rendition.TextEncoding.GetBytes(messageString));
            }
            else
            {
                IRetrieval retrieval = Factory.GetRetrieval(_session);
                _stream = retrieval.GetDocStream(firstDocPage);

                DocumentTypeProperties docTypeProps = DocumentTypeProperties.GetDocumentTypeProperties(rendition.Document);

                UseFormFeedsForPageCalculations = docTypeProps.UseFormFeedsForPageCalculation;

                _fontSetting = FontUtility.GetFontInfo(_session.DataSourceName, docTypeProps.FontID);
                // Page section rows are converted to line numbers with the height of 'A', so this
                // has to run after _fontSetting is set.
                _defaultCharSize = calculateCharacterSize('A');
                
                if (docTypeProps.LinesPerPage > 0)
                    _linesPerPage = docTypeProps.LinesPerPage;
                if (docTypeProps.CharactersPerLine > 0)
                    _charactersPerLine = docTypeProps.CharactersPerLine;
            }

            // Initial capacity only; processLine grows the buffer when a page needs more. With the
            // defaults this is 66 * 100 = 6600 chars.
            _pageBuffer = new char[_linesPerPage * _charactersPerLine];
            _reader = new Meldanix.Core.IO.StreamReaderEx(_stream, rendition.TextEncoding, _agent);
            // Administrators get an empty mask list and see the text unmasked; everyone else gets
            // the document type's masks.
            if (User.AccessPermissions(_session, ClientPrivilege.SYS_RIGHTS_ADMIN))
            {
                TextMasks = new TextMaskList();
            }
            else
            {
                TextMasks = rendition.Document.DocumentType.TextMasks;
            }

            _createPageReferences = true;
            _dataAccess = PageReferenceDataAccessRegistry.Instance.GetService().Create(_session.DataSourceName);

            // Load the page references
            loadPageReferences();
            AndSearch = false;
            FoundFirst = false;
            FoundSecond = false;
            StartPage = 0;
        }

        /// <summary>
        /// Sets the current interline spacing.
        /// Used for widening pages to account for font attributes.
        /// </summary>
        /// <param name="fontSetting">FontSetting that contains the spacing attributes.</param>
        /// <param name="fontSize">The size of the current character.</param>
        /// <returns>The current interline spacing.</returns>
        private static double updateSpacing(FontSettings fontSetting, System.Drawing.Size fontSize)
        {
            double interlineSpacing = 1; // normal_size

            if (null != fontSetting)
            {
                switch (fontSetting.SpacingType)
                {
                    case 1:
                        interlineSpacing = 1.5;
                        break;

                    case 2:
                        interlineSpacing = 2;
                        break;

                    case 3:
                        // The point size is converted to pixels at 96 DPI and divided by the
                        // character height. Example: 18 pt at 16 px high gives (18/72)*(96/16) =
                        // 1.5.
                        interlineSpacing =
                            (fontSetting.InterlineSpacing < 1) ? 1 :
                            (Math.Abs(fontSetting.InterlineSpacing) / 72D) * (96D / fontSize.Height);

                        break;

                    default:
                        interlineSpacing = 1;
                        break;
                }
            }
            return interlineSpacing;
        }


        /// <summary> Returns the text of a page without any extra metadata. </summary>
        internal string GetPage(long pageNumber, bool throwOnPageNotFound)
        {
            int len = 0;
            char[] page = GetPage(pageNumber, throwOnPageNotFound, out len);

            if (page != null && len != 0)
            {
                return new string(page, 0, len);
            }
            return null;
        }

        /// <summary>
        /// Returns the text of a page for the passed document.
        /// Include any additional metadata.
        /// </summary>
        /// <param name="pageNumber">Zero-based Page Number to Retrieve.</param>
        /// <returns>Character array containing the retrieved page.</returns>
        public char[] GetPage(long pageNumber, bool throwOnPageNotFound, out int pageLength)
        {
            pageLength = 0;

            // -1 asks for the last page, which forces the whole document to be counted first.
            if (pageNumber == -1)
                pageNumber = (PageCount - 1);
            // Everything is 1 based here.
            pageNumber += 1;

            // If less than 1 throw an exception.
            if (pageNumber < 1)
            {
                if (throwOnPageNotFound)
                {
                    throw new ArgumentException("Requested page number (" + pageNumber
                        + ") for document (" + _docRendition.Document.ID
                        + ") is out of range");
                }
                else
                {
                    return null;
                }
            }
            else if (HasParsedEntireFile 
                && pageNumber > PageCount)
            {
                if (throwOnPageNotFound)
                {
                    throw new ArgumentException("Requested page number (" + pageNumber
                        + ") for document (" + _docRendition.Document.ID
                        + ") is out of range. Maximum page number: (" + PageCount + ")");
                }
                else
                {
                    return null;
                }
                
            }

            PageReference pageReference = findNearestPageReferenceToPageNumber(pageNumber);

            char[] page = readToPage(pageReference, pageNumber, false, out pageLength);
            if (page != null && pageLength != 0)
            {
                return page;
            }

            if (throwOnPageNotFound)
            {
                throw new InvalidOperationException("Requested page number (" + pageNumber
                       + ") for document (" + _docRendition.Document.ID
                       + ") is out of range. Maximum page number: (" + PageCount + ")");
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Reads pages into the text stream without retrieving the text.
        /// </summary>
        /// <param name="pageNumber">Zero-based Page Number to Retrieve.</param>
        /// <param name="pagesToScan">The number of pages to scan for text</param>
        /// <returns>The number of pages that were scanned.</returns>
        public long ScanPagesForTextSearch(long pageNumber, long pagesToScan)
        {
            long pagesScanned = 0;

            // The increment happens inside the test, so the message reports the one-based number.
            if ((pageNumber += 1) < 1)
            {
                throw new ArgumentException("Requested page number to begin scanning (" + pageNumber
                                            + ") for document (" + _docRendition.Document.ID
                                            + ") is out of range");
            }

            PageReference pageRef = findNearestPageReferenceToPageNumber(pageNumber);

            long currentOffsetPtr = calculateCurrentReferenceOffset(pageRef, pageNumber);
            bool startSearch = false;

            int byteCount = 0;

            // One page past the requested range is read so matches that span a page boundary are
            // found; the decrement after the loop undoes the extra step.
            long pageToReadTo = (pageNumber + (pagesToScan));

            do
            {
                currentOffsetPtr = createPageReference(currentOffsetPtr);
                // Pages before StartPage are read to advance the stream but are not searched.
                if (_currentPage >= pageNumber && _currentPage >= StartPage)
                {
                    startSearch = true;
                }
                _currentOffset += readPage(_currentPage, startSearch, false, out byteCount);
                pagesScanned++;
                _currentPage++;
            } while (_currentPage < pageToReadTo && !HasParsedEntireFile);

            _currentPage--;
            // This will account for the one extra page we read to the 
            // account for the overlap of what we need to scan in the  
            // next search
            return pagesScanned;
        }

        /// <summary>
        /// Gets the line number of the first and last line in the provided page.
        /// </summary>
        /// <param name="page">Page to Retrieve Line Numbers For (zero-based).</param>
        /// <param name="firstLineInPage">Line number (1-based) of the first line in the provided page.</param>
        /// <param name="lastLineInPage">Line number (1-based) of the last line in the provided page.</param>
        public int GetFirstAndLastLineNumbersInPage(long page, out long firstLineInPage, out long lastLineInPage)
        {
            firstLineInPage = 0;
            lastLineInPage = 0;

            PageReference pageReference = findNearestPageReferenceToPageNumber(page);

            // Use one-based page number
            int pageCharCount = 0;
            // Moves to one-based page numbering before reading, which is why CurrentPage is
            // compared with the incremented value.
            readToPage(pageReference, ++page, true, out pageCharCount);

            if (CurrentPage == page)
            {
                firstLineInPage = FirstLineInPage;
                lastLineInPage = LastLineInPage;
            }

            return pageCharCount;
        }

        /// <summary>
        /// Gets the page count for the given stream and doc type.
        /// </summary>
        public static long GetPageCount(Session session, DocumentType docType, Stream stream, Encoding encoding)
        {
            TextDocumentParser parser = new TextDocumentParser(stream, encoding);
            DocumentTypeProperties docTypeProps = DocumentTypeProperties.GetDocumentTypeProperties(docType);

            return getPageCount(parser, docTypeProps, 0);
        }

        public static long GetPageCount(Session session, DocumentPage docPage, Encoding encoding)
        {
            using (Stream stream = Factory.GetRetrieval(session).GetDocStream(docPage))
            using (TextDocumentParser parser = new TextDocumentParser(stream, encoding))
            {
                DocumentTypeProperties docTypeProps = DocumentTypeProperties.GetDocumentTypeProperties(docPage.Document);

                return getPageCount(parser, docTypeProps, docPage.Offset);
            }
        }

        private static long getPageCount(TextDocumentParser parser, DocumentTypeProperties docTypeProps, long docStartOffset)
        {
            // A stream opened from a document page starts at that page's offset, so the start
            // offset must match for reference offsets to line up.
            parser._docStartOffset = docStartOffset;
            parser.UseFormFeedsForPageCalculations = docTypeProps.UseFormFeedsForPageCalculation;
            parser._linesPerPage = docTypeProps.LinesPerPage <= 0 ? DEFAULT_LINES_PER_PAGE : docTypeProps.LinesPerPage;

            return parser.PageCount;
        }

        /// <summary>
        /// Gets the page, relative coordinates, and the line of text for that column index
        /// </summary>
        /// <param name="cir">The column index to find</param>
        /// <param name="pageNumber">The page of the column index</param>
        /// <param name="lineNumberInPage">The page relative line number of the column index</param>
        /// <param name="column">The column of the column index</param>
        public string GetPageRelativeCoordinatesForColumnIndex(IColumnIndexRecord cir, out long pageNumber, out long lineNumberInPage, out long column)
        {
            PageReference pageRef = findNearestPageReferenceToOffset(cir.Offset);

            long currentReferenceOffset = calculateCurrentReferenceOffset(pageRef, 0);

            long targetDocRelativeOffset = cir.Offset - _docStartOffset;
            long lineNumberRunningCount = 1;
            long pageLineRunningCount = 0;
            long docRelativeOffsetRunningCount = currentReferenceOffset - _docStartOffset;
            long docRelativeOffsetForPage = currentReferenceOffset - _docStartOffset;
            long currentPageRelativeOffsetRunningCount = 0;

            int lineLength;
            int numBytesRead;
            char terminatingChar;
            char[] lineChars;

            do
            {
                terminatingChar = '\0';
                lineChars = _reader.ReadLine(false, out lineLength, out numBytesRead, out terminatingChar);

                if (HasParsedEntireFile)
                {
                    break;
                }

                // Increment our counters of the current line in the page, the doc, and the doc relative character offset
                pageLineRunningCount++;
                currentPageRelativeOffsetRunningCount += numBytesRead;
                long newDocRelativeOffsetRunningCount = currentPageRelativeOffsetRunningCount + docRelativeOffsetForPage;

                if (newDocRelativeOffsetRunningCount > targetDocRelativeOffset)
                {
                    // We're done iterating, break out
                    break;
                }

                docRelativeOffsetRunningCount = newDocRelativeOffsetRunningCount;
                lineNumberRunningCount = pageLineRunningCount;

                // A form feed starts the next page at line 0, while overflowing the line limit
                // carries the overflowing line into the next page as line 1.
                if (terminatingChar == '\f' || (!UseFormFeedsForPageCalculations && pageLineRunningCount > _linesPerPage))
                {
                    currentReferenceOffset = createPageReference(currentReferenceOffset);
                    _currentLine += lineNumberRunningCount; // Needed for getting page references
                    _currentOffset = docRelativeOffsetForPage + currentPageRelativeOffsetRunningCount;
                    _currentPage++;

                    lineNumberRunningCount = 1;
                    pageLineRunningCount = terminatingChar == '\f' ? 0 : 1;
                }
            }
            while (true);

            // Found the offset we want, or the end of file has been reached, so stop reading
            lineNumberInPage = lineNumberRunningCount + 1;
            pageNumber = _currentPage;
            column = targetDocRelativeOffset - docRelativeOffsetRunningCount;

            // Two-byte encodings are read two bytes per character, so the byte difference is
            // halved to get a character column. Example: 40 bytes gives column 20.
            if (_docRendition.TextEncoding == Encoding.BigEndianUnicode 
                || _docRendition.TextEncoding == Encoding.Unicode)
            {
                column = column / 2;
            }

            // Get the character offset on the line
            // by wastefully decompressing up to the target offset and measuring the length of the decompressed text
            string lineText = new string(lineChars, 0, (int)column);
            // The column is measured after decompression, since compressed text can be shorter
            // than what the viewer shows.
            column = CompressionAgentUtility.Decompress(_agent, lineText, CurrentEncoding).Length;

            return CompressionAgentUtility.Decompress(_agent, new string(lineChars, 0, lineLength), CurrentEncoding);
        }

        /// <summary>
        /// Finds the nearest PageReference to the passed in pageNumber.  The lookup is performed using the cached references.
        /// </summary>
        /// <param name="pageNumber">The page number to check.</param>
        /// <returns>Nearest PageReference to the page passed in.</returns>
        PageReference findNearestPageReferenceToPageNumber(long pageNumber)
        {
            PageReference returnRef = null;
            // Relies on the cache enumerating in ascending page order; the last key not past the
            // page is the closest reference at or before it. Returns null when there is none,
            // which means reading from the document start.
            foreach (KeyValuePair<long, PageReference> pageRef in _pageReferences)
            {
                if (pageRef.Key > pageNumber)
                {
                    break;
                }
                returnRef = pageRef.Value;
            }

            return returnRef;
        }

        PageReference findNearestPageReferenceToOffset(long offset)
        {
            PageReference returnRef = null;
            foreach (KeyValuePair<long, PageReference> pageRef in _pageReferences)
            {
                if (pageRef.Value.Offset > offset)
                {
                    break;
                }
                returnRef = pageRef.Value;
            }

            return returnRef;
        }

        long calculateCurrentReferenceOffset(PageReference pageReference, long pageToRead)
        {
            long currentReferenceOffset = 0;

            // Check if pageToRead is one more than currentPage
            if (pageToRead > 1 && pageToRead == _currentPage + 1)
            {
                ++_currentPage;
                currentReferenceOffset = pageReference == null ? 0 : pageReference.Offset;
            }
            else
            {
                // If not, evaluate the offset to get there if we have a PageReference
                currentReferenceOffset = _docStartOffset;
                _currentPage = 1;
                _currentLine = 1;
                if (null != pageReference)
                {
                    currentReferenceOffset = pageReference.Offset;
                    _currentPage = pageReference.PageNumber;
                    _currentLine = pageReference.FirstLineNumber;
                }

                // Position the reader relative to the start of the document
                _currentOffset = currentReferenceOffset - _docStartOffset;
                _reader.Position = _currentOffset;
            }
            return currentReferenceOffset;
        }

        long createPageReference(long currentReferenceOffset)
        {
            long working = currentReferenceOffset;
            if (_createPageReferences)
            {
                // A reference is written for page 1 and then only after more than REFERENCE_OFFSET
                // bytes since the last one, which keeps stored references sparse. The condition is
                // checked before the page is read, so the offset is where the page starts.
                if (_currentPage == 1 || (_docStartOffset + _currentOffset - currentReferenceOffset) > REFERENCE_OFFSET)
                {
                    PageReference pageReference = null;
                    if (!_pageReferences.TryGetValue(_currentPage, out pageReference) )
                    {
                        pageReference = new PageReference();
                        pageReference.DocumentRevisionId = _docRendition.RevisionID;
                        pageReference.DocumentId = _docRendition.Document.ID;
                        pageReference.Offset = _currentOffset + _docStartOffset;
                        pageReference.FirstLineNumber = _currentLine;
                        pageReference.PageNumber = _currentPage;

                        // References always go into the in-memory cache; they are written to the
                        // database only if the document type asks for it.
                        if (_docRendition.Document.DocumentType.Options.StorePageReferences)
                        {
                            _dataAccess.Insert(pageReference);
                        }

                        _pageReferences.Add(_currentPage, pageReference);
                    }

                    working = pageReference.Offset;
                }
            }
            return working;
        }

        void loadPageReferences()
        {
            // Look for the page reference cache of this session
            PageReferenceCache pageReferenceCache = null;
            if (!_session.Cache.TryGetItem(CacheKey.PageReferenceCache, out pageReferenceCache))
            {
                object obj;
                _session.Cache.TryAddItem(
                    CacheKey.PageReferenceCache,
                    () =>
                    {
                        // Cache up to 20 documents of page references for as long as the session lives
                        return new PageReferenceCache(20);
                    }, out obj);

                pageReferenceCache = obj as PageReferenceCache;
            }

            // Load the references stored in the database, falling back to the session cache
            IList<PageReference> pageReferences = _dataAccess.GetReferencesForDocument
                    (_docRendition.Document.ID, _docRendition.RevisionID);

            // Database references take priority; the session cache is used only when the database
            // has none for this revision.
            if (pageReferences.Count == 0)
            {
                if (!pageReferenceCache.FindPageReferenceCacheItem(
                    _docRendition.Document.ID,
                    _docRendition.RevisionID,
                    out _pageReferences))
                {
                    _pageReferences = new PageReferenceCacheItem();
                }
            }
            else
            {
                _pageReferences = new PageReferenceCacheItem();
                foreach (PageReference reference in pageReferences)
                {
                    _pageReferences.Add(reference.PageNumber, reference);
                }
            }
            // Update the page reference cache to contain the reference data for this document
            // This is called regardless of whether we pulled the references out of the cache or not
            // because this refreshes the recently used queue in the cache.
            pageReferenceCache.AddOrReplacePageReferenceCacheItem(
                _docRendition.Document.ID,
                _docRendition.RevisionID,
                _pageReferences)
            ;
        }

        char[] readToPage(PageReference pageReference, long pageToRead, bool onlyCalculateLineInformation, out int pageLength)
        {
            long currentReferenceOffset = calculateCurrentReferenceOffset(pageReference, pageToRead);
            bool startParsing = false;
            pageLength = 0;

            // Do the arith first to see what page we're trying to get to
            do
            {
                currentReferenceOffset = createPageReference(currentReferenceOffset);
                if (!onlyCalculateLineInformation && _currentPage == pageToRead)
                {
                    startParsing = true;
                }
                // _currentOffset grows by the bytes actually read, including skipped header and
                // footer lines, so the reference offsets stay true positions in the stream.
                _currentOffset += readPage(_currentPage, startParsing, true, out pageLength);
                _currentPage++;
            } while (_currentPage <= pageToRead && !HasParsedEntireFile);

            // This will account for the one extra page we read to
            // account for the overlap of what we need to scan in the
            // next search
            _currentPage--;

            if (HasParsedEntireFile)
            {
                _pageCount = _currentPage;
            }

            // The buffer is returned only for the requested page; a count-only scan returns null.
            return startParsing ? _pageBuffer : null;
        }

        /// <summary> Returns the number of characters in the given line buffer, ignoring trailing terminating control characters. </summary>
        public static int GetLineLengthWithoutControlCharacters(char[] line, int initialLength)
        {
            if (initialLength > 0)
            {
                int index = initialLength - 1;
                char currChar = line[index];
                // Remove any \n, \r, ^L, or null characters at the end as they are insignificant.
                while (index > 0 && ('\r' == currChar || '\f' == currChar || '\n' == currChar || (char)0 == currChar || (char)0xffff == currChar))
                {
                    currChar = line[--index];
                }
                if (currChar != '\r' && currChar != '\f' && currChar != '\n' && currChar != (char)0 && currChar != (char)0xffff)
                {
                    initialLength = index + 1;
                }
                else
                {
                    initialLength = index;
                }
            }
            return initialLength;
        }

        /// <summary> Gets the character size of the given character with the current font settings. </summary>
        private System.Drawing.Size calculateCharacterSize(char c)
        {
            System.Drawing.Size charSize;
            if (!_charWidthDictionary.TryGetValue(c, out charSize))
            {
                try
                {
                    if (_hdc == IntPtr.Zero)
                    {
                        _hdc = Drawing.GDI32.CreateCompatibleDC(IntPtr.Zero);
                        if (_hdc == IntPtr.Zero)
                        {
                            throw new Drawing.GDIException("Failed to create compatible device context.");
                        }

                        // GetCharSize has trouble with italics, so turn the italic information off for now.
                        _newFont = FontSettings.GenerateHFont(_fontSetting, _hdc, 96, true);
                        _originalFont = Drawing.GDI32.SelectObject(_hdc, _newFont);
                        _fontSizePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(System.Drawing.Size)));
                    }

                    // The builder holds exactly one character at a time; it is cleared after each
                    // measurement.
                    _charBuilder.Insert(0, c);

                    if (!Drawing.GDI32.GetCharSize(_hdc, _charBuilder, 1, _fontSizePtr))
                    {
                        throw new Drawing.GDIException("Unable to obtain text size.");
                    }

                    _charBuilder.Clear();
                    charSize = (System.Drawing.Size)Marshal.PtrToStructure(_fontSizePtr, typeof(System.Drawing.Size));

                    _charWidthDictionary.Add(c, charSize);
                }
                catch { }
            }
            return charSize;
        }

        /// <summary>
        /// Takes a line and inserts it into the outBuffer. This will make any
        /// modifications based on what type of line termination, and what
        /// processing is required.
        /// </summary>
        /// <param name="line">The line to process.</param>
        /// <param name="lineLength">The length of the line</param>
        /// <param name="terminatingChar">The character that terminated the line.</param>
        /// <param name="outBuffer">Where we're storing the new line.</param>
        /// <param name="offset">The index to insert the line at. This will be updated to the next index after the insert.</param>
        private void processLine(char[] line, int lineLength, char terminatingChar,
                                 bool preserveFormFeeds, bool convertSpaceToTab, long spaceToTabCount, bool makeOneParagraph,
                                 PageSectionExtent pageSectionExtent,
                                 ref char[] outBuffer, ref int offset)
        {
            if (null == line)
            {
                return;
            }

            if (lineLength > 0)
            {
                lineLength = GetLineLengthWithoutControlCharacters(line, lineLength);

                // Make sure the buffer has is big enough, add 2 for every possible transform we need to make.
                while (lineLength + offset + 2 > outBuffer.Length)
                {
                    outBuffer = ArrayUtility.ResizeBuffer(outBuffer);
                }

                // Convert the space to the character count
                if (convertSpaceToTab && (spaceToTabCount > 0))
                {
                    // Runs before the page section clipping, so clipping uses the post-conversion
                    // column positions.
                    line = convertSpacesToTabs(line, ref lineLength, spaceToTabCount);
                }

                int lineStartIndex = 0;
                // Row extents are handled line by line in
                // doesLineFallOutsideProcessingConstraints; only column or mixed extents clip
                // horizontally.
                if (pageSectionExtent != null && pageSectionExtent.ExtentType != PageSectionExtent.Type.Row)
                {
                    long currentTotalWidth = 0;

                    int? pageSectionStartIndex = null;
                    int? pageSectionEndIndex = null;
                    long pageSectionX = pageSectionExtent.X;
                    long pageSectionEndX = pageSectionExtent.X + pageSectionExtent.Width;

                    for (int lineIndex = 0; lineIndex < lineLength; lineIndex++)
                    {
                        // Exit the loop if the start and end index are already found
                        if ((pageSectionStartIndex != null) && (pageSectionEndIndex != null))
                        {
                            break;
                        }

                        Size charSize = calculateCharacterSize(line[lineIndex]);
                        currentTotalWidth += charSize.Width;

                        // Set the page section start index to the index of the character where the page section
                        // can contain part or all of the character
                        if ((pageSectionStartIndex == null) && (currentTotalWidth >= pageSectionX))
                        {
                            pageSectionStartIndex = lineIndex;
                        }

                        // Set the page section end index once the page section can no longer contain the
                        // current character at all
                        if ((pageSectionEndIndex == null) && (currentTotalWidth > pageSectionEndX))
                        {
                            int currentIndex = lineIndex;
                            // This stores a length counted from the start index, not an index. It
                            // stays null if the end is passed before any start was found.
                            pageSectionEndIndex = (pageSectionStartIndex == null) ? null : (int?)(currentIndex - pageSectionStartIndex.Value + 1);
                        }
                    }

                    // If there is no page section start index, then the characters on this line are entirely
                    // outside of the defined page section
                    if (pageSectionStartIndex == null)
                    {
                        lineLength = 0;
                    }
                    else
                    {
                        lineStartIndex = pageSectionStartIndex.Value;

                        // The page section extent's X and width define the starting X location and width of
                        // all page sections on the page/column
                        // So if the end index hasn't been set it means that we didn't hit a character on this
                        // line whose width passed the page section's X + width which means that the entire
                        // line from the start index to the end of the line (line length - start index).
                        if (pageSectionEndIndex != null)
                        {
                            lineLength = pageSectionEndIndex.Value;
                        }
                        else
                        {
                            lineLength -= lineStartIndex;
                        }
                    }
                }

                // Copy the line
                if (lineLength > 0)
                {
                    Array.Copy(line, lineStartIndex, outBuffer, offset, lineLength);
                    offset += lineLength;
                }
            }

            // Make sure there is room for the terminator.
            while (offset + 2 > outBuffer.Length)
            {
                outBuffer = ArrayUtility.ResizeBuffer(outBuffer);
            }

            if (!makeOneParagraph)
            {
                // Add the terminator.
                if (terminatingChar == '\n')
                {
                    outBuffer[offset++] = '\r';
                    outBuffer[offset++] = '\n';
                }
                else if (terminatingChar == '\f')
                {
                    if (preserveFormFeeds)
                    {
                        outBuffer[offset++] = '\f';
                    }
                    else
                    {
                        outBuffer[offset++] = '\r';
                        outBuffer[offset++] = '\n';
                    }
                }
                else if (terminatingChar == (char)0xffff) // EOF
                {
                    outBuffer[offset++] = '\r';
                    outBuffer[offset++] = '\n';
                }
                else
                {
                    outBuffer[offset++] = terminatingChar;
                }
            }
            else
            {
                // In one-paragraph mode every line ending becomes a single space, so the whole
                // page comes out as one line.
                outBuffer[offset++] = ' ';
            }
        }

        /// <summary> Converts the spaces in inputLine into tabs and updates the number of chars in the line. </summary>
        /// <param name="inputLine">A char array that is treated as an output buffer.</param>
        /// <param name="lineLength">The length of the line being operated on inside inputLine.</param>
        /// <param name="spaceToTabCount">The number of spaces to collapse into one tab.</param>
        /// <returns>The line with the spaces converted.</returns>
        private static char[] convertSpacesToTabs(char[] inputLine, ref int lineLength, long spaceToTabCount)
        {
            long spaceCount = 0;
            int iOut = 0;

            for (int iIn = 0; iIn < lineLength; iIn++)
            {
                if (' ' == inputLine[iIn])
                {
                    ++spaceCount;
                }
                else
                {
                    if (0 != spaceCount)
                    {
                        while (spaceCount-- > 0)
                        {
                            inputLine[iOut++] = ' ';
                        }
                        spaceCount = 0;
                    }
                    inputLine[iOut++] = inputLine[iIn];
                }
                if (spaceCount == spaceToTabCount)
                {
                    spaceCount = 0;
                    inputLine[iOut++] = '\t';
                }
            }

            if (0 != spaceCount)
            {
                while (spaceCount-- > 0)
                {
                    inputLine[iOut++] = ' ';
                }
                spaceCount = 0;
            }

            lineLength = iOut;
            return inputLine;
        }


        /// <summary>
        /// Handles masks that restrict text.
        /// </summary>
        /// <param name="line">Line to mask.</param>
        /// <param name="lineLength">Length of the line in characters.</param>
        /// <param name="masks">List of masks to be created.</param>
        private static void applyTextMasks(char[] line, int lineLength, TextMaskList masks)
        {
            foreach (TextMask mask in masks)
            {
                // Make sure this mask is visible.
                if (mask.StartColumn <= lineLength)
                {
                    // Columns are one-based and inclusive; the loop converts to zero-based indexes
                    // and stops at the end of the line.
                    for (long columnador = mask.StartColumn - 1; columnador <= mask.EndColumn - 1; columnador++)
                    {
                        // Exit immediately if we've run past the end of the line line.
                        if (columnador >= lineLength)
                        {
                            break;
                        }

                        // Mask all characters, except white space.
                        if (!char.IsWhiteSpace(line[columnador]))
                        {
                            line[columnador] = mask.MaskChar;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Read in what we think is a page. Return the number of
        /// characters read.
        /// </summary>
        /// <param name="parseFile">Whether the parser is ready to store the file.</param>
        /// <param name="processLines">Whether the parser should process the lines.</param>
        /// <returns>Number of characters read.</returns>
        private long readPage(long pageNumber, bool parseFile, bool processLines, out int pageLength)
        {
            pageLength = 0;
            if (AutonomyFullTextProperties != null)
            {
                // The header is generated with a zero-based page number.
                char[] headerLine = AutonomyFullTextProperties.GenerateAutonomyHeaderForPage(pageNumber - 1);
                processLine(headerLine, headerLine.Length, '\n', false, false, 0, false, null, ref _pageBuffer, ref pageLength);
            }

            _linesInPage = 0;
            _maxCharactersPerLine = 0;

            int characterLineLength = 0;
            char[] characterLine = null;
            int lineBytesRead = 0;
            long pageLengthInBytes = 0;
            char lineTerminatingChar = '\0';

            // In form feed mode the line limit is ignored and only a form feed or the end of the
            // stream ends a page.
            while ((_linesInPage < _linesPerPage || UseFormFeedsForPageCalculations)
                && null != (characterLine = _reader.ReadLine(Decompress && parseFile, out characterLineLength, out lineBytesRead, out lineTerminatingChar)))
            {
                _maxCharactersPerLine = Math.Max(_maxCharactersPerLine, characterLineLength);
                pageLengthInBytes += lineBytesRead;

                _linesInPage++;

                // Lines that are skipped still count toward the page's line total and byte length,
                // so page boundaries do not move when headers or sections are removed.
                if (doesLineFallOutsideProcessingConstraints())
                {
                    // A form feed on a skipped line must still end the page.
                    if (lineTerminatingChar == '\f')
                    {
                        break;
                    }

                    continue;
                }

                if (parseFile)
                {
                    if (0 != TextMasks.Count)
                    {
                        applyTextMasks(characterLine, characterLineLength, TextMasks);
                    }
                    // With masks present the line goes through processLine even when processLines
                    // is false.
                    if (processLines || 0 != TextMasks.Count)
                    {
                        processLine(characterLine, characterLineLength, lineTerminatingChar,
                            PreserveFormFeeds, ConvertSpaceToTab, SpaceToTabCount, MakeOneParagraph, _pageSectionExtent, ref _pageBuffer, ref pageLength);
                    }

                    fireTextLineParsed(_reader.State, _linesInPage, pageNumber);
                }

                if (lineTerminatingChar == '\f')
                {
                    break;
                }
            }

            if (AutonomyFullTextProperties != null)
            {
                char[] footerLine = AutonomyFullTextProperties.GenerateAutonomyFooter();
                processLine(footerLine, footerLine.Length, '\n', false, false, 0, false, null, ref _pageBuffer, ref pageLength);
            }

            _firstLineInPage = _currentLine;
            _currentLine += _linesInPage;
            _lastLineInPage = _currentLine;

            if (characterLine == null && !HasParsedEntireFile)
            {
                // If we broke out of the above while due to the full text constraints
                // we need to increment the currentpage so that this doesn't break.
                _currentPage = pageNumber;
            }

            return pageLengthInBytes;
        }

        private long GetPageSectionStartLine()
        {
            // Converts the section's Y pixel position into a one-based line number. Example: Y=32
            // with 16 px lines gives line 3.
            return (long)Math.Round((double)_pageSectionExtent.Y / (double)_defaultCharSize.Height + 1,
                MidpointRounding.AwayFromZero);
        }

        private long GetPageSectionEndLine()
        {
            return (long)((_pageSectionExtent.Y + _pageSectionExtent.Height) / (double)_defaultCharSize.Height + 1);
        }

        private bool doesLineFallOutsideProcessingConstraints()
        {
            if (
                (_pageSectionExtent != null 
                    && _pageSectionExtent.ExtentType != PageSectionExtent.Type.Column
                    && (_linesInPage < GetPageSectionStartLine() || _linesInPage > GetPageSectionEndLine())
                )
                // Remove Header
                ||
                ((RemoveHeaderLine && _linesInPage <= HeaderLineCount) ||
                // Remove Footer
                (RemoveFooterLine && _linesInPage > (_linesPerPage - FooterLineCount)))
                )
            {
                return true;
            }

            return false;
        }

        private void fireTextLineParsed(
            Meldanix.Core.IO.StreamReaderEx.CurrentState state,
            long lineNumberInPage,
            long pageNumber
        )
        {
            if (null != TextLineParsed)
            {
                TextLineParsedArgs args = new TextLineParsedArgs();

                args.CharacterLine = state.LineAsCharacters;
                args.CharacterLineLength = state.CharacterLineLength;
                args.ByteLine = state.LineAsBytes;
                args.ByteLineLength = state.ByteLineLength;
                args.Page = pageNumber;
                args.LineNumber = lineNumberInPage;

                TextLineParsed(args);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Close the reader and the stream.
                    if (null != _reader)
                    {
                        _reader.Dispose();
                        if (_stream != null)
                            _stream.Dispose();
                    }

                    if (_fontSizePtr != IntPtr.Zero)
                    {
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(_fontSizePtr);
                        _fontSizePtr = IntPtr.Zero;
                    }

                    if (_newFont != IntPtr.Zero)
                    {
                        // Old font must be selected before deleting new font
                        if (_originalFont != IntPtr.Zero && _hdc != IntPtr.Zero)
                        {
                            Drawing.GDI32.SelectObject(_hdc, _originalFont);
                        }

                        bool result = Drawing.GDI32.DeleteObject(_newFont);
                        if (result)
                        {
                            _newFont = IntPtr.Zero;
                        }
                    }

                    if (_hdc != IntPtr.Zero)
                    {
                        bool result = Drawing.GDI32.DeleteDC(_hdc);
                        if (result)
                        {
                            _hdc = IntPtr.Zero;
                        }
                    }
                }

                _isDisposed = true;
            }
        }

        public void SetHeaderFooterLineCount(string dataSource, long docTypeID, long docTypeRevisionID, long institution)
        {
            DocumentTypeExtensionHandler DTEH = DocumentTypeExtensionHandler.GetDocumentTypeExtensionHandler(dataSource);

            List<DocumentTypeExtensionHandler.DoctypeRevision> hfInfo
                = DTEH.GetExtensionInfo<DocumentTypeExtensionHandler.DoctypeRevision>(docTypeID, docTypeRevisionID, institution);

            // Only the first revision record is used; with no records both counts are reset to
            // zero.
            if (hfInfo.Count > 0)
            {
                HeaderLineCount = hfInfo[0].HeaderLines;
                FooterLineCount = hfInfo[0].FooterLines;
            }
            else
            {
                HeaderLineCount = 0;
                FooterLineCount = 0;
            }
        }
    }
}
