/*
 * Builds a table of contents from the document's top-level bookmarks. Each title is word-wrapped
 * inside TOCRect, followed by a dot leader and a right-aligned page number, with a link annotation
 * pointing at the bookmark's destination. The single layout routine runs in two modes. Count mode
 * only walks the lines to find how many pages the TOC needs. Write mode adds the text to existing
 * pages starting at TOCStartPage. Both modes share the bookmark list, one graphic state and the
 * cached reserved width, and the target pages must already exist before LayoutTOC runs.
 */
using System;
using System.Collections.Generic;
using Datalogics.PDFL;
using Meldanix.Logging;

namespace Meldanix.PDF
{
    public class PDFTOCGenerator : IDisposable
    {
        #region Member Variables

        /// <summary>
        /// The info object is owned by the caller and is not disposed here.
        /// </summary>
        private PDFTOCGeneratorInfo _info;
        private GraphicState _gs;
        private List<Bookmark> _bookmarks;
        
        /// <summary>
        /// Holds the cached width of RESERVEDTEXT. A value of 0.0 means it has not been measured
        /// yet.
        /// </summary>
        private double _reservedWidth = 0.0;
        /// <summary>
        /// Its width is kept free at the right edge of every title line for the page number column.
        /// </summary>
        private const string RESERVEDTEXT = "XXX";
        private bool isDisposed = false;
        #endregion

        #region Constructor
        public PDFTOCGenerator(PDFTOCGeneratorInfo Info)
        {
            _info = Info;
            _gs = new GraphicState();
            // Only the first level of bookmarks is collected, at construction time.
            _bookmarks = getBookmarks(_info.DatalogicsDocument.BookmarkRoot);
        }
        #endregion
        
        #region Public Methods
        public int GetTOCPageCount()
        {
            return layout(true);
        }

        public void LayoutTOC()
        {
            layout(false);
        }
        #endregion

        #region Layout Method
        private int layout(bool forCount)
        {
            Text text = null;

            try
            {
                // Count mode starts at 1, so the returned value is a page count. Write mode starts
                // at the real page index and returns the last page it wrote to.
                int curPage = forCount ? 1 : _info.TOCStartPage;
                // TextRise is added once here and then FontSize times TextRise is subtracted
                // before each line. With the defaults, the first baseline sits at Top + 1.25 − 15.
                double yPos = _info.TOCRect.Top + _info.TOCTextState.TextRise;
                double xPos = _info.TOCRect.Left;
                double bodyWidth = this.bodyWidth;
                // Set when the cursor drops below the TOC bottom. The page break happens only when
                // another line actually needs placing, so a TOC that ends exactly at the bottom
                // adds no empty page. The flag carries over between bookmarks.
                bool myLineEnds = false;
                text = new Text();

                foreach (Bookmark bm in _bookmarks)
                {
                    // Bookmarks whose action is not a GoTo have no destination and are skipped
                    // entirely.
                    using (ViewDestination viewDestination = getViewDestination(bm))
                    {
                        if (viewDestination == null)
                        {
                            continue;
                        }

                        string strTitle = bm.Title;
                        // curCharIndex drives the loop and is set by the run builders. lineStart
                        // is the first character of the next line, and lineEnd is the index where
                        // the current line stopped.
                        int curCharIndex = 0;
                        int lineCounter = 0;

                        int lineStart = 0;
                        int lineEnd = 0;
                        double lineAdvance = 0.0;

                        while (curCharIndex < strTitle.Length)
                        {
                            // In write mode, the text built so far is attached to the current page
                            // and a fresh Text collects the next page's lines. Count mode only
                            // bumps the page number.
                            if (myLineEnds)
                            {
                                if (!forCount)
                                {
                                    // The using disposes the old Text once its contents have been
                                    // added to the page.
                                    using (Text pdftext = text)
                                    {
                                        updatePage(curPage, text);
                                    }                                

                                    text = new Text();
                                }

                                curPage++;
                                yPos = _info.TOCRect.Top + _info.TOCTextState.TextRise;
                                myLineEnds = false;
                            }

                            // Every line, including a title's first, moves the cursor down by one
                            // line spacing before it is placed.
                            advanceToNewLine(ref yPos);

                            // Leading spaces are skipped, and both indexes advance together so the
                            // loop condition stays in step.
                            while (lineStart < strTitle.Length && strTitle[lineStart] == ' ')
                            {
                                curCharIndex++;
                                lineStart++;
                            }

                            // If only spaces are left, the title is finished and nothing more is
                            // placed for it.
                            if (lineStart >= strTitle.Length)
                            {
                                break;
                            }

                            int spaceIndex = strTitle.IndexOf(' ', lineStart);
                            int tempPos = spaceIndex == -1 ? strTitle.Length : spaceIndex;

                            if (tempPos - lineStart > 0)
                            {
                                using (Matrix matrix = new Matrix(1.0, 0, 0, 1.0, xPos, yPos))
                                {
                                    // Builds one line's run and moves lineStart, lineEnd and
                                    // curCharIndex past the characters it consumed.
                                    using (TextRun run = createAutonameRun(strTitle, matrix, out curCharIndex, out lineEnd, ref lineStart))
                                    {
                                        lineAdvance = run.Advance;
                                        text.AddRun(run);
                                    }                                
                                }
                                // When the title's last line comes within 3 points of the body
                                // width, an empty line is added so the dots and number get their
                                // own line. For example, a body width of 400 and a line advance of
                                // 398 triggers it, and lineAdvance becomes the empty run's width.
                                if (lineEnd >= strTitle.Length && lineAdvance >= (bodyWidth - 3))
                                {
                                    advanceToNewLine(ref yPos);
                                    using (Matrix matrix = new Matrix(1.0, 0, 0, 1.0, xPos, yPos))
                                    {
                                        using (TextRun run = new TextRun("", _info.TOCFont, _gs, _info.TOCTextState, matrix))
                                        {
                                            text.AddRun(run);
                                            lineAdvance = run.Advance;
                                            lineCounter++;
                                        }
                                    }
                                }
                                // Counts the lines this title occupies. The link annotation uses
                                // this count for its height.
                                lineCounter++;

                                if (!forCount)
                                {
                                    // The page number and link are written only on the title's
                                    // final line.
                                    if (lineEnd == strTitle.Length)
                                    {
                                        writePageNumToTOC(viewDestination, xPos, yPos, lineAdvance, text, curPage, lineCounter);
                                    }
                                }
                                // The next line starts one past lineEnd, which steps over the
                                // separating space or past the last character placed.
                                lineStart = lineEnd + 1;
                            }

                            // The break is only flagged here and is handled at the top of the next
                            // line.
                            if (yPos < _info.TOCRect.Bottom)
                            {
                                myLineEnds = true;
                            }
                        }
                    }
                }

                // Whatever remains after the last bookmark goes onto the current page in write
                // mode.
                using (Text pdftext = text)
                {
                    if (!forCount)
                    {
                        updatePage(curPage, text);
                    }
                }


                return curPage;
            }
            catch (Datalogics.PDFL.LibraryException lex)
            {
                // PDFL errors are logged in readable form and then rethrown.
                ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(lex));
                throw;
            }
            finally
            {
                // Releases the Text still held, including when an exception left the loop early.
                text?.Dispose();
            }
        }
        #endregion

        #region Private Methods
        private double advanceToNewLine(ref double currentYPos)
        {
            // Line spacing is FontSize × TextRise, so with 12 and 1.25 each new line sits 15
            // points lower.
            return currentYPos -= _info.TOCTextState.FontSize * _info.TOCTextState.TextRise;
        }

        /// <summary>
        /// The TOC width minus the reserved page-number width. This is the room a title line may
        /// fill.
        /// </summary>
        private double bodyWidth
        { get { return _info.TOCRect.Width - reservedWidth; } }

        /// <summary>
        /// Titles with no space left in their remainder are split by width. All others wrap at word
        /// boundaries.
        /// </summary>
        private TextRun createAutonameRun(string strTitle, Matrix pdflMatrix, out int charCount, out int lineEnd, ref int lineStart)
        {
            TextRun cTextRun = null;

            //title doesn't have a space so it is split by width
            if (strTitle.Substring(lineStart).IndexOf(' ') == -1)
            {
                cTextRun = createAutonameRunWithoutSpace(strTitle, pdflMatrix, out charCount, out lineEnd, ref lineStart);
            }
            //title has spaces so use the AutonameTOC algorithm
            else
            {
                cTextRun = createAutonameRunWithSpaces(strTitle, pdflMatrix, out charCount, out lineEnd, ref lineStart);
            }
            return cTextRun;
        }

        /// <summary>
        /// Binary-searches the longest prefix of the remainder that fits the body width. For a
        /// 10-character remainder where 6 fit, the tried lengths are 5 (fits), 7 (too wide), 3, 5,
        /// then 6, and it stops when the next length equals the last one that fit.
        /// </summary>
        private TextRun createAutonameRunWithoutSpace(string strTitle, Matrix pdflMatrix, out int charCount, out int lineEnd, ref int lineStart)
        {
            string lineSubstring = strTitle.Substring(lineStart);

            TextRun cTextRun = new TextRun(lineSubstring, _info.TOCFont, _gs, _info.TOCTextState, pdflMatrix);

            if (cTextRun.Advance <= bodyWidth)
            {
                // The whole remainder fits, so charCount becomes the title length. That marks the
                // title as finished for the caller.
                charCount = strTitle.Length;
            }
            else
            {
                int charCurrent = lineSubstring.Length / 2;
                int charLower = 0;
                int charUpper = lineSubstring.Length;
                bool foundMatch = false;

                while (!foundMatch)
                {
                    cTextRun.Dispose();
                    cTextRun = new TextRun(lineSubstring.Substring(0, charCurrent), _info.TOCFont, _gs, _info.TOCTextState, pdflMatrix);
                    if (cTextRun.Advance > bodyWidth)
                    {
                        charUpper = charCurrent;
                        charCurrent = charUpper / 2;
                    }
                    else
                    {
                        charLower = charCurrent;
                        charCurrent += (charUpper - charCurrent) / 2;

                        if (charCurrent == charLower || charUpper - charLower == 1)
                        {
                            foundMatch = true;
                        }
                    }
                }
                // This is the index of the last character placed on the line, which the caller
                // steps past with lineEnd + 1.
                charCount = lineStart + lineSubstring.Substring(0, charCurrent).Length - 1;
            }
            lineEnd = charCount;
            lineStart = lineEnd;

            return cTextRun;
        }

        /// <summary>
        /// Starts with the first word and adds one word at a time while the run stays narrower than
        /// the body width. On overflow it rebuilds the run with the words that fitted. If even the
        /// first word is too wide, it falls back to splitting by width.
        /// </summary>
        private TextRun createAutonameRunWithSpaces(string strTitle, Matrix pdflMatrix, out int charCount, out int lineEnd, ref int lineStart)
        {
            int spaceIndex = strTitle.IndexOf(' ', lineStart);
            int tempPos = spaceIndex == -1 ? strTitle.Length : spaceIndex;
            int lineLength = tempPos - lineStart;

            TextRun cTextRun = new TextRun(strTitle.Substring(lineStart, lineLength), _info.TOCFont, _gs, _info.TOCTextState, pdflMatrix);
            charCount = lineLength + lineStart;
            lineEnd = charCount;
            int nextSpace;
            double textRunWidth = bodyWidth;
            while (cTextRun.Advance < textRunWidth && charCount < strTitle.Length)
            {
                // Math.Min keeps the search start inside the string when tempPos is already at its
                // end.
                nextSpace = strTitle.IndexOf(' ', Math.Min(tempPos + 1, strTitle.Length - 1));
                if (nextSpace == -1)
                {
                    nextSpace = strTitle.Length;
                }
                cTextRun.Dispose();
                cTextRun = new TextRun(strTitle.Substring(lineStart, nextSpace - lineStart), _info.TOCFont, _gs, _info.TOCTextState, pdflMatrix);
                if (cTextRun.Advance <= textRunWidth)
                {
                    tempPos = nextSpace;
                }
                else
                {
                    cTextRun = new TextRun(strTitle.Substring(lineStart, tempPos - lineStart), _info.TOCFont, _gs, _info.TOCTextState, pdflMatrix);
                    break;
                }
                lineEnd = tempPos;
                // charCount points just past the separating space, which moves the caller's loop
                // index forward.
                charCount = tempPos + 1;
            }
            // Only reachable when the first word alone overflows. That word is then split
            // mid-word.
            if (cTextRun.Advance > bodyWidth)
            {
                cTextRun.Dispose();
                cTextRun = createAutonameRunWithoutSpace(strTitle, pdflMatrix, out charCount, out lineEnd, ref lineStart);
            }
            // If only trailing spaces follow the line, the title counts as finished. For "Intro
            // ", lineEnd 5 becomes 7, so the page number is written and the outer loop ends.
            if (strTitle.TrimEnd(' ').Length <= lineEnd)
            {
                lineEnd = strTitle.Length;
            }

            return cTextRun;
        }

        /// <summary>
        /// Adds the dot leader and the right-aligned page number after a title's last line. It then
        /// places a link over all of that title's lines on the page where the title ends.
        /// </summary>
        private void writePageNumToTOC(ViewDestination pdflViewDestination, double xPos, double yPos, double advance, Text pdflText, int pageCount, int lineCount)
        {
            //number gets converted to actual page number
            int pdflPageNumber = pdflViewDestination.PageNumber+1;
            string strPageNumber = pdflPageNumber.ToString();

            //create run representing the left aligned dot text
            using (Matrix matrix = new Matrix(1.0, 0, 0, 1.0, xPos + advance, yPos))
            {
                // The dots start where the title text ends and stop short of the page number's
                // width.
                using (TextRun cTextRun = getDots(getPageNumberAdvance(strPageNumber, xPos, yPos), advance, xPos, matrix))
                {
                    pdflText.AddRun(cTextRun);
                }
            }

            //create run representing the right aligned page number
            using (Matrix matrix = new Matrix(1.0, 0, 0, 1.0, (_info.TOCRect.Right - getPageNumberAdvance(strPageNumber, xPos, yPos)), yPos))
            {
                using (TextRun cTextRun = new TextRun(strPageNumber, _info.TOCFont, _gs, _info.TOCTextState, matrix))
                {
                    pdflText.AddRun(cTextRun);
                }
            }            

            // The rectangle spans from the line start to 2 points past the right edge. Vertically
            // it runs from 2 points below the last line up by lineCount line spacings. For
            // example, a 3-line title covers yPos − 2 to yPos + 45 with default settings.
            using (LinkAnnotation pdflLinkAnnotation = new LinkAnnotation(_info.DatalogicsDocument.GetPage(pageCount), new Rect(xPos, yPos - 2.0, _info.TOCRect.Right + 2.0, yPos + _info.TOCTextState.FontSize * _info.TOCTextState.TextRise * lineCount)))
            {
                pdflLinkAnnotation.Destination = pdflViewDestination;
                pdflLinkAnnotation.NormalAppearance = pdflLinkAnnotation.GenerateAppearance();
                pdflLinkAnnotation.Highlight = HighlightStyle.Outline;
                pdflLinkAnnotation.Color = new Color(1.0, 1.0, 1.0);
            }
        }

        /// <summary>
        /// The page is obtained, updated and released for each batch of text. Its content is
        /// regenerated right after the text is added.
        /// </summary>
        private void updatePage(int page, Text text)
        {
            using (Page cPage = _info.DatalogicsDocument.GetPage(page))
            {
                cPage.Content.AddElement(text);
                cPage.UpdateContent();
            }
        }

        /// <summary>
        /// Finds the longest dot string narrower than the gap between the text and the page number.
        /// It grows the string 16 dots at a time, then 4, then 1, each pass starting from the last
        /// string that fit. If not even one dot fits, a single dot is still returned.
        /// </summary>
        private TextRun getDots(double offset, double lineAdvance, double xPos, Matrix matrix)
        {
            TextRun cTextRun = null;
            // The gap is the TOC right edge minus the page number width, minus the text's advance,
            // minus the start x.
            double requiredWidth = _info.TOCRect.Right - offset - lineAdvance - xPos;
            string[] dotText = { "................", "....", "." };
            string dotArrangement = ".";
        
            foreach (string str in dotText)
            {
                string dotArrangement2 = dotArrangement;
                cTextRun = new TextRun(dotArrangement2, _info.TOCFont, _gs, _info.TOCTextState, matrix);
                while (cTextRun.Advance < requiredWidth)
                {
                    dotArrangement = dotArrangement2;
                    dotArrangement2 += str;
                    cTextRun.Dispose();
                    cTextRun = new TextRun(dotArrangement2, _info.TOCFont, _gs, _info.TOCTextState, matrix);
                }
            }
            //this dispose is ok, because our FOR loop will have assigned a value to the object, rather than a constructor returning an object we needed.
            cTextRun.Dispose();
            return new TextRun(dotArrangement, _info.TOCFont, _gs, _info.TOCTextState, matrix);
        }

        /// <summary>
        /// Measures the page number's width with a temporary run. Both the dot leader and the right
        /// alignment use this width.
        /// </summary>
        private double getPageNumberAdvance(string pageNumber, double xPos, double yPos)
        {
            //We don't need the PDFLTextRun here, so it should be disposed.
            using (Matrix matrix = new Matrix(1.0, 0, 0, 1.0, xPos, yPos))
            {
                using (TextRun cTextRun = new TextRun(pageNumber, _info.TOCFont, _gs, _info.TOCTextState, matrix))
                {
                    return cTextRun.Advance;
                }
            }            
        }

        /// <summary>
        /// A bookmark with no action uses its own view destination, and a GoTo action supplies its
        /// target. Any other action yields null, which makes layout skip the bookmark.
        /// </summary>
        private ViewDestination getViewDestination(Bookmark bookmark)
        {
            if (bookmark.Action == null)
            {
                return bookmark.ViewDestination;
            }

            //GoToActions
            else if (bookmark.Action is GoToAction)
            {
                return (bookmark.Action as GoToAction).Destination;
            }

            return null;
        }

        /// <summary>
        /// Lists only the direct children of the given node and does not descend into nested
        /// bookmarks.
        /// </summary>
        private List<Bookmark> getBookmarks(Bookmark node)
        {
            List<Bookmark> bookmarks = new List<Bookmark>();
            
            if (node.HasChildren())
            {
                for (Bookmark cBookmark = node.FirstChild; cBookmark != null; cBookmark = cBookmark.Next)
                {
                    bookmarks.Add(cBookmark);
                }
            }
            return bookmarks;
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Measured on first use with an identity matrix and reused afterwards. A measured width of
        /// 0.0 would be measured again on every access.
        /// </summary>
        private double reservedWidth
        {
            get
            {
                if (_reservedWidth == 0.0)
                {
                    //We only need the width of the object, so it doesn't need to be retained.

                    using (TextRun cTextRun = new TextRun(RESERVEDTEXT, _info.TOCFont, _gs, _info.TOCTextState, new Matrix()))
                    {
                        _reservedWidth = cTextRun.Advance;
                    }
                }
                return _reservedWidth;
            }
        }
        #endregion

        /// <summary>
        /// Releases the graphic state and the collected bookmarks but not _info, which has its own
        /// Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    _gs.Dispose();

                    foreach (Bookmark b in _bookmarks)
                    {
                        b.Dispose(); //memory leak identified for every PDF that has Table of Contents. it depends on the bookmarks count . in a 200 page PDF, 6 pages are toc pages. This resulted in a complete leak of 18KB.
                    }
                }
                isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public class PDFTOCGeneratorInfo : IDisposable
        {
            private bool isDisposed = false;
            /// <summary>
            /// Derives the page and TOC rectangles from the first page and creates the Arial font
            /// and text state that every TOC run uses.
            /// </summary>
            public PDFTOCGeneratorInfo(PDFDocument doc, double pageWidth, double pageHeight)
            {
                DatalogicsDocument = doc.Document;
                // The first page's MediaBox supplies the lower-left corner. The given width and
                // height become the upper-right coordinates.
                PageRect = getPageRect(DatalogicsDocument.GetPage(0).MediaBox, pageWidth, pageHeight);            
                // Leaves a 72-point (one inch) margin on every side of the page rectangle.
                TOCRect = new Datalogics.PDFL.Rect(PageRect.Left + 72, PageRect.Bottom + 72, PageRect.Right - 72, PageRect.Top - 72);
                TOCFont = new Font("Arial", FontCreateFlags.Embedded | FontCreateFlags.Subset);
                TOCTextState = new TextState();
                // The generator uses TextRise as the line spacing factor and as the top offset,
                // not only as a baseline shift.
                TOCTextState.TextRise = 1.25;
                TOCTextState.FontSize = 12.0;
                // This is a zero-based page index passed to GetPage. Set it before LayoutTOC if
                // the TOC does not start on the first page.
                TOCStartPage = 0;
            }

            public Datalogics.PDFL.Document DatalogicsDocument { get; set; }
            public Datalogics.PDFL.Rect PageRect { get; set; }
            public Datalogics.PDFL.Rect TOCRect { get; set; }
            public Datalogics.PDFL.TextState TOCTextState { get; set; }
            public Datalogics.PDFL.Font TOCFont { get; set; }
            public int TOCStartPage { get; set; }

            private Datalogics.PDFL.Rect getPageRect(Datalogics.PDFL.Rect firstPage, double width, double height)
            {
                return new Datalogics.PDFL.Rect(firstPage.LLx, firstPage.LLy, width, height);
            }
            /// <summary>
            /// Releases the rectangles, text state and font, but leaves the document to its owner.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!isDisposed)
                {
                    if (disposing)
                    {
                        //clear members
                        this.PageRect.Dispose();
                        this.TOCRect.Dispose();
                        this.TOCTextState.Dispose();
                        this.TOCFont.Dispose();
                    }
                    isDisposed = true;
                }
            }
            public void Dispose()
            {
                Dispose(true);
            }
        }
    }
}
