/*
 * Edits a Wordprocessing document opened from a stream, in place. It finds and replaces
 * angle-bracket tags, removes tag pairs together with their content, reads tag attributes, and
 * adds bookmarks and hyperlink fields. It also clones tables and fills content controls. Word
 * often splits one visible string across several Text nodes, so each search joins the node texts
 * into one string, matches against it, and maps the match offsets back to node indexes before
 * trimming the boundary nodes. OpenDocument must run before any member that reads _document, and
 * CloseDocument saves and resets that state. _currentParagraph and _currentTable form an insertion
 * cursor that InsertTable advances and CleanTable repairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.IO;
using System.IO.Packaging;
using System.Text;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;

using Meldanix;
using Meldanix.Logging;
using Meldanix.Localization;

namespace Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration
{
    // The Wordprocessing Text element; Meldanix.Core.Text, a namespace, would hide it otherwise.
    using Text = DocumentFormat.OpenXml.Wordprocessing.Text;

    /// <summary>
    /// Holds one open document at a time. Dispose(true) disposes only the WordprocessingDocument;
    /// CloseDocument also closes the Package and clears the cursor paragraph.
    /// </summary>
    public class OpenXML : IDisposable
    {
        #region Constants
        private const char SPACE_CHAR = ' ';
        private const string SPACE = " ";
        private const string QUOTE = "\"";

        private const string LESSTHAN = "<";

        /// <summary>
        /// These are the line separators for multi-line values; with both in the split list, "a\nb"
        /// and "a\r\nb" each yield the two lines "a" and "b".
        /// </summary>
        private const string LINEFEED = "\n";
        private const string CARRIAGERETURNLINEFEED = "\r\n";
        private const string GREATERTHAN = ">";

        /// <summary>
        /// Name of the bookmark that Remove_GoBackBookmark strips when a document is opened.
        /// </summary>
        private const string BOOKMARK_GOBACK = "_GoBack";

        /// <summary>
        /// Format strings: for "if", TAG gives "&lt;if&gt;", TAG_END gives "&lt;/if&gt;" and
        /// TAG_PARENTHESIS gives "(if)".
        /// </summary>
        private const string TAG = LESSTHAN + @"{0}" + GREATERTHAN;
        private const string TAG_END = LESSTHAN + @"/{0}" + GREATERTHAN;
        private const string TAG_PARENTHESIS = @"({0})";

        /// <summary>
        /// Opening-tag pattern for an already escaped name, attributes included; with "item" it
        /// matches "&lt;item id="1"&gt;" and also "&lt;items&gt;", because nothing has to follow
        /// the name.
        /// </summary>
        private const string TAG_REGEX = LESSTHAN + @"{0}[^>]*" + GREATERTHAN;
        /// <summary>
        /// Matches any tag-shaped text: a "&lt;" not followed by a space, "&lt;" or "&gt;", then
        /// the shortest run up to "&gt;". "&lt;b&gt;" and "&lt;/b&gt;" match, but the "&lt; " in "a
        /// &lt; b" does not.
        /// </summary>
        private const string TAG_GENERIC_REGEX = LESSTHAN + @"[^ ><][^>]*?" + GREATERTHAN;

        /// <summary>
        /// CheckToRemoveExtraSpace prepends or appends this pattern to widen a match by one space.
        /// </summary>
        private const string REGEX_SINGLESPACE = @"[ ]";
        /// <summary>
        /// CleanParagraph uses this to spot text made only of spaces, such as "   ".
        /// </summary>
        private const string REGEX_STRINGOFALLSPACES = @"^[ ]+$";

        /// <summary>
        /// Style id that Word gives to placeholder runs in content controls;
        /// ReplaceContentControlText strips it after filling the control.
        /// </summary>
        private const string PLACEHOLDER_TEXT_STYLE = "PlaceholderText";
        #endregion Constants

        #region Members
        private Boolean _isDisposed;
        /// <summary>
        /// Package opened read-write over the caller's stream; closed in CloseDocument.
        /// </summary>
        private Package _documentPackage = null;
        private WordprocessingDocument _wordDoc = null;
        /// <summary>
        /// True from a successful OpenDocument until CloseDocument.
        /// </summary>
        private Boolean _isDocumentOpen;
        private MainDocumentPart _document;
        /// <summary>
        /// Insertion anchor for InsertTable when no table is current. OpenDocument sets it to the
        /// document's last paragraph.
        /// </summary>
        private Paragraph _currentParagraph;
        /// <summary>
        /// Most recently inserted table. InsertTable puts the next table after it, so repeated
        /// calls stack tables in order.
        /// </summary>
        private Table _currentTable;
        #endregion Members

        #region Structs
        /// <summary>
        /// A start/end pair joined on matching Id; GetAllValidBookmarks builds these and
        /// AddHyperlink consumes them.
        /// </summary>
        public struct Bookmark
        {
            public BookmarkStart Start;
            public BookmarkEnd End;
        }

        /// <summary>
        /// Snapshot of one structured document tag. ContentRun holds inline content and
        /// ContentBlock holds block content; GetAllContentControls fills each with the first one
        /// found, so usually one of them is null. Title and Tag are empty strings when the control
        /// has none.
        /// </summary>
        public struct ContentControl
        {
            public SdtElement Element;
            public SdtContentRun ContentRun;
            public SdtContentBlock ContentBlock;
            public String Title;
            public String Tag;
        }
        #endregion Structs

        #region Enums
        /// <summary>
        /// Sibling direction used by GetNextNode and the node-removal helpers.
        /// </summary>
        private enum Direction
        {
            Previous,
            Next
        }
        #endregion Enums

        #region Constructor
        /// <summary>
        /// Opens nothing; OpenDocument must be called before any member that reads _document.
        /// </summary>
        public OpenXML()
        {
        }

        /// <summary>
        /// The finalizer calls Dispose(false), which only sets the disposed flag and touches no
        /// managed objects.
        /// </summary>
        ~OpenXML()
        {
            Dispose(false);
        }
        #endregion Constructor

        #region Public Methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// Idempotent: a second call sees _isDisposed and does nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    if (this._wordDoc != null)
                    {
                        this._wordDoc.Dispose();
                        this._wordDoc = null;
                    }
                }
                this._isDisposed = true;
            }
        }
        #endregion Protected Methods

        #region Properties

        /// <summary>
        /// Lazy query over the body, including tables nested inside cells. It needs an open
        /// document.
        /// </summary>
        public IEnumerable<Table> AllTables { get { return this._document.Document.Body.Descendants<Table>(); } }

        public Paragraph CurrentParagraph
        {
            get { return this._currentParagraph; }
            set { this._currentParagraph = value; }
        }

        public Table CurrentTable
        {
            get { return this._currentTable; }
            set { this._currentTable = value; }
        }

        public Boolean IsDocumentOpen { get { return this._isDocumentOpen; } }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Builds a minimal one-paragraph document in memory. The caller owns the returned stream.
        /// </summary>
        public static Stream CreatePlaceholderWordDocument(String textToDisplayInBody)
        {
            Stream stream = new MemoryStream();
            using (WordprocessingDocument wordprocessingDocument = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document))
            {
                MainDocumentPart mainPart = wordprocessingDocument.AddMainDocumentPart();
                mainPart.Document = new DocumentFormat.OpenXml.Wordprocessing.Document();
                // Body, paragraph, run and text are chained because each AppendChild returns the
                // appended child.
                mainPart.Document.AppendChild(new Body())
                    .AppendChild(new Paragraph())
                    .AppendChild(new Run())
                    .AppendChild(new Text(textToDisplayInBody));
            }
            // Disposing the WordprocessingDocument wrote the package into the stream, so the
            // stream is rewound for the caller to read from the start.
            stream.Seek(0, SeekOrigin.Begin);

            return stream;
        }

        /// <summary>
        /// Edits are made to the in-memory DOM and reach the stream only when CloseDocument saves.
        /// Last() requires the document to contain at least one paragraph.
        /// </summary>
        public void OpenDocument(MemoryStream stream)
        {
            this._documentPackage = Package.Open(stream, FileMode.Open, FileAccess.ReadWrite);
            this._wordDoc = WordprocessingDocument.Open(this._documentPackage);
            this._isDocumentOpen = true;
            this._document = this._wordDoc.MainDocumentPart;
            this._currentParagraph = this._document.Document.Descendants<Paragraph>().Last();

            // Proofing-error markers are removed from the whole main document before any tag
            // search or run surgery.
            this._document.Document.Descendants<ProofError>().ToList().ForEach(i => i.Remove());
            // Only the main document part is searched for the _GoBack bookmark, not headers or
            // footers.
            Remove_GoBackBookmark(this._document);
        }

        /// <summary>
        /// Saves the main document part, then closes the document and package. The finally block
        /// clears the open flag, the cursor paragraph and the part references even when saving
        /// throws.
        /// </summary>
        public void CloseDocument()
        {
            try
            {
                if (this._isDocumentOpen)
                {
                    if (this._wordDoc != null)
                    {
                        // remove empty runs as they get printed sometimes, and cause weird spacing issues
                        this._document.Document.Descendants<Run>()
                            .Where(r => r.ChildElements.Count == 1 && r.FirstChild is RunProperties)
                            .ToList()
                            .ForEach(i => i.Remove());

                        // Save must come before Close so the edited DOM is written into the part
                        // before the package is closed.
                        this._document.Document.Save();
                        this._wordDoc.Close();
                        this._wordDoc.Dispose();
                    }

                    if (this._documentPackage != null)
                    {
                        this._documentPackage.Close();
                    }

                    this._wordDoc = null;
                    this._documentPackage = null;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs on success and on failure, so the instance reports not-open afterwards
                // either way.
                this._isDocumentOpen = false;
                this._currentParagraph = null;
                this._wordDoc = null;
                this._documentPackage = null;
                this._document = null;
            }
        }

        public long GetPageCount()
        {
            throw new NotImplementedException("Get Page Count");
        }

        /// <summary>
        /// The bookmark spans the whole run that holds textNode. The id is one more than the
        /// highest numeric bookmark id in the document.
        /// </summary>
        public void AddBookmark(Text textNode, String bookmarkName)
        {
            // Scans bookmark starts in the headers, the main document and the footers and keeps
            // the largest numeric id; ids that don't parse are ignored. For ids "0", "3" and "x"
            // the maximum is 3, so the new bookmark gets id "4".
            Int32 maxBookmarkId = 0;
            foreach (BookmarkStart existingBookmark in GetAllElementsOfType<BookmarkStart>())
            {
                Int32 existingId;
                if (existingBookmark.Id != null &&
                    Int32.TryParse(existingBookmark.Id.Value, out existingId) &&
                    existingId > maxBookmarkId)
                {
                    maxBookmarkId = existingId;
                }
            }
            String bookmarkID = (maxBookmarkId + 1).ToString();

            // add bookmark start element
            textNode.Parent.InsertBeforeSelf(new BookmarkStart()
            {
                Name = bookmarkName,
                Id = bookmarkID
            });

            // add bookmark end element
            textNode.Parent.InsertAfterSelf(new BookmarkEnd()
            {
                Id = bookmarkID
            });
        }

        /// <summary>
        /// Turns the bookmarked range into a complex HYPERLINK field. The result is start bookmark,
        /// begin run, instruction run, separate run, the original runs, end run, end bookmark.
        /// </summary>
        public void AddHyperlink(Bookmark bookmark, String url, Boolean underline = false, String color = null)
        {
            // Formatting runs before the field runs are inserted means only the original content
            // gets the Hyperlink style.
            FormatHyperlinkRuns(bookmark.Start, bookmark.End, underline, color);

            Run firstRun = bookmark.Start.InsertAfterSelf(new Run());

            firstRun.AppendChild(new FieldChar { FieldCharType = FieldCharValues.Begin });

            Run secondRun = firstRun.InsertAfterSelf(new Run());

            FieldCode fieldCode = new FieldCode();
            // The url is put between the quotes exactly as given.
            fieldCode.Text = " HYPERLINK \"" + url + "\" ";
            // The instruction text starts and ends with a space, so xml:space must be preserve for
            // those spaces to survive.
            fieldCode.Space = SpaceProcessingModeValues.Preserve;
            
            secondRun.AppendChild(fieldCode);
            
            // The separate marker splits the field instruction from the displayed result, which is
            // the runs already inside the bookmark.
            secondRun.InsertAfterSelf(new Run()).AppendChild(new FieldChar()
            {
                FieldCharType = FieldCharValues.Separate
            });

            // Inserted directly before the end bookmark, so the field result spans every original
            // run between the two bookmarks.
            bookmark.End.InsertBeforeSelf(new Run()).AppendChild(new FieldChar()
            {
                FieldCharType = FieldCharValues.End
            });
        }

        /// <summary>
        /// Builds a detached one-row, one-cell table whose text is the
        /// STR_AM_WARNING_MISSING_TABLE_DEFINITION string formatted with tableTypeName. The caller
        /// must insert it.
        /// </summary>
        public Table CreateEmptyTable(String tableTypeName)
        {
            Table newTable = new Table();

            newTable.AppendChild(new TableRow())
                .AppendChild(new TableCell())
                .AppendChild(new Paragraph())
                .AppendChild(new Run())
                .AppendChild(new Text(String.Format(Strings.GetString("STR_AM_WARNING_MISSING_TABLE_DEFINITION"), tableTypeName)));

            return newTable;
        }

        /// <summary>
        /// Returns the first element whose text matches, ignoring case, in this order: body
        /// paragraphs, then body tables, then header paragraphs, then footer paragraphs. Returns
        /// null when nothing matches. With onlyLookInParagraphs set, only body paragraphs are
        /// searched.
        /// </summary>
        public OpenXmlElement FindText(String text, Boolean onlyLookInParagraphs = false, Boolean regExp = false)
        {
            // Unless regExp is set, the text is escaped so characters such as "(" or "." match
            // literally.
            String searchText = regExp ? text : Regex.Escape(text);

            // Search for host paragraph
            OpenXmlElement resultNode = null;
            // Descendants includes paragraphs inside table cells. A table is therefore tried only
            // when no single body paragraph matches, for example when the text crosses from one
            // cell or paragraph into another.
            IEnumerable<Paragraph> paragraphs = this._document.Document.Body
                .Descendants<Paragraph>()
                .Where(p => Regex.IsMatch(p.InnerText, searchText, RegexOptions.IgnoreCase));
            if (paragraphs != null &&
                paragraphs.Count() > 0)
            {
                resultNode = paragraphs.First();
            }

            // Search for host table
            if (resultNode == null &&
                !onlyLookInParagraphs)
            {
                IEnumerable<Table> tables = this._document.Document.Body
                    .Descendants<Table>()
                    .Where(t => Regex.IsMatch(t.InnerText, searchText, RegexOptions.IgnoreCase));
                if (tables != null &&
                    tables.Count() > 0)
                {
                    resultNode = tables.First();
                }

                if (resultNode == null)
                {
                    // check header document sections
                    foreach (HeaderPart headerPart in this._document.HeaderParts)
                    {
                        // Headers are tried one part at a time, and the loop stops at the first
                        // part with a matching paragraph.
                        paragraphs = headerPart.RootElement
                            .Descendants<Paragraph>()
                            .Where(p => Regex.IsMatch(p.InnerText, searchText, RegexOptions.IgnoreCase));
                        if (paragraphs.Count() > 0)
                        {
                            resultNode = paragraphs.First();
                            break;
                        }
                    }

                    // check footer document sections
                    if (resultNode == null)
                    {
                        foreach (FooterPart footerPart in this._document.FooterParts)
                        {
                            paragraphs = footerPart.RootElement
                                .Descendants<Paragraph>()
                                .Where(p => Regex.IsMatch(p.InnerText, searchText, RegexOptions.IgnoreCase));
                            if (paragraphs.Count() > 0)
                            {
                                resultNode = paragraphs.First();
                                break;
                            }
                        }
                    }
                }
            }

            return resultNode;
        }

        /// <summary>
        /// Inserts a deep copy of tableToClone after the current table, or after the current
        /// paragraph when no table is current, and makes the copy current. The source table is
        /// never moved.
        /// </summary>
        public Table InsertTable(Table tableToClone,
            Int32 lineSpacingBefore = 0)
        {
            Table newTable = (Table)tableToClone.CloneNode(true);

            if (this._currentTable != null)
            {
                this._currentTable.InsertAfterSelf(newTable);
            }
            else
            {
                this._currentParagraph.InsertAfterSelf(newTable);
            }

            // insert spaces before table
            for (Int32 i = 0; i < lineSpacingBefore; i++)
            {
                newTable.InsertBeforeSelf(new Paragraph());
            }

            this._currentTable = newTable;

            return newTable;
        }

        /// <summary>
        /// Removes rows whose text is empty. If no rows are left, it also removes the table and the
        /// empty paragraphs directly above it, and moves the insertion cursor off the table. A null
        /// table is ignored.
        /// </summary>
        public void CleanTable(Table table)
        {
            // empty table, remove all
            if (table != null)
            {
                // Reverse() buffers the rows first, so removing rows inside the loop doesn't
                // disturb the enumeration. Rows of nested tables are included.
                foreach (TableRow tableRow in table.Descendants<TableRow>().Reverse())
                {
                    if (String.IsNullOrEmpty(tableRow.InnerText))
                    {
                        tableRow.Remove();
                    }
                }

                //If and after all the removal of the empty rows - there is no code left in the table remove the table
                if (table.Descendants<TableRow>().Count() == 0)
                {
                    //Removes empty paragraphs before table
                    OpenXmlElement previousElement = table.PreviousSibling();
                    // Walks upward over consecutive empty paragraphs and stops at the first
                    // paragraph with text or at any element that isn't a paragraph.
                    while (previousElement != null &&
                        previousElement is Paragraph)
                    {
                        if (String.IsNullOrEmpty(previousElement.InnerText))
                        {
                            previousElement.Remove();
                            previousElement = null;
                            // After a removal the table's new previous sibling is checked, so a
                            // stack of blank paragraphs is cleared one by one.
                            previousElement = table.PreviousSibling();
                        }
                        else
                        {
                            previousElement = null;
                        }
                    }

                    //If this table was being used as the current table - change the use back to the paragraph
                    if (this._currentTable == table)
                    {
                        // The cursor falls back to the nearest preceding sibling table, otherwise
                        // to the nearest preceding sibling paragraph.
                        this._currentTable = table.PreviousSibling<Table>();
                        if (this._currentTable == null)
                        {
                            this._currentParagraph = table.PreviousSibling<Paragraph>();
                        }
                    }

                    table.Remove();
                }
            }
        }

        /// <summary>
        /// Deletes every tag-shaped string (see TAG_GENERIC_REGEX) from body paragraphs, body
        /// tables, header and footer paragraphs, and finally the body as a whole. The text of the
        /// tags is removed, but the text between them stays.
        /// </summary>
        public void RemoveAllTags()
        {
            // get the text between tags for paragraphs
            foreach (Paragraph paragraph in this._document.Document.Body.Descendants<Paragraph>())
            {
                // Matches are collected from a snapshot of InnerText. Each ReplaceTagInNode call
                // removes every occurrence of that exact tag in the node, so later duplicate
                // matches simply find nothing.
                foreach (Match m in Regex.Matches(paragraph.InnerText, TAG_GENERIC_REGEX, RegexOptions.IgnoreCase))
                {
                    ReplaceTagInNode(paragraph, m.Value, String.Empty);
                }
            }

            // get all the text between tags
            foreach (Table table in this._document.Document.Body.Descendants<Table>())
            {
                foreach (Match m in Regex.Matches(table.InnerText, TAG_GENERIC_REGEX, RegexOptions.IgnoreCase))
                {
                    ReplaceTagInNode(table, m.Value, String.Empty);
                }
            }

            // check header document sections
            foreach (HeaderPart headerPart in this._document.HeaderParts)
            {
                foreach (Paragraph paragraph in headerPart.RootElement.Descendants<Paragraph>())
                {
                    foreach (Match m in Regex.Matches(paragraph.InnerText, TAG_GENERIC_REGEX, RegexOptions.IgnoreCase))
                    {
                        ReplaceTagInNode(paragraph, m.Value, String.Empty);
                    }
                }
            }

            // check footer document sections
            foreach (FooterPart footerPart in this._document.FooterParts)
            {
                foreach (Paragraph paragraph in footerPart.RootElement.Descendants<Paragraph>())
                {
                    foreach (Match m in Regex.Matches(paragraph.InnerText, TAG_GENERIC_REGEX, RegexOptions.IgnoreCase))
                    {
                        ReplaceTagInNode(paragraph, m.Value, String.Empty);
                    }
                }
            }

            // This last pass over the whole body catches tags whose characters fall in different
            // paragraphs, which the per-paragraph passes can't see.
            foreach (Match m in Regex.Matches(this._document.Document.Body.InnerText, TAG_GENERIC_REGEX, RegexOptions.IgnoreCase))
            {
                ReplaceTagInNode(this._document.Document.Body, m.Value, String.Empty);
            }
        }

        /// <summary>
        /// Loops until FindText can no longer find tag. Each pass replaces every occurrence inside
        /// the element found, which may be a header or footer paragraph. ReplaceTagInTagValue
        /// rewrites any copy of tag inside value, so the inserted text is not found again:
        /// "&lt;name&gt;" in the value becomes "(name)".
        /// </summary>
        public void ReplaceAllTagValues(String tag, String value, Boolean removeEmptyParagraphs = false)
        {
            OpenXmlElement element = FindText(tag);
            while (element != null)
            {
                ReplaceTagInNode(element, tag, value);

                if (removeEmptyParagraphs &&
                    element is Paragraph)
                {
                    // Runs only for paragraphs, and removes the paragraph if nothing but empty
                    // runs remain. The sole paragraph of a table cell is kept.
                    CleanAndRemoveParagraphIfEmpty(element as Paragraph);
                }

                if (element is Paragraph &&
                    element.Parent != null &&
                    element.Parent is TableCell)
                {
                    // Cell, row, table: the paragraph's great-grandparent is its table, which is
                    // cleaned of rows left empty by the replacement.
                    CleanTable(element.Parent.Parent.Parent as Table);
                }

                element = FindText(tag);
            }
        }

        /// <summary>
        /// Replaces only the first occurrence of tag in node; see ReplaceTagInNodes.
        /// </summary>
        public Boolean ReplaceTag(OpenXmlElement node,
            String tag,
            String value,
            String bookmarkId = "")
        {
            return ReplaceTagInNodes(new List<OpenXmlElement> { node }, tag, value, bookmarkId);
        }

        /// <summary>
        /// Returns true if at least one occurrence was replaced. An empty tag replaces nothing and
        /// returns false.
        /// </summary>
        public Boolean ReplaceTagInNode(OpenXmlElement node,
            String tag,
            String value,
            String bookmarkId = "",
            Boolean onlyReplaceFirst = false)
        {
            Boolean isSuccess = false;

            if (StringUtils.IsNotNullOrEmpty(tag))
            {
                if (onlyReplaceFirst)
                {
                    isSuccess = ReplaceTag(node, tag, value, bookmarkId);
                }
                else
                {
                    Boolean replaced = false;
                    // ReplaceTag re-reads the node's text nodes on every call, so each pass sees
                    // the result of the one before and the loop ends once no match is left.
                    do
                    {
                        replaced = ReplaceTag(node, tag, value, bookmarkId);
                        if (replaced)
                        {
                            isSuccess = true;
                        }
                    }
                    while (replaced);
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Replaces the first occurrence of tag across the combined text of nodes. If bookmarkId is
        /// given, the run that received the value is wrapped in a bookmark with that name.
        /// </summary>
        public Boolean ReplaceTagInNodes(List<OpenXmlElement> nodes,
            String tag,
            String value,
            String bookmarkId = "")
        {
            Text resultTextNode = null;
            Boolean isSuccess = ReplaceTagInTextNodes(GetAllTextNodes(nodes), tag, value, ref resultTextNode);

            // add bookmark to text node if optionBookmarkId has a value
            if (resultTextNode != null &&
                resultTextNode.Parent != null &&
                !String.IsNullOrEmpty(bookmarkId))
            {
                AddBookmark(resultTextNode, bookmarkId);
            }

            return isSuccess;
        }

        /// <summary>
        /// Finds the first case-insensitive literal occurrence of tag in the joined text of
        /// textNodes. It cuts that text out of the nodes and appends value to the node before the
        /// cut. Returns true whenever a match was found, even if value is empty.
        /// </summary>
        public Boolean ReplaceTagInTextNodes(List<Text> textNodes,
            String tag,
            String value,
            ref Text resultTextNode)
        {
            Boolean isSuccess = false;
            value = ReplaceTagInTagValue(tag, value);
            String allText = GetAllTextFromNodes(textNodes);

            // Set only for an empty value and a tag starting with "<#" followed by another
            // character. For text "a <#x> b", the match then widens to " <#x>", leaving "a b"
            // instead of "a  b".
            Boolean removeSpaceBeforeOrAfter = String.IsNullOrEmpty(value) && Regex.IsMatch(tag, @"^<#[^>]", RegexOptions.IgnoreCase);
            Int32 startNodeIndex = 0;
            Int32 endNodeIndex = 0;
            // The escaped tag matches literally. The ref indexes receive the positions in
            // textNodes of the first and last node the match touches.
            Match match = getTextNodesFromTagExpression(Regex.Escape(tag), allText, textNodes, ref startNodeIndex, ref endNodeIndex, removeSpaceBeforeOrAfter);
            if (match.Success)
            {
                Int32 startMatchIndex = match.Index;
                Int32 endMatchIndex = match.Index + match.Length;
                Text startNode;
                Text endNode;

                // After this call startNode holds the text before the match and endNode the text
                // after it.
                RemoveTextUsingMatchIndexes(textNodes, startNodeIndex, endNodeIndex, startMatchIndex, endMatchIndex, out startNode, out endNode);
                ReplaceTextInTextNodesInternalWithResultNode(value, startNode, endNode, removeSpaceBeforeOrAfter, ref resultTextNode);

                isSuccess = true;
            }

            return isSuccess;
        }

        /// <summary>
        /// Appends value to startNode rather than overwriting it, so the caller must first clear
        /// the text being replaced.
        /// </summary>
        public void ReplaceTextInTextNodes(String value,
            Text startNode,
            Text endNode,
            Boolean removeExtraWhiteSpace = true)
        {
            ReplaceTextInTextNodesInternal(value, startNode, endNode, removeExtraWhiteSpace);
        }

        /// <summary>
        /// Replaces a content control's whole text with value, using the formatting of its first
        /// text node. A control with no text nodes is left untouched.
        /// </summary>
        public void ReplaceContentControlText(String value, ContentControl contentControl)
        {
            // Inline content is preferred; block content is used only when the control has no run
            // content.
            OpenXmlElement contentElement = (OpenXmlElement)contentControl.ContentRun ?? contentControl.ContentBlock;
            if (contentElement != null)
            {
                // get all text nodes within content control
                List<Text> textNodes = contentElement.Descendants<Text>()?.ToList();
                if (textNodes != null &&
                    textNodes.Count > 0)
                {
                    // remove showing placeholder
                    contentControl.Element.SdtProperties.Descendants<ShowingPlaceholder>()?.FirstOrDefault()?.Remove();

                    // remove all text
                    textNodes.ForEach(t => t.Text = String.Empty);

                    ReplaceTextInTextNodesInternal(value, textNodes[0], textNodes[textNodes.Count - 1]);

                    // clean empty paragraphs
                    foreach (Paragraph paragraph in contentElement.Descendants<Paragraph>().Reverse())
                    {
                        CleanAndRemoveParagraphIfEmpty(paragraph);
                    }

                    // remove placeholder lock
                    foreach (RunStyle run in contentElement.Descendants<RunStyle>().Reverse())
                    {
                        if (run.Val == PLACEHOLDER_TEXT_STYLE)
                        {
                            run.Remove();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Repeatedly removes a "&lt;tagName&gt;" … "&lt;/tagName&gt;" block together with
        /// everything between the two tags inside node. With onlyReplaceFirst, only one pass is
        /// made. A lone opening or closing tag has just its own text removed.
        /// </summary>
        public Boolean Remove_TextTags(OpenXmlElement node, String tagName, Boolean onlyReplaceFirst = false)
        {
            Boolean isSuccess = false;
            Boolean foundTag = false;

            do
            {
                foundTag = false;
                // Text nodes are gathered again on every pass, because the previous pass changed
                // the tree.
                List<Text> textNodes = GetAllTextNodes(node);
                String allText = GetAllTextFromNodes(textNodes);

                Int32 startTagIndex_StartNode = 0;
                Int32 endTagIndex_EndNode = 0;
                Int32 endTagIndex_StartNode = 0;

                // Each tag is formatted and then escaped, so "if" is searched for literally as
                // "<if>" and "</if>", ignoring case.
                Match startMatch = getTextNodesFromTagExpression(Regex.Escape(String.Format(TAG, tagName)), allText, textNodes, ref startTagIndex_StartNode, ref endTagIndex_StartNode);
                Match endMatch = getTextNodesFromTagExpression(Regex.Escape(String.Format(TAG_END, tagName)), allText, textNodes, ref endTagIndex_StartNode, ref endTagIndex_EndNode);

                Text startNode = null;
                Text endNode = null;
                if (startMatch.Success && endMatch.Success)
                {
                    foundTag = true;
                    RemoveTextUsingMatchIndexes(textNodes, startTagIndex_StartNode, endTagIndex_EndNode, startMatch.Index, endMatch.Index + endMatch.Length, out startNode, out endNode);
                    // The tags are in different paragraphs. Paragraphs between them are deleted,
                    // the start paragraph is cut after the start node, and the end paragraph is
                    // cut before the end node. The remainder of the end paragraph is then appended
                    // to the start paragraph, so the text before the opening tag and the text
                    // after the closing tag end up in one paragraph.
                    if (endNode.Parent != null &&
                        endNode.Parent.Parent != null &&
                        endNode.Parent.Parent != startNode.Parent.Parent)
                    {
                        // Only paragraph siblings are visited while stepping toward the end
                        // paragraph.
                        Paragraph nextParagraph = startNode.Parent.Parent.NextSibling<Paragraph>();
                        while (nextParagraph != null &&
                            nextParagraph != endNode.Parent.Parent)
                        {
                            Paragraph paragraphToDelete = nextParagraph;
                            nextParagraph = nextParagraph.NextSibling<Paragraph>();
                            paragraphToDelete.Remove();
                        }

                        // Everything after startNode is removed, first in its run and then at each
                        // level up to the paragraph; the end node gets the mirror cut. Run
                        // properties are kept.
                        RemoveNodesInParagraph(startNode, Direction.Next);
                        RemoveNodesInParagraph(endNode, Direction.Previous);

                        OpenXmlElement previousElement = startNode.Parent.Parent.LastChild;
                        if (previousElement != null)
                        {
                            // Children are cloned and inserted one after another behind the start
                            // paragraph's last child, which keeps their order. The end paragraph
                            // is then deleted, so endNode is cleared to stop the cleanup below
                            // from touching it.
                            foreach (OpenXmlElement el in endNode.Parent.Parent.ChildElements)
                            {
                                OpenXmlElement newElement = el.CloneNode(true);
                                previousElement.InsertAfterSelf(newElement);
                                previousElement = newElement;
                            }

                            endNode.Parent.Parent.Remove();
                            endNode = null;
                        }
                    }
                    else if (startNode.Parent == endNode.Parent)
                    {
                        while (startNode.NextSibling() != null &&
                            startNode.NextSibling() != endNode)
                        {
                            startNode.NextSibling().Remove();
                        }
                    }
                    else
                    {
                        RemoveNodesInRun(startNode, Direction.Next);
                        RemoveNodesInRun(endNode, Direction.Previous);

                        OpenXmlElement nextNode = GetNextNode(startNode.Parent, Direction.Next);
                        while (nextNode != null &&
                            nextNode != endNode.Parent)
                        {
                            OpenXmlElement removeNode = nextNode;
                            nextNode = GetNextNode(nextNode, Direction.Next);
                            removeNode.Remove();
                        }
                    }
                }
                else if (startMatch.Success)
                {
                    foundTag = true;
                    ReplaceTagInNode(node, String.Format(TAG, tagName), String.Empty);
                }
                else if (endMatch.Success)
                {
                    foundTag = true;
                    ReplaceTagInNode(node, String.Format(TAG_END, tagName), String.Empty);
                }

                if (startNode != null)
                {
                    // The start paragraph is removed if the removal left it without runs, unless
                    // it is a cell's only paragraph. The end paragraph gets the same treatment
                    // while it is still attached.
                    CleanAndRemoveParagraphIfEmpty(startNode.Parent.Parent as Paragraph);
                    if (endNode != null &&
                        endNode.Parent != null &&
                        endNode.Parent.Parent != null)
                    {
                        // remove empty paragraphs
                        CleanAndRemoveParagraphIfEmpty(endNode.Parent.Parent as Paragraph);
                    }
                }
            }
            while (!onlyReplaceFirst && foundTag);

            return isSuccess;
        }

        /// <summary>
        /// Runs a case-insensitive search and, on success, fills the node indexes that the match
        /// spans. When removeSpaceBeforeOrAfter is set, the returned match may include one extra
        /// space. On no match, the ref indexes are left unchanged.
        /// </summary>
        private static Match getTextNodesFromTagExpression(String escapedRegExString,
            String textString,
            List<Text> textNodes,
            ref Int32 startNodeIndex,
            ref Int32 endNodeIndex,
            Boolean removeSpaceBeforeOrAfter = false)
        {
            Match searchResult = Regex.Match(textString, escapedRegExString, RegexOptions.IgnoreCase);
            if (searchResult.Success)
            {
                FindTagFromMatchInTextNodes(ref searchResult, ref escapedRegExString,
                    textNodes,
                    ref startNodeIndex, ref endNodeIndex,
                    textString,
                    removeSpaceBeforeOrAfter);
            }

            return searchResult;
        }

        /// <summary>
        /// Works one cell at a time. Either only the tag markers are stripped and the content is
        /// kept, or the whole tagged block goes. A pair opened in one cell and closed in another is
        /// seen as two lone tags, and each is removed on its own.
        /// </summary>
        public void Replace_TextTags(Table table, String tagName, Boolean removeTagAndContents)
        {
            foreach (TableCell cell in table.Descendants<TableCell>())
            {
                if (!removeTagAndContents)
                {
                    ReplaceTagInNode(cell, String.Format(TAG, tagName), String.Empty);
                    ReplaceTagInNode(cell, String.Format(TAG_END, tagName), String.Empty);
                }
                else
                {
                    Remove_TextTags(cell, tagName);
                }
            }
        }

        /// <summary>
        /// Without removal, every opening and closing marker is deleted wherever FindText can
        /// reach, which covers the body, headers and footers. With removal, whole blocks are
        /// removed from the body, each header and each footer.
        /// </summary>
        public void Replace_TextTags(String tagName, Boolean removeTagAndContents)
        {
            if (!removeTagAndContents)
            {
                ReplaceAllTagValues(String.Format(TAG, tagName), String.Empty);
                ReplaceAllTagValues(String.Format(TAG_END, tagName), String.Empty);
            }
            else
            {
                Remove_TextTags(this._document.Document.Body, tagName);

                // check header document sections
                foreach (HeaderPart headerPart in this._document.HeaderParts)
                {
                    Remove_TextTags(headerPart.RootElement, tagName);
                }

                // check footer document sections
                foreach (FooterPart footerPart in this._document.FooterParts)
                {
                    Remove_TextTags(footerPart.RootElement, tagName);
                }
            }
        }

        /// <summary>
        /// Returns the first "&lt;tagName&gt;" or "&lt;tagName attributes&gt;" text in the node,
        /// ignoring case, or an empty string. A space is required after the name when attributes
        /// follow, so "&lt;items&gt;" is not returned for "item".
        /// </summary>
        public String GetXMLTag(OpenXmlElement node, String tagName)
        {
            String tag = String.Empty;

            Match m = Regex.Match(node.InnerText, Regex.Escape(LESSTHAN + tagName) + @"([ ]+[^>]*?)?" + GREATERTHAN, RegexOptions.IgnoreCase);
            if (m.Success)
            {
                tag = m.Value;
            }

            return tag;
        }

        /// <summary>
        /// Parses the first "&lt;tagName…&gt;" in node's text as an XML element and returns its
        /// attributes, keyed by lowercase name. foundTagText receives the raw tag text, or an empty
        /// string if there is none. Two attributes that differ only in case collide and make Add
        /// throw.
        /// </summary>
        public Dictionary<String, String> GetXMLTagAttributes(OpenXmlElement node,
            String tagName,
            out String foundTagText)
        {
            Dictionary<String, String> attributes = new Dictionary<String, String>();
            XmlDocument xDoc = CreateXMLDocumentFromTagText(node.InnerText, tagName, out foundTagText);
            if (xDoc != null)
            {
                foreach (XmlAttribute attribute in xDoc.DocumentElement.Attributes)
                {
                    attributes.Add(attribute.Name.ToLower(), attribute.Value);
                }
            }

            return attributes;
        }

        /// <summary>
        /// Same lookup over a list of text nodes, but each attribute maps to a detached paragraph
        /// that holds the attribute value with its run formatting, built by GetXMLAttribute.
        /// </summary>
        public Dictionary<String, Paragraph> GetXMLTagAttributes(List<Text> nodes,
            String tagName,
            out String foundTagText)
        {
            Dictionary<String, Paragraph> attributes = new Dictionary<String, Paragraph>();

            StringBuilder allText = new StringBuilder();
            nodes.ForEach(n => allText.Append(n.InnerText));

            XmlDocument xDoc = CreateXMLDocumentFromTagText(allText.ToString(), tagName, out foundTagText);
            if (xDoc != null)
            {
                foreach (XmlAttribute attribute in xDoc.DocumentElement.Attributes)
                {
                    attributes.Add(attribute.Name.ToLower(), GetXMLAttribute(nodes, attribute.Name));
                }
            }

            return attributes;
        }

        /// <summary>
        /// Returns the value of one attribute, or an empty string. xmlProperty is lowercased to
        /// match the lowercase keys, so the lookup ignores case.
        /// </summary>
        public String GetXMLAttribute(OpenXmlElement node, String tagName, String xmlProperty, out String foundTagText)
        {
            String value = String.Empty;
            String xmlPropertyLower = xmlProperty.ToLower();

            Dictionary<String, String> dict = GetXMLTagAttributes(node, tagName, out foundTagText);
            if (dict.ContainsKey(xmlPropertyLower))
            {
                value = dict[xmlPropertyLower];
            }

            dict = null;

            return value;
        }

        /// <summary>
        /// Builds a detached copy of the paragraphs under textList and trims it down to the text
        /// inside xmlProperty="…", keeping run formatting. It assumes each text node's grandparent
        /// is a paragraph. Returns a new empty paragraph when nothing remains, and null when the
        /// attribute is present but empty.
        /// </summary>
        public Paragraph GetXMLAttribute(List<Text> textList, String xmlProperty)
        {
            Paragraph resultParagraph = null;

            // get list of paragraphs the nodes are on
            List<Paragraph> paragraphs = new List<Paragraph>();
            foreach (Text text in textList)
            {
                if (!paragraphs.Contains(text.Parent.Parent as Paragraph))
                {
                    paragraphs.Add(text.Parent.Parent as Paragraph);
                }
            }

            // we need to clone paragraphs because we are modifying the paragraphs texts
            List<Paragraph> paragraphs2 = new List<Paragraph>();
            // Clones are edited, so the live document is untouched and the result can be inserted
            // elsewhere.
            paragraphs.ToList().ForEach(p => paragraphs2.Add(p.CloneNode(true) as Paragraph));

            String paragraphsText = String.Empty;
            Text firstTextNode = null;
            Text lastTextNode = null;
            Boolean foundEndElement = false;
            List<Text> removeTextNodes = new List<Text>();
            foreach (Paragraph paragraph in paragraphs2)
            {
                // loop through paragraph text and remove everything but text between xmlProperty
                foreach (Text paragraphTextNode in paragraph.Descendants<Text>())
                {
                    // The lowercased, quote-normalized text read so far is used to detect where
                    // the attribute opens and where it closes.
                    paragraphsText += FixWordQuotes(paragraphTextNode.InnerText.ToLower());

                    if (firstTextNode == null &&
                        paragraphsText.IndexOf(xmlProperty + @"=""", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        firstTextNode = paragraphTextNode;
                        firstTextNode.Text = FixWordQuotes(firstTextNode.Text);

                        if (firstTextNode.Text.IndexOf(xmlProperty + @"=""", StringComparison.OrdinalIgnoreCase) > -1)
                        {
                            firstTextNode.Text = firstTextNode.Text.Substring(firstTextNode.Text.IndexOf(xmlProperty + @"=""", StringComparison.OrdinalIgnoreCase) + ((xmlProperty + @"=""").Length));
                        }
                        if (firstTextNode.Text.IndexOf(QUOTE) > -1)
                        {
                            firstTextNode.Text = firstTextNode.Text.Substring(0, firstTextNode.Text.IndexOf(QUOTE));

                            lastTextNode = firstTextNode;

                            if (String.IsNullOrEmpty(firstTextNode.Text))
                            {
                                foundEndElement = true;
                            }
                        }
                        firstTextNode.Text = Regex.Replace(firstTextNode.Text, @"^[^""]*""", String.Empty, RegexOptions.IgnoreCase);
                    }
                    else if (lastTextNode == null &&
                        firstTextNode != null &&
                        Regex.IsMatch(paragraphsText, xmlProperty + @"=""[^""]*""", RegexOptions.IgnoreCase))
                    {
                        lastTextNode = paragraphTextNode;
                        lastTextNode.Text = Regex.Replace(FixWordQuotes(lastTextNode.Text), @""".*?$", String.Empty, RegexOptions.IgnoreCase);
                    }
                    else if (firstTextNode == null ||
                        lastTextNode != null)
                    {
                        removeTextNodes.Add(paragraphTextNode);
                    }
                }
            }

            // remove all text outside of the attribute value
            foreach (Text t in removeTextNodes.Reverse<Text>())
            {
                t.Remove();
            }

            // remove rest of paragraphs
            foreach (Paragraph paragraph in paragraphs2.Reverse<Paragraph>())
            {
                Boolean found = false;
                Boolean foundEnd = firstTextNode == lastTextNode;
                foreach (Run run in paragraph.Descendants<Run>().Reverse<Run>())
                {
                    if (run == lastTextNode.Parent)
                    {
                        found = true;
                    }
                    else if (run == firstTextNode.Parent)
                    {
                        foundEnd = true;
                    }
                    else if (!found)
                    {
                        run.Remove();
                    }
                    else if (foundEnd)
                    {
                        run.Remove();
                    }
                }

                if (foundEnd &&
                    firstTextNode.Parent != null &&
                    String.IsNullOrEmpty(firstTextNode.Text))
                {
                    firstTextNode.Remove();
                }

                if (found &&
                    lastTextNode.Parent != null &&
                    String.IsNullOrEmpty(lastTextNode.Text))
                {
                    lastTextNode.Remove();
                }

                // if no runs left in paragraph remove it
                paragraph.Descendants<Run>()
                    .Where(r => r.ChildElements.Count == 1 && r.FirstChild is RunProperties)
                    .ToList()
                    .ForEach(i => i.Remove());
                // A paragraph with no run left after trimming is dropped from the list of results.
                if (paragraph.Descendants<Run>().Count() == 0)
                {
                    paragraphs2.Remove(paragraph);
                }
            }

            if (paragraphs2.Count > 0)
            {
                resultParagraph = paragraphs2[0];
                foreach (Text textNode in resultParagraph.Descendants<Text>())
                {
                    // Square brackets in the value become angle brackets, so an attribute can
                    // carry tags: "[b]" turns into "<b>".
                    textNode.Text = textNode.Text.Replace("[", LESSTHAN).Replace("]", GREATERTHAN);
                }
                resultParagraph.RemoveAllChildren<BookmarkStart>();
                resultParagraph.RemoveAllChildren<BookmarkEnd>();
            }
            else if (!foundEndElement)
            {
                resultParagraph = new Paragraph();
            }

            if (foundEndElement)
            {
                resultParagraph = null;
            }

            return resultParagraph;
        }

        /// <summary>
        /// Searches body paragraphs, then each header, then each footer, stopping at the first part
        /// that contains "&lt;tagName…&gt;". Returns the text nodes that span the tag, or an empty
        /// list.
        /// </summary>
        public List<Text> FindXMLTag(String tagName)
        {
            List<Text> lastTextNodes = null;

            // check body first
            List<OpenXmlElement> nodes = this._document.Document.Body.Descendants<Paragraph>().ToList().Cast<OpenXmlElement>().ToList();
            lastTextNodes = FindXMLTagInNodes(nodes, tagName);

            if (lastTextNodes == null ||
                lastTextNodes.Count == 0)
            {
                // check header document sections
                foreach (HeaderPart headerPart in this._document.HeaderParts)
                {
                    List<OpenXmlElement> techical_nodes = headerPart.RootElement.Descendants<Paragraph>().ToList().Cast<OpenXmlElement>().ToList();
                    if (techical_nodes.Count > 0)
                    {
                        lastTextNodes = FindXMLTagInNodes(techical_nodes, tagName);
                        if (lastTextNodes != null &&
                            lastTextNodes.Count > 0)
                        {
                            break;
                        }
                    }
                }

                // check footer document sections
                if (lastTextNodes == null ||
                    lastTextNodes.Count == 0)
                {
                    foreach (FooterPart footerPart in this._document.FooterParts)
                    {
                        List<OpenXmlElement> techical_nodes = footerPart.RootElement.Descendants<Paragraph>().ToList().Cast<OpenXmlElement>().ToList();
                        if (techical_nodes.Count > 0)
                        {
                            lastTextNodes = FindXMLTagInNodes(techical_nodes, tagName);
                            if (lastTextNodes != null &&
                                lastTextNodes.Count > 0)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return lastTextNodes;
        }

        public List<Text> FindXMLTagInNode(OpenXmlElement node, String tagName)
        {
            return FindXMLTagInNodes(new List<OpenXmlElement>() { node }, tagName);
        }

        /// <summary>
        /// Matches the first opening tag whose name starts with tagName in the joined text (leading
        /// and trailing empty nodes excluded) and returns the text nodes covering the match.
        /// </summary>
        public List<Text> FindXMLTagInNodes(List<OpenXmlElement> nodes, String tagName)
        {
            List<Text> tagTextNodes = new List<Text>();

            // Search for paragraph with matching text
            List<Text> textNodes = GetAllTextNodes(nodes);
            Match m = Regex.Match(GetAllTextFromNodes(textNodes).ToString(), String.Format(TAG_REGEX, Regex.Escape(tagName)), RegexOptions.IgnoreCase);
            if (m.Success)
            {
                tagTextNodes = FindTagFromMatchInTextNodes(m, textNodes);
            }

            return tagTextNodes;
        }

        /// <summary>
        /// Deletes a tag whose text spans textNodes, the list returned by FindXMLTagInNodes. Text
        /// before "&lt;" in the first node and after "&gt;" in the last node is kept. Returns a run
        /// at the tag's old position that carries nearby formatting, as an insertion point for
        /// replacement content.
        /// </summary>
        public Run RemoveXMLTag(List<Text> textNodes)
        {
            Run resultantRelativeRun = null;

            //Get the paragraphs - remove any between the start and end nodes, remove all runs in between, then remove the tag and set the run tag placing the run back
            List<Paragraph> paragraphs = new List<Paragraph>();
            foreach (Text textNode in textNodes)
            {
                if (!paragraphs.Contains(textNode.Parent.Parent as Paragraph))
                {
                    paragraphs.Add(textNode.Parent.Parent as Paragraph);
                }
            }

            // Only the first and the last paragraph stay in the list; the editing below works on
            // those two.
            while (paragraphs.Count() > 2)
            {
                paragraphs.RemoveAt(1);
            }

            if (paragraphs.Count == 1)
            {
                Boolean foundStartNode = false;
                foreach (Text textNode in paragraphs[0].Descendants<Text>().Reverse<Text>())
                {
                    if (!foundStartNode &&
                        textNode == textNodes[textNodes.Count - 1])
                    {
                        // The tag lies inside one node. The tag is cut from the last "<" before
                        // the first ">" through that ">", so "Hi <x a="1"> there" becomes "Hi
                        // there".
                        if (textNode == textNodes[0])
                        {
                            Int32 tagEnd = textNode.Text.IndexOf(GREATERTHAN);
                            Int32 tagStart = textNode.Text.LastIndexOf(LESSTHAN, tagEnd);
                            textNode.Text = textNode.Text.Substring(0, tagStart) + textNode.Text.Substring(tagEnd + 1);
                            resultantRelativeRun = textNode.Parent as Run;
                            break;
                        }

                        // Scanning backward, the last node keeps only what follows ">". Nodes met
                        // after it belong to the tag and are removed until the first node is
                        // reached.
                        textNode.Text = textNode.Text.Substring(textNode.Text.IndexOf(GREATERTHAN) + 1);
                        foundStartNode = true;
                    }
                    else if (foundStartNode &&
                        textNode == textNodes[0])
                    {
                        textNode.Text = textNode.Text.Substring(0, textNode.Text.LastIndexOf(LESSTHAN));
                        resultantRelativeRun = textNode.Parent as Run;
                        break;
                    }
                    else if (foundStartNode)
                    {
                        textNode.Remove();
                    }
                }
            }
            else
            {
                // find start node and clean it
                foreach (Text textNode in paragraphs[0].Descendants<Text>().Reverse<Text>())
                {
                    if (textNode == textNodes[0])
                    {
                        // In the first paragraph, the start node keeps what precedes its last "<",
                        // and every text node after it in that paragraph is removed.
                        textNode.Text = textNode.Text.Substring(0, textNode.Text.LastIndexOf(LESSTHAN));
                        resultantRelativeRun = textNode.Parent as Run;
                        break;
                    }
                    else
                    {
                        textNode.Remove();
                    }
                }

                // find end node and clean it
                Boolean foundEndNode = false;
                // In the second paragraph, the end node keeps what follows its first ">", and
                // every text node before it is removed; nodes after it are left alone.
                foreach (Text textNode in paragraphs[1].Descendants<Text>().Reverse<Text>())
                {
                    if (!foundEndNode &&
                        textNode == textNodes[textNodes.Count - 1])
                    {
                        textNode.Text = textNode.Text.Substring(textNode.Text.IndexOf(GREATERTHAN) + 1);

                        foundEndNode = true;
                    }
                    else if (foundEndNode)
                    {
                        textNode.Remove();
                    }
                }
            }

            // If the tag emptied the run, the nearest earlier sibling run that still has text is
            // chosen, so the returned run keeps visible formatting.
            while (String.IsNullOrEmpty(resultantRelativeRun.InnerText) &&
                resultantRelativeRun.PreviousSibling<Run>() != null)
            {
                resultantRelativeRun = resultantRelativeRun.PreviousSibling<Run>();
            }
            // Properties are captured before cleaning, because cleaning may remove the run and
            // they are needed to rebuild it.
            RunProperties runProperties = resultantRelativeRun.RunProperties;

            CleanParagraph(paragraphs[0]);
            if (paragraphs.Count > 1)
            {
                CleanAndRemoveParagraphIfEmpty(paragraphs[1]);
            }

            // recreate run if resultantRelativeRun was removed
            if (resultantRelativeRun.Parent == null)
            {
                if (paragraphs[0].Descendants<Run>().Count() > 0)
                {
                    resultantRelativeRun = paragraphs[0].LastChild as Run;
                }
                else
                {
                    paragraphs[0].Append(new Run() { RunProperties = runProperties.CloneNode(true) as RunProperties });
                    resultantRelativeRun = paragraphs[0].LastChild as Run;
                }
            }

            return resultantRelativeRun;
        }

        public Run RemoveXMLTag(Paragraph paragraph)
        {
            return RemoveXMLTag(paragraph.Descendants<Text>().ToList());
        }

        public Run RemoveXMLTag(OpenXmlElement node, String tagName)
        {
            return RemoveXMLTag(new List<OpenXmlElement>() { node }, tagName);
        }

        /// <summary>
        /// Returns null when the tag isn't found among nodes.
        /// </summary>
        public Run RemoveXMLTag(List<OpenXmlElement> nodes, String tagName)
        {
            Run resultantRelativeRun = null;

            List<Text> textNodes = FindXMLTagInNodes(nodes, tagName);
            if (textNodes != null &&
                textNodes.Count > 0)
            {
                resultantRelativeRun = RemoveXMLTag(textNodes);
            }

            return resultantRelativeRun;
        }

        /// <summary>
        /// Extracts the first "&lt;tagName…&gt;" from tagText and loads it as a one-element XML
        /// document through SecureXmlDocument.SecureLoadXml. Returns null, with an empty
        /// foundTagText, when no tag matches.
        /// </summary>
        private static XmlDocument CreateXMLDocumentFromTagText(String tagText, String tagName, out String foundTagText)
        {
            XmlDocument xDoc = new XmlDocument();

            Match m = Regex.Match(tagText, String.Format(TAG_REGEX, Regex.Escape(tagName)), RegexOptions.IgnoreCase);
            if (m.Success)
            {
                foundTagText = m.Value;
                // Word quote characters become straight quotes and "&" becomes "&amp;", so a value
                // such as a&b parses and reads back as a&b.
                String tag = FixWordQuotes(m.Value);
                // The tag is made self-closing so it parses alone: <item id="5"> becomes <item
                // id="5"/>.
                tag = tag.EndsWith(@"/>") ? tag : tag.TrimEnd('>') + @"/>";
                SecureXmlDocument.SecureLoadXml(xDoc, tag);
            }
            else
            {
                foundTagText = String.Empty;
                xDoc = null;
            }

            return xDoc;
        }
        #endregion Methods

        #region Helper Functions
        /// <summary>
        /// Drops the leading and trailing Text nodes whose text is empty; empty nodes in the middle
        /// stay. A node holding a space is not empty. If every node is empty, the result is an
        /// empty list.
        /// </summary>
        private static void TrimBlankTextNodes(ref List<Text> textNodes)
        {
            List<Text> blankNodes = new List<Text>();
            foreach (Text tn in textNodes)
            {
                if (!String.IsNullOrEmpty(tn.InnerText))
                {
                    break;
                }

                blankNodes.Add(tn);
            }

            foreach (Text tn in textNodes.Reverse<Text>())
            {
                if (!String.IsNullOrEmpty(tn.InnerText))
                {
                    break;
                }

                blankNodes.Add(tn);
            }

            foreach (Text t in blankNodes)
            {
                textNodes.Remove(t);
            }
        }

        /// <summary>
        /// Inserts the second and later lines of a value after the node that received the first
        /// line, choosing the strategy by the node's grandparent. Any other container is only
        /// logged.
        /// </summary>
        private static void AddAdditionalLinesFromTagValue(Text targetTextNode, List<String> lines)
        {
            OpenXmlElement parent = targetTextNode?.Parent?.Parent;
            if (parent != null)
            {
                if (parent is Paragraph)
                {
                    AddAdditionalLinesFromTagValueIntoParagraph(parent as Paragraph, targetTextNode, lines);
                }
                else if (parent is SdtContentBlock ||
                    parent is SdtContentRun)
                {
                    AddAdditionalLinesFromTagValueIntoContentControl(parent as OpenXmlCompositeElement, targetTextNode, lines);
                }
                else
                {
                    TraceLogWriter.Write("AddAdditionalLinesFromTagValue: multiple lines could not be added due to parent node of an unknown type");
                }
            }
        }

        /// <summary>
        /// Keeps the first run in the control, removes the rest, and appends one clone of the
        /// target run per line, each starting with a break. For "A\nB\nC", the first node gets "A"
        /// and the runs [break]B and [break]C are appended.
        /// </summary>
        private static void AddAdditionalLinesFromTagValueIntoContentControl(OpenXmlCompositeElement parent, Text targetTextNode, List<String> lines)
        {
            Int32 runCounter = 0;
            parent.Descendants<Run>().ToList().ForEach(i => { if (runCounter++ > 0) i.Remove(); });
            foreach (String line in lines)
            {
                Run newRun = (Run)targetTextNode.Parent.CloneNode(true);
                Text textNode = newRun.Descendants<Text>().First();
                textNode.Text = line;
                EnsureSpacesInTextNode(textNode);

                textNode.InsertBeforeSelf(new Break());
                parent.AppendChild(newRun);
            }
        }

        /// <summary>
        /// Splits the target paragraph so each extra line becomes its own paragraph. Content that
        /// followed the target node moves behind the last line. For "x&lt;tag&gt;y" with value
        /// "A\nB\nC", the result is the paragraphs "xA", "B" and "Cy".
        /// </summary>
        private static void AddAdditionalLinesFromTagValueIntoParagraph(Paragraph paragraph,
            Text targetTextNode,
            List<String> lines)
        {
            Run targetRun = (Run)targetTextNode.Parent;

            // add before the current run if the current text node is not the last one in the run
            if (paragraph.Descendants<Run>().Last() != targetRun)
            {
                Paragraph emptyParagraph = AppendEmptyParagraph(paragraph);
                Run newRun;

                foreach (Run run in paragraph.Descendants<Run>().Reverse())
                {
                    newRun = emptyParagraph.InsertAt((Run)run.CloneNode(true), 0);
                    if (run != targetRun)
                    {
                        run.Remove();
                    }
                    else
                    {
                        ClearTextNodes(newRun);
                        AppendTextNodesAfterCurrentNodeToRun(run, newRun, targetTextNode);
                        break;
                    }
                }

                // The last line is put in front of the moved content, using the formatting of the
                // last run left in the original paragraph, and it is then taken off the list.
                newRun = CreateEmptyRun(paragraph.Descendants<Run>().Last());
                newRun.InsertAt(new Text(lines[lines.Count - 1]), newRun.ChildElements.Count);
                emptyParagraph.Descendants<Run>().First().InsertBeforeSelf(newRun);
                CleanParagraph(emptyParagraph);
                lines.RemoveAt(lines.Count - 1);
            }
            else if (targetRun.Descendants<Text>().Last() != targetTextNode)
            {
                Paragraph emptyParagraph = AppendEmptyParagraph(paragraph);
                Boolean insertNewText = false;
                Run newRun;

                foreach (Run run in paragraph.Descendants<Run>())
                {
                    if (run == targetRun)
                    {
                        insertNewText = true;
                        newRun = CreateEmptyRunInParagraph(emptyParagraph, run);
                        AppendTextNodesAfterCurrentNodeToRun(run, newRun, targetTextNode);

                        Text textNode = newRun.Descendants<Text>().First();
                        textNode.Text = lines[lines.Count - 1] + textNode.Text;
                        EnsureSpacesInTextNode(textNode);
                        lines.RemoveAt(lines.Count - 1);
                    }
                    else if (insertNewText)
                    {
                        emptyParagraph.AppendChild((Run)run.CloneNode(true));
                    }
                }
            }

            // Each new paragraph is inserted after the one created before it, so the middle lines
            // keep their order and sit ahead of any split-off paragraph.
            foreach (String line in lines)
            {
                Paragraph emptyParagraph = AppendEmptyParagraph(paragraph);
                Run newRun = CreateEmptyRunInParagraph(emptyParagraph, targetRun);
                EnsureSpacesInTextNode(newRun.AppendChild(new Text(line)));

                paragraph = emptyParagraph;
            }
        }

        /// <summary>
        /// Moves every Text node after targetTextNode in sourceRun to the front of targetRun. It
        /// walks backward and inserts at index 0, so the moved nodes keep their order. Other
        /// children, such as breaks, stay behind.
        /// </summary>
        private static void AppendTextNodesAfterCurrentNodeToRun(Run sourceRun, Run targetRun, Text targetTextNode)
        {
            foreach (Text runTextNode in sourceRun.Descendants<Text>().Reverse())
            {
                if (runTextNode == targetTextNode)
                {
                    break;
                }

                InsertTextInRun(targetRun, runTextNode, 0);
                runTextNode.Remove();
            }
        }

        private static Paragraph AppendEmptyParagraph(Paragraph sourceParagraph)
        {
            return sourceParagraph.InsertAfterSelf(CreateEmptyParagraph(sourceParagraph));
        }

        /// <summary>
        /// The copy keeps the paragraph properties and any children that aren't runs; only runs are
        /// removed.
        /// </summary>
        private static Paragraph CreateEmptyParagraph(Paragraph sourceParagraph)
        {
            Paragraph emptyParagraph = (Paragraph)sourceParagraph.CloneNode(true);
            ClearRuns(emptyParagraph);

            return emptyParagraph;
        }

        /// <summary>
        /// The copy keeps run properties and children that aren't Text, such as breaks or tabs;
        /// only Text nodes are removed.
        /// </summary>
        private static Run CreateEmptyRun(Run sourceRun)
        {
            Run newRun = (Run)sourceRun.CloneNode(true);
            ClearTextNodes(newRun);

            return newRun;
        }

        private static Run CreateEmptyRunInParagraph(Paragraph targetParagraph, Run sourceRun)
        {
            return targetParagraph.AppendChild(CreateEmptyRun(sourceRun));
        }

        private static void InsertTextInRun(Run sourceRun, Text sourceText, Int32 index)
        {
            sourceRun.InsertAt((Text)sourceText.CloneNode(true), index);
        }

        private static void ClearRuns(Paragraph sourceParagraph)
        {
            sourceParagraph.Descendants<Run>().ToList().ForEach(i => i.Remove());
        }

        private static void ClearTextNodes(Run sourceRun)
        {
            sourceRun.Descendants<Text>().ToList().ForEach(i => i.Remove());
        }

        /// <summary>
        /// The offsets of every regex match in this class are positions in this concatenated
        /// string.
        /// </summary>
        private static String GetAllTextFromNodes(List<Text> nodes)
        {
            StringBuilder result = new StringBuilder();
            nodes.ForEach(n => result.Append(n.InnerText));

            return result.ToString();
        }

        private static List<Text> GetAllTextNodes(List<OpenXmlElement> nodes)
        {
            List<Text> textNodes = new List<Text>();
            foreach (OpenXmlElement element in nodes)
            {
                textNodes.AddRange(element.Descendants<Text>());
            }

            TrimBlankTextNodes(ref textNodes);

            return textNodes;
        }

        /// <summary>
        /// Pairs each bookmark start with the first bookmark end that has the same Id string,
        /// across headers, the main document and footers. Starts without an end are skipped.
        /// </summary>
        public List<Bookmark> GetAllValidBookmarks()
        {
            List<Bookmark> bookmarks = new List<Bookmark>();

            List<BookmarkStart> startBookmarks = GetAllElementsOfType<BookmarkStart>();
            List<BookmarkEnd> endBookmarks = GetAllElementsOfType<BookmarkEnd>();

            foreach (BookmarkStart startNode in startBookmarks)
            {
                BookmarkEnd endNode = endBookmarks.FirstOrDefault(b => b.Id.ToString() == startNode.Id.ToString());
                if (endNode != null)
                {
                    bookmarks.Add(new Bookmark() { Start = startNode, End = endNode });
                }
            }

            return bookmarks;
        }

        /// <summary>
        /// Lists every structured document tag in headers, main document and footers, nested ones
        /// included. Each nested control therefore appears once as its own entry and also inside
        /// its parent's content.
        /// </summary>
        public List<ContentControl> GetAllContentControls()
        {
            List<ContentControl> contentControls = new List<ContentControl>();

            foreach (SdtElement contentControl in GetAllElementsOfType<SdtElement>())
            {
                SdtContentRun sdtContentRun = contentControl.Descendants<SdtContentRun>().FirstOrDefault();
                SdtContentBlock sdtContentBlock = contentControl.Descendants<SdtContentBlock>().FirstOrDefault();
                String title = contentControl.Descendants<SdtAlias>().FirstOrDefault()?.Val?.Value ?? String.Empty;
                String tag = contentControl.Descendants<Tag>().FirstOrDefault()?.Val?.Value ?? String.Empty;

                contentControls.Add(new ContentControl() { Element = contentControl, Title = title, Tag = tag, ContentRun = sdtContentRun, ContentBlock = sdtContentBlock });
            }

            return contentControls;
        }

        private static List<Text> GetAllTextNodes(OpenXmlElement node)
        {
            List<Text> textNodes = new List<Text>();
            textNodes.AddRange(node.Descendants<Text>());

            TrimBlankTextNodes(ref textNodes);

            return textNodes;
        }

        /// <summary>
        /// Collects elements in order: each header part, the main document, then each footer part.
        /// The result is a list, so callers can remove elements while iterating it.
        /// </summary>
        public List<T> GetAllElementsOfType<T>()
            where T : OpenXmlElement
        {
            List<T> list = new List<T>();
            foreach (HeaderPart headerPart in this._document.HeaderParts)
            {
                list.AddRange(headerPart.RootElement.Descendants<T>().ToList());
            }

            list.AddRange(this._document.Document.Descendants<T>().ToList());

            foreach (FooterPart headerPart in this._document.FooterParts)
            {
                list.AddRange(headerPart.RootElement.Descendants<T>().ToList());
            }

            return list;
        }

        /// <summary>
        /// Looks only in the main document; First throws InvalidOperationException if no end has
        /// that id.
        /// </summary>
        public BookmarkEnd GetBookmarkEndElement(String id)
        {
            return this._document.Document.Descendants<BookmarkEnd>().First(b => b.Id == id);
        }

        /// <summary>
        /// Maps a match in the joined text to the nodes it spans. With nodes "ab", "&lt;x",
        /// "y&gt;", "z" and a match of "&lt;xy&gt;" at index 2, length 4, end 6: the running total
        /// reaches 4 (greater than 2) at "&lt;x", and 6 (at least 6) at "y&gt;", so the result is
        /// ["&lt;x", "y&gt;"].
        /// </summary>
        private static List<Text> FindTagFromMatchInTextNodes(Match tagMatch, List<Text> textNodes)
        {
            List<Text> tagTextNodes = new List<Text>();
            // A single node is returned as it is without offset checks; an empty list yields an
            // empty result.
            if (textNodes.Count > 1)
            {
                Boolean foundStartNode = false;
                Int32 startIndex = tagMatch.Index;
                Int32 endIndex = tagMatch.Index + tagMatch.Length;
                Int32 length = 0;

                foreach (Text textNode in textNodes)
                {
                    length += textNode.InnerText.Length;
                    if (!foundStartNode)
                    {
                        if (length > startIndex)
                        {
                            foundStartNode = true;
                            tagTextNodes.Add(textNode);
                            if (length >= endIndex)
                            {
                                break;
                            }
                        }
                    }
                    else if (foundStartNode)
                    {
                        tagTextNodes.Add(textNode);

                        if (length >= endIndex)
                        {
                            break;
                        }
                    }
                }
            }
            else if (textNodes.Count == 1)
            {
                tagTextNodes.Add(textNodes[0]);
            }

            return tagTextNodes;
        }

        /// <summary>
        /// Same mapping as the overload above, but it writes the list positions of the first and
        /// last node, 1 and 2 in that example. It can first widen the match by one space. A
        /// single-node list gives 0 and 0.
        /// </summary>
        private static void FindTagFromMatchInTextNodes(ref Match tagMatch,
            ref String escapedRegExString,
            List<Text> textNodes,
            ref Int32 startIndex,
            ref Int32 endIndex,
            String allText,
            Boolean removeSpaceBeforeOrAfter = false)
        {
            if (textNodes.Count > 1)
            {
                Int32 textNodeIndex = 0;
                Boolean foundStartNode = false;

                if (removeSpaceBeforeOrAfter)
                {
                    CheckToRemoveExtraSpace(allText, ref tagMatch, ref escapedRegExString);
                }

                Int32 layoutStartIndex = tagMatch.Index;
                Int32 layoutEndIndex = tagMatch.Index + tagMatch.Length;
                Int32 length = 0;

                foreach (Text textNode in textNodes)
                {
                    length += textNode.InnerText.Length;

                    if (!foundStartNode)
                    {
                        if (length > layoutStartIndex)
                        {
                            foundStartNode = true;
                            startIndex = textNodeIndex;

                            if (length >= layoutEndIndex)
                            {
                                endIndex = textNodeIndex;
                                break;
                            }
                        }
                    }
                    else if (foundStartNode)
                    {
                        if (length >= layoutEndIndex)
                        {
                            endIndex = textNodeIndex;
                            break;
                        }
                    }

                    // The counter advances only after a node is checked and no break happened, so
                    // it always equals the current node's list position.
                    textNodeIndex++;
                }
            }
            else if (textNodes.Count == 1)
            {
                startIndex = 0;
                endIndex = 0;
            }
        }
    
        /// <summary>
        /// Replaces the listed quote characters with a straight double quote and escapes "&amp;",
        /// preparing text for XML parsing and attribute matching.
        /// </summary>
        private static String FixWordQuotes(String value)
        {
            return value.Replace('”', '"').Replace('“', '"').Replace('\u0094', '"').Replace('\u0093', '"').Replace('\u000b', '"').Replace("&", "&amp;");
        }

        /// <summary>
        /// Sets xml:space="preserve" when the text starts or ends with a space so those spaces are
        /// kept when the document is read. Otherwise the attribute is removed.
        /// </summary>
        private static void EnsureSpacesInTextNode(Text textNode)
        {
            if (textNode.Text.StartsWith(SPACE) || textNode.Text.EndsWith(SPACE))
            {
                textNode.Space = SpaceProcessingModeValues.Preserve;
            }
            else
            {
                textNode.Space = null;
            }
        }

        /// <summary>
        /// Removes Text nodes that are empty or whitespace-only, except nodes made only of spaces
        /// that are marked preserve, such as a kept " ". It then removes runs whose only child is
        /// their properties. A null paragraph is ignored.
        /// </summary>
        private static void CleanParagraph(Paragraph p)
        {
            if (p != null)
            {
                foreach (Text textNode in p.Descendants<Text>().Reverse())
                {
                    if (!Regex.IsMatch(textNode.Text, REGEX_STRINGOFALLSPACES, RegexOptions.IgnoreCase) ||
                        textNode.Space.Value != SpaceProcessingModeValues.Preserve)
                    {
                        if (String.IsNullOrWhiteSpace(textNode.Text))
                        {
                            textNode.Remove();
                        }
                    }
                }

                p.Descendants<Run>()
                    .Where(r => r.ChildElements.Count == 1 && r.FirstChild is RunProperties)
                    .ToList()
                    .ForEach(i => i.Remove());
            }
        }

        /// <summary>
        /// Cleans the paragraph and removes it if no runs remain. A table cell must keep at least
        /// one paragraph, so a cell's last paragraph stays. Returns true whenever no runs remained,
        /// even when the paragraph was kept.
        /// </summary>
        private static Boolean CleanAndRemoveParagraphIfEmpty(Paragraph p)
        {
            Boolean triedToRemoveParagraph = false;
            if (p != null)
            {
                CleanParagraph(p);
                if (p.Descendants<Run>().Count() == 0)
                {
                    if (!(p.Parent is TableCell) ||
                        p.Parent.Descendants<Paragraph>().Count() != 1)
                    {
                        p.Remove();
                    }

                    triedToRemoveParagraph = true;
                }
            }

            return triedToRemoveParagraph;
        }
    
        /// <summary>
        /// Rewrites each occurrence of tag inside value, ignoring case, into parenthesis form, so
        /// "see &lt;name&gt;" with tag "&lt;name&gt;" becomes "see (name)". The loop restarts its
        /// search from the beginning after each rewrite.
        /// </summary>
        private static String ReplaceTagInTagValue(String tag, String value)
        {
            if (StringUtils.IsNotNullOrEmpty(value))
            {
                Int32 index = value.IndexOf(tag, StringComparison.CurrentCultureIgnoreCase);
                while (index > -1)
                {
                    value = value.Substring(0, index) + String.Format(TAG_PARENTHESIS, tag.Replace(LESSTHAN, String.Empty).Replace(GREATERTHAN, String.Empty)) + value.Substring(index + tag.Length);

                    index = value.IndexOf(tag, StringComparison.CurrentCultureIgnoreCase);
                }
            }

            return value;
        }

        /// <summary>
        /// Cuts the text from startMatchIndex to endMatchIndex out of the nodes. The indexes are
        /// offsets into the joined text, and totalLength is the offset at which the current node
        /// begins. The node before the cut is returned as startNode and the node after it as
        /// endNode.
        /// </summary>
        private static void RemoveTextUsingMatchIndexes(List<Text> textNodes,
            Int32 startNodeIndex,
            Int32 endNodeIndex,
            Int32 startMatchIndex,
            Int32 endMatchIndex,
            out Text startNode,
            out Text endNode)
        {
            Int32 currentIndex = 0;
            Int32 totalLength = 0;
            Int32 currentTextLength = 0;
            startNode = textNodes[startNodeIndex];
            endNode = textNodes[endNodeIndex];

            // Match inside one node: the node is split in two. For "ab<x>cd" at offset 0 with
            // match 2–5, startNode keeps "ab" and an inserted clone keeps "cd".
            if (startNodeIndex == endNodeIndex)
            {
                foreach (Text tn in textNodes)
                {
                    currentTextLength = tn.Text.Length;

                    if (currentIndex == startNodeIndex)
                    {
                        endNode = (Text)startNode.CloneNode(true);
                        startNode.Text = startNode.Text.Substring(0, startMatchIndex - totalLength);
                        endNode.Text = endNode.Text.Substring(endMatchIndex - totalLength);
                        startNode.InsertAfterSelf(endNode);

                        break;
                    }

                    totalLength += currentTextLength;
                    currentIndex++;
                }
            }
            else
            {
                // Match over several nodes: for "a<", "x", ">b" with match 1–4, startNode keeps
                // "a", "x" is removed, and endNode at offset 3 keeps "b".
                Boolean matchCleaned = false;

                foreach (Text tn in textNodes)
                {
                    currentTextLength = tn.Text.Length;

                    if (!matchCleaned && currentIndex == startNodeIndex)
                    {
                        startNode.Text = startNode.Text.Substring(0, startMatchIndex - totalLength);
                        matchCleaned = true;
                    }
                    else if (matchCleaned && currentIndex == endNodeIndex)
                    {
                        endNode.Text = endNode.Text.Substring(endMatchIndex - totalLength);

                        break;
                    }
                    else if (matchCleaned)
                    {
                        tn.Remove();
                    }

                    totalLength += currentTextLength;
                    currentIndex++;
                }
            }

            EnsureSpacesInTextNode(startNode);
            EnsureSpacesInTextNode(endNode);
            // Runs that lay wholly inside the cut are removed as well, leaving only the two runs
            // that own startNode and endNode.
            RemoveRunsBetweenStartAndEndNodes(startNode, endNode);
        }

        /// <summary>
        /// Removes every sibling of node in the given direction within its parent, keeping
        /// RunProperties.
        /// </summary>
        private static void RemoveNodesInRun(OpenXmlElement node, Direction removeDirection)
        {
            OpenXmlElement nextNode = GetNextNode(node, removeDirection);
            while (nextNode != null)
            {
                OpenXmlElement removeNode = nextNode;
                nextNode = GetNextNode(nextNode, removeDirection);

                if (!(removeNode is RunProperties))
                {
                    removeNode.Remove();
                }
            }
        }

        /// <summary>
        /// Removes siblings in the given direction at each level from node up to the paragraph. For
        /// text in a run inside a hyperlink, that covers content after the text, after the run and
        /// after the hyperlink. Run properties are kept.
        /// </summary>
        private static void RemoveNodesInParagraph(OpenXmlElement node, Direction removeDirection)
        {
            OpenXmlElement nextNode = GetNextNode(node, removeDirection);
            while (nextNode != null)
            {
                OpenXmlElement removeNode = nextNode;
                nextNode = GetNextNode(nextNode, removeDirection);

                if (!(removeNode is RunProperties))
                {
                    removeNode.Remove();
                }
            }

            if (!(node.Parent is Paragraph))
            {
                RemoveNodesInParagraph(node.Parent, removeDirection);
            }
        }

        private static OpenXmlElement GetNextNode(OpenXmlElement node, Direction removeDirection)
        {
            OpenXmlElement nextNode = null;
            if (node != null)
            {
                if (removeDirection == Direction.Previous)
                {
                    nextNode = node.PreviousSibling();
                }
                else
                {
                    nextNode = node.NextSibling();
                }
            }

            return nextNode;
        }

        /// <summary>
        /// When tag removal left the start and end runs empty and the start run is the first run of
        /// its paragraph, a text-wrapping break that opens the next run is removed. This stops a
        /// removed line-start tag from leaving a blank line.
        /// </summary>
        private static void RemoveTextWrappingBreak(Text startNode, Text endNode)
        {
            if (String.IsNullOrEmpty(startNode.Parent.InnerText) &&
                String.IsNullOrEmpty(endNode.Parent.InnerText) &&
                startNode.Parent.PreviousSibling<Run>() == null)
            {
                Run nextRun = endNode.Parent.NextSibling<Run>();
                if (nextRun != null)
                {
                    IEnumerable<Break> breakElements = nextRun.Descendants<Break>();
                    if (breakElements.Count() > 0)
                    {
                        Break br = breakElements.First();
                        if (br.Type == null || br.Type == BreakValues.TextWrapping)
                        {
                            if (br.PreviousSibling() is RunProperties)
                            {
                                br.Remove();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If a space precedes the match, the pattern grows by a space in front; otherwise a
        /// following space is added behind. The widened pattern is then searched again from the
        /// start of allText.
        /// </summary>
        private static void CheckToRemoveExtraSpace(String allText,
            ref Match match,
            ref String escapedRegExString)
        {
            Boolean match2 = false;
            if (match.Index - 1 >= 0 &&
                allText[match.Index - 1] == ' ')
            {
                match2 = true;
                escapedRegExString = REGEX_SINGLESPACE + escapedRegExString;
            }
            else if (allText.Length > match.Index + match.Length &&
                allText[match.Index + match.Length] == ' ')
            {
                match2 = true;
                escapedRegExString = escapedRegExString + REGEX_SINGLESPACE;
            }

            if (match2)
            {
                match = Regex.Match(allText, escapedRegExString, RegexOptions.IgnoreCase);
            }
        }

        /// <summary>
        /// Removes sibling runs between the start node's run and the end node's run from both
        /// sides. When the runs are in different paragraphs, the first loop clears runs after the
        /// start run and the second clears runs before the end run.
        /// </summary>
        private static void RemoveRunsBetweenStartAndEndNodes(Text startNode, Text endNode)
        {
            if (endNode.Parent != null &&
                startNode.Parent != endNode.Parent)
            {
                while (startNode.Parent.NextSibling<Run>() != null &&
                    startNode.Parent.NextSibling<Run>() != endNode.Parent)
                {
                    startNode.Parent.NextSibling<Run>().Remove();
                }

                while (endNode.Parent.PreviousSibling<Run>() != null &&
                    endNode.Parent.PreviousSibling<Run>() != startNode.Parent)
                {
                    endNode.Parent.PreviousSibling<Run>().Remove();
                }
            }
        }

        /// <summary>
        /// Removes the first bookmark named _GoBack, compared ignoring case, and its matching end
        /// from the main document.
        /// </summary>
        private static void Remove_GoBackBookmark(MainDocumentPart document)
        {
            // remove '_GoBack" bookmark from document
            IEnumerable<BookmarkStart> goBackBookmarks = document.Document.Descendants<BookmarkStart>();
            if (goBackBookmarks != null &&
                goBackBookmarks.Count() > 0)
            {
                BookmarkStart startBookmark = goBackBookmarks.FirstOrDefault(b => String.Compare(b.Name, BOOKMARK_GOBACK, true) == 0);
                if (startBookmark != null)
                {
                    IEnumerable<BookmarkEnd> bookmarkEnd = document.Document.Descendants<BookmarkEnd>();
                    if (bookmarkEnd != null &&
                        bookmarkEnd.Count() > 0)
                    {
                        BookmarkEnd endBookmark = bookmarkEnd.FirstOrDefault(b => String.Compare(b.Id, startBookmark.Id, true) == 0);
                        if (endBookmark != null)
                        {
                            endBookmark.Remove();
                        }
                    }

                    // finally remove start bookmark
                    startBookmark.Remove();
                }
            }
        }

        /// <summary>
        /// Styles only the runs that are direct siblings between the two bookmarks; runs nested
        /// deeper keep their formatting.
        /// </summary>
        private void FormatHyperlinkRuns(BookmarkStart startBookmark, BookmarkEnd endBookmark, Boolean underline = false, String color = null)
        {
            for (OpenXmlElement element = startBookmark.NextSibling(); element != null && element != endBookmark; element = element.NextSibling())
            {
                if (element is Run)
                {
                    FormatHyperlinkRun((Run)element, underline, color);
                }
            }
        }

        /// <summary>
        /// Creates missing properties, applies the Hyperlink character style, and optionally adds
        /// single underline and the given color value.
        /// </summary>
        private void FormatHyperlinkRun(Run run, Boolean underline = false, String color = null)
        {
            if (run.RunProperties == null)
            {
                run.RunProperties = new RunProperties();
            }

            if (run.RunProperties.RunStyle == null)
            {
                run.RunProperties.RunStyle = new RunStyle();
            }

            run.RunProperties.RunStyle.Val = "Hyperlink";

            if (underline)
            {
                if (run.RunProperties.Underline == null)
                {
                    run.RunProperties.Underline = new Underline();
                }

                run.RunProperties.Underline.Val = UnderlineValues.Single;
            }

            if (color != null &&
                color.Length > 0)
            {
                if (run.RunProperties.Color == null)
                {
                    run.RunProperties.Color = new Color();
                }

                run.RunProperties.Color.Val = color;
            }
        }

        /// <summary>
        /// resultTextNode is set only on success, which happens only for a non-empty value.
        /// </summary>
        private Boolean ReplaceTextInTextNodesInternalWithResultNode(String value, Text startNode, Text endNode, Boolean removeExtraWhiteSpace, ref Text resultTextNode)
        {
            Boolean isSuccess = ReplaceTextInTextNodesInternal(value, startNode, endNode, removeExtraWhiteSpace);
            if (isSuccess)
            {
                resultTextNode = startNode;
            }

            return isSuccess;
        }

        /// <summary>
        /// Appends a non-empty value to startNode, spreading extra lines over new runs or
        /// paragraphs, cleans both paragraphs and returns true. An empty value only tidies the two
        /// paragraphs and returns false.
        /// </summary>
        private Boolean ReplaceTextInTextNodesInternal(String value,
            Text startNode,
            Text endNode,
            Boolean removeExtraWhiteSpace = true)
        {
            Boolean isSuccess = false;
            if (!String.IsNullOrEmpty(value))
            {
                // "a\r\nb\nc" gives ["a", "b", "c"]. The first line goes into startNode itself,
                // and the rest are handed to AddAdditionalLinesFromTagValue.
                List<String> lines = value.Split(new String[] { LINEFEED, CARRIAGERETURNLINEFEED }, StringSplitOptions.None).ToList<String>();

                startNode.Text += lines[0];

                // now if the text has line feeds, we need to append the lines to the run and paragraph
                if (lines.Count > 1)
                {
                    lines.RemoveAt(0);
                    AddAdditionalLinesFromTagValue(startNode, lines);
                }

                EnsureSpacesInTextNode(startNode);
                EnsureSpacesInTextNode(endNode);

                // remove empty paragraphs
                CleanAndRemoveParagraphIfEmpty(startNode.Parent.Parent as Paragraph);
                if (endNode.Parent != null &&
                    endNode.Parent.Parent != null)
                {
                    CleanAndRemoveParagraphIfEmpty(endNode.Parent.Parent as Paragraph);
                }

                isSuccess = true;
            }
            else
            {
                if (removeExtraWhiteSpace)
                {
                    // remove extra text wrapping break if available before start node
                    RemoveTextWrappingBreak(startNode, endNode);
                }

                // remove empty text and runs
                CleanParagraph(startNode.Parent.Parent as Paragraph);
                if (endNode.Parent != null)
                {
                    CleanParagraph(endNode.Parent.Parent as Paragraph);
                }
                isSuccess = false;
            }

            return isSuccess;
        }
        #endregion
    }
}
