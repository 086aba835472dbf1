using System.Text;
using Meldanix.Core.Compression;

namespace Meldanix.Core.Text
{
    /// <summary>
    /// Meldanix.Core.Text.Old declares a delegate with the same name and signature. They are
    /// distinct types, so an instance of one can't be assigned to the other, though one handler
    /// method fits both.
    /// </summary>
    public delegate void TextLineParsed(TextLineParsedArgs e);

    /// <summary>
    /// Header and footer line counts can be set as properties or through SetHeaderFooterLineCount.
    /// Page reads return a char array with a separate length, and a line event passes its length in
    /// the args.
    /// </summary>
    public interface ITextDocumentParser
    {
        /// <summary>
        /// Indicates whether the parser found the first search
        /// </summary>
        bool AndSearch { get; set; }
        /// <summary>
        /// Indicates whether the parser found the first search
        /// </summary>
        bool FoundFirst { get; set; }
        /// <summary>
        /// Indicates whether the parser found the second search, if applicable
        /// </summary>
        bool FoundSecond { get; set; }
        /// <summary>
        /// Indicates whether the parser is executing with options to remove form feeds
        /// </summary>
        bool MakeOneParagraph { get; set; }
        /// <summary>
        /// Indicates whether the parser is executing with options to preserve form feeds
        /// </summary>
        bool PreserveFormFeeds { get; set; }
        /// <summary>
        /// Indicates whether the parser has valid header lines
        /// </summary>
        bool RemoveHeaderLine { get; set; }
        /// <summary>
        /// Indicates whether the parser has valid footer lines
        /// </summary>
        bool RemoveFooterLine { get; set; }
        /// <summary>
        /// Indicates whether the associated text is compressed
        /// -- for temp files, set this value explicitly
        /// -- for text files associated with documents, this should be pulled from the database (default is checked, if a value is not set)
        /// </summary>
        bool Decompress { get; set; }
        /// <summary>
        /// Gets the _pageSectionExtent. Holds information about a page section and where the document stops.
        /// </summary>
        PageSectionExtent PageSectionExtent { get; set; }
        /// <summary>
        /// Indicates whether this parser has parsed every line in the source text
        /// </summary>
        bool HasParsedEntireFile { get; }
        /// <summary>
        /// The starting page for this parser
        /// </summary>
        long StartPage { get; set; }
        /// <summary>
        /// Returns first line number in the current 
        /// </summary>
        long FirstLineInPage { get; }

        /// <summary>
        /// Read-only, unlike the settable StartPage.
        /// </summary>
        long CurrentPage { get; }
        /// <summary>
        /// Indicates whether the parser should convert spaces to tabs (useful when parsing DOS text files)
        /// -- a must if SpaceToTabCount is greater than 0
        /// </summary>
        bool ConvertSpaceToTab { get; set; }
        /// <summary>
        /// The number of spaces to equal a single tab (when parsing DOS text files)
        /// </summary>
        long SpaceToTabCount { get; set; }
        /// <summary>
        /// The number of header lines, if they exist
        /// </summary>
        long HeaderLineCount { get; set; }
        /// <summary>
        /// The mumber of footer lines, if they exist
        /// </summary>
        long FooterLineCount { get; set; }
        /// <summary>
        /// Total number of pages that this file contains
        /// </summary>
        long PageCount { get; }
        /// <summary>
        /// Returns last line number in the current page
        /// </summary>
        long LastLineInPage { get; }
        /// <summary>
        /// Gets the number of lines in the current page
        /// </summary>
        long LinesInPage { get; }
        /// <summary>
        /// Parsing a text file looking for page search criteria
        /// </summary>
        /// <param name="pageNumber">the current page number</param>
        /// <param name="pagesToScan">number of pages to parse -- only 1 is the only valid supported value, at this point</param>
        /// <returns>number of lines to push data out, starting on the next line</returns>
        long ScanPagesForTextSearch(long pageNumber, long pagesToScan);
        /// <summary>
        /// Gets the first and last line numbers in a given page
        /// </summary>
        /// <param name="page">desired page to get line num info for</param>
        /// <param name="firstLineInPage">out as first line</param>
        /// <param name="lastLineInPage">out as last line</param>
        /// <returns>As defined for a parser, status 0 is success, and all others is an error</returns>
        int GetFirstAndLastLineNumbersInPage(long page, out long firstLineInPage, out long lastLineInPage);

        /// <summary>
        /// Optional -- Set by an external client to cleanup invalid characters passed to AFT
        /// </summary>
        AutonomyFullTextProperties AutonomyFullTextProperties { get; set; }

        /// <summary>
        /// Grabs the text associated with with file
        /// </summary>
        /// <param name="pageNumber">page number to get</param>
        /// <param name="throwOnPageNotFound">do you want to throw an exception on a request for a page not matched</param>
        /// <param name="pageLength">length of page</param>
        /// <returns>null if nothing is there, throws an exception if throwOnPageNotFound is true, otherwise returns a char[] object</returns>
        char[] GetPage(long pageNumber, bool throwOnPageNotFound, out int pageLength);
        /// <summary>
        /// Gets the encoding type for the text document being parsed
        /// </summary>
        Encoding CurrentEncoding { get; }
        /// <summary>
        /// Gets the compression agent type
        /// </summary>
        CompressionAgent CompressionAgentType { get; }

        /// <summary>
        /// Event that fires when a line is parsed
        /// </summary>
        /// <remarks>
        /// The returned string may not be null terminated and a length value is assigned in the args paramter
        /// </remarks>
        event TextLineParsed TextLineParsed;

        /// <summary>
        /// C# requires all three out values to be assigned on every normal return, so they are
        /// defined even when the string is empty.
        /// </summary>
        string GetPageRelativeCoordinatesForColumnIndex(IColumnIndexRecord cir, out long pageNumber, out long lineNumberInPage, out long column);

        /// <summary>
        /// Takes a data source name plus document type, revision and institution, as a way to fill
        /// the header and footer counts without setting HeaderLineCount and FooterLineCount
        /// directly.
        /// </summary>
        void SetHeaderFooterLineCount(string dataSource, long docTypeID, long docTypeRevisionID, long institution);

        /// <summary>
        /// Dispose is declared here rather than inherited from IDisposable, so a using statement
        /// won't accept an ITextDocumentParser. Call Dispose in a finally block.
        /// </summary>
        void Dispose();
    }
}
