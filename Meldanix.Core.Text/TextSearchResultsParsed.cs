using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace Meldanix.Core.Text
{
    /// <summary>
    /// Search results for a parsed report document: the parser raises one event per text line, each
    /// line is matched against the search, and hits are queued so GetNextHit can hand them out one
    /// at a time.
    /// </summary>
    internal class TextSearchResultsParsed : TextSearchResults
    {
        /// <summary>
        /// Holds the hits found in the pages scanned most recently. _position is one past the
        /// current hit, so Current reads _hits[_position - 1] and is only valid after MoveNext has
        /// returned true.
        /// </summary>
        class PageSearchHitEnumerator : IEnumerator<ITextSearchItem>
        {
            List<TextSearchItem> _hits = new List<TextSearchItem>();
            int _position = 0;
            bool _isDisposed;
            internal void AddHit(TextSearchItem hit)
            {
                _hits.Add(hit);
            }

            internal void Clear()
            {
                _hits.Clear();
            }

            #region IEnumerator<ITextSearchItem> Members

            public ITextSearchItem Current
            {
                get { return _hits[_position - 1]; }
            }

            public void Dispose()
            {
                if (!_isDisposed)
                {
                    _hits.Clear();
                    _hits = null;
                    _isDisposed = true;
                }


            }

            #endregion

            #region IEnumerator Members

            object System.Collections.IEnumerator.Current
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }

            /// <summary>
            /// Running past the end moves _position back to Count - 1, with a floor of 0. Hits
            /// added after that are only returned once _position has been set back to 0 by Reset.
            /// </summary>
            public bool MoveNext()
            {

                _position++;
                if (_position > _hits.Count)
                {
                    _position = _hits.Count - 1;
                    if (_position < 0)
                        _position = 0;
                    return false;
                }
                return true;
            }

            public void Reset()
            {
                _position = 0;
            }

            #endregion
        }
        /// <summary>
        /// Cap on hits handed out per document when no report is built. When a report is being
        /// built, every hit is kept.
        /// </summary>
        const int MAX_HITS_PER_DOCUMENT = 4096;
        int _position = 0;
        //initialize this at 256, and make sure if it ever needs to be increased that it is increased to a multiple of 16.
        //the reason is that this method with SSE extensions can run off the end of the buffer in a straam of bytes.
        //normally this should be fine, but if the extensions are going so fast that it pulls the first line in memory and it's processing and then crosses a memory boundary, and stream of bytes is on the 16 byte memory boundary, this will cause an AV
        //there are so many factors (and the cost in performance), it's just better to up it intially so this never happens.
        byte[] _byteLine_Decompressed = new byte[256];
        char[] _charLine_Decompressed = new char[256];
        PageSearchHitEnumerator _hits = new PageSearchHitEnumerator();

        ReportGenerator _reportGenerator;
        long _maxPage;
        SearchParams _searchParams;

        /// <summary>
        /// Number of pages the parser is asked to scan each time the queued hits run out.
        /// </summary>
        const int PAGES_TO_SCAN = 30;

        internal TextSearchResultsParsed(Session session, ITextDocumentParser parser, TextSearchProperties properties, DocumentTypeProperties dtProps)
            : base(session, parser, properties, dtProps)
        {
            if (properties.CreateReport)
            {
                _reportGenerator = new ReportGenerator(session, properties.LinesBefore, properties.LinesAfter, properties.SearchString, properties.ReportDescription, properties.DocumentID);
            }
            setPropertiesOnTextSearch(properties);
        }
        internal TextSearchResultsParsed(Session session, ITextDocumentParser parser, TextSearchProperties properties,
            DocumentTypeProperties dtProps, long docID, out ExternalReportResultsGenerator report)
            : base(session, parser, properties, dtProps)
        {
            if (properties.CreateReport)
            {
                _reportGenerator = new ExternalReportResultsGenerator(session, properties.LinesBefore, properties.LinesAfter, properties.SearchString, properties.ReportDescription, docID);
            }
            // This is null when CreateReport is false, because _reportGenerator is never assigned
            // in that case.
            report = _reportGenerator as ExternalReportResultsGenerator;
            setPropertiesOnTextSearch(properties);
        }

        /// <summary>
        /// Returns the next queued hit, or scans more pages when the queue is empty. Returns null
        /// when the document is finished, when the parser has been released, or when the hit cap is
        /// reached. Once the cap is reached, the parser is disposed and set to null, so every later
        /// call returns null immediately.
        /// </summary>
        public override ITextSearchItem GetNextHit()
        {
            if (Parser == null)
                return null;

            ITextSearchItem hit = null;

            do
            {
                if (_hits.MoveNext())
                {
                    if (_reportGenerator == null)
                    {
                        // _position counts hits that have been returned, not hits that were found.
                        // It is never reset, so the cap covers the whole document. For example,
                        // the 4097th hit ends the search.
                        if (++this._position > MAX_HITS_PER_DOCUMENT)
                        {
                            hit = null;
                            _hits.Clear();
                            _hits.Reset();
                            Parser.Dispose();
                            Parser = null;
                            return null;
                        }
                    }
                    hit = _hits.Current;
                }
                else
                {
                    //get the max page early so we know when to stop scanning
                    if (_maxPage == 0 && Parser.HasParsedEntireFile)
                        _maxPage = Parser.PageCount;

                    // The end of the document is only accepted once the parser has read the entire
                    // file. Until then _maxPage can still be 0, and scanning goes on page by page.
                    if (++this.CurrentPage > _maxPage && Parser.HasParsedEntireFile)
                    {
                        if (_reportGenerator != null)
                        {
                            // The report is finalized here, after the last page. Only a plain
                            // ReportGenerator is imported as a document. The external generator is
                            // returned to the caller through the constructor's out parameter
                            // instead.
                            _reportGenerator.FinalizeReport();
                            if (!(_reportGenerator is ExternalReportResultsGenerator))
                            {
                                Document reportDoc = _reportGenerator.ImportReport();
                                if (reportDoc != null)
                                    _reportDocumentID = reportDoc.ID;
                            }
                        }
                        return null;
                    }
                    // The queue is cleared before the scan because the line events raised by
                    // ScanPagesForTextSearch refill it through addHit. CurrentPage is one-based,
                    // so the scan starts at CurrentPage - 1.
                    _hits.Clear(); _hits.Reset();
                    Parser.ScanPagesForTextSearch(this.CurrentPage - 1, PAGES_TO_SCAN);
                }
            } while (hit == null);
            
            return hit;

        }
        /// <summary>
        /// This method is not implemented, or used
        /// </summary>
        public override ITextSearchItem GetPreviousHit()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override IEnumerator<ITextSearchItem> GetEnumerator()
        {
            return new TextSearchResultsParsedEnumerator(this);
        }

        #region private
        /// <summary>
        /// Subscribes to line events, then prepares the search string. This must run before
        /// SetParserSpecificProperties, which reads the SearchString left behind by these steps.
        /// </summary>
        private void setPropertiesOnTextSearch(TextSearchProperties properties)
        {
            //we want to get the text lines as we parse them up.
            Parser.TextLineParsed += new TextLineParsed(_parser_TextLineParsed);

            //if we are doing a non-text search, the parse the string up and lottsa lovin'
            if (properties.SearchType != SearchType.Text)
                parseNonTextSearchString(this.SearchString);
            //we are not traditionally dealing with searching whitespaces, the only reason bugs are entered is to have preposterous search strings
            else if (String.IsNullOrWhiteSpace(this.SearchString))
                throw new Exception("A text search cannot be performed on a single white space character.");

            //if the string contains a wildcard we need to remove it for two reasons.
            //one, if it's not the first or last character it will not fit the algorithm we use to search
            //two, the file parser (SWIG parser) can handle it for us, saving us time and heartache
            if (properties.WildcardSearch)
            {
                // Each pass removes one '*'. A '*' at the start is dropped, and a '*' further in
                // cuts the string at that point, so only the text before the first inner '*'
                // survives. For example, "*ab*cd" becomes "ab".
                int loc;
                while ((loc = this.SearchString.IndexOf('*')) > -1)
                {
                    if (loc > 0)
                        this.SearchString = this.SearchString.Substring(0, loc);
                    else if (loc == 0)
                        this.SearchString = this.SearchString.Substring(loc + 1);
                }
            }

            //this sets _search_string, _charLength
            properties.SetParserSpecificProperties(Parser);
        }
        /// <summary>
        /// Picks the buffer to match against. The returned array can be longer than the line, so
        /// callers must only read up to lineLength, which is trimmed of control characters.
        /// </summary>
        private char[] getSearchLine(TextLineParsedArgs e, bool compressedSearch, out long lineLength)
        {
            char[] retVal = null;
            lineLength = e.CharacterLineLength;
            if (compressedSearch)
                retVal = e.CharacterLine;
            else
                retVal = decompressBytes(e, out lineLength);
            lineLength = TextDocumentParser.GetLineLengthWithoutControlCharacters(retVal, (int)lineLength);
            return retVal;
        }

        /// <summary>
        /// This method decompresses bytes into a character array (assumed to be bytes if you're calling a non unicode function)
        /// We can't guarantee that we are going to have an array of the correct size, so we are going to return a line length which we can parse 
        /// with Marshal.Copy or array.Copy.  The new array is a current objects data member, it's actual length may be larger than 
        /// the size but we need to consider lineLength as the size, and use lineLength in functions using more .NET code.
        /// </summary>
        private char[] decompressBytes(TextLineParsedArgs e, out long lineLength)
        {
            // Decompression reuses member buffers, so the returned array is overwritten by the
            // next line. Anything that has to survive must be copied out, as
            // addInformationToReport does.
            lineLength = 0;
            int bytesLength = 0;
            //we do not bother decompressing into a non-unicode encoding, we pass the values straight back through and the caller
            //must assume that the array is a member variable which may be used by a different thread (or function)
            if (Parser.CompressionAgentType == global::Meldanix.Core.Compression.CompressionAgent.NONE)
            {
                lineLength = e.CharacterLineLength;
                return e.CharacterLine;
            }
            
            //null bytes
            //first Byte byte array to catch any control characters
            int bytesDecompressed = Meldanix.Core.Compression.CompressionAgentUtility.Decompress(Parser.CompressionAgentType, e.ByteLine, (int)e.ByteLineLength, ref bytesLength, ref _byteLine_Decompressed);

            //now fill the character array with the decompressed array
            //we always want to check the length as if we are in the wrong encoding
            //this way we always have the correct length
            if (bytesDecompressed > _charLine_Decompressed.Length)
                _charLine_Decompressed = new char[bytesDecompressed];
            // The char buffer is grown to hold as many chars as there are decompressed bytes.
            // GetChars returns the number of chars actually written, and that number becomes
            // lineLength.
            lineLength = Parser.CurrentEncoding.GetChars(_byteLine_Decompressed, 0, bytesDecompressed, _charLine_Decompressed, 0);
            return _charLine_Decompressed;
        }

        /// <summary>
        /// Splits a numeric search into start and end strings, using the first connector word
        /// found. "To" is checked before "Or", and "Or" before "And", and matching ignores case.
        /// For example, "&gt;=10 to 20" gives start "&gt;=10" and end "20" with the To connector.
        /// Without a connector, both start and end hold the whole string.
        /// </summary>
        private void parseNonTextSearchString(string searchString)
        {
            _searchParams = new SearchParams(this.Parser);
            _searchParams.SearchConnector = SearchConnector.None;
            _searchParams.StartSearchOperator = SearchOperator.LessThan;
            _searchParams.EndSearchOperator = SearchOperator.LessThan;
            _searchParams.OriginalString = searchString;
            searchString = searchString.Trim();
            int loc = -1;

            // The connector is found as a substring anywhere in the text, not as a separate word.
            // Its length, 2 or 3, is skipped to reach the end part.
            if ((loc = searchString.IndexOf("To", StringComparison.InvariantCultureIgnoreCase)) > -1)
            {
                _searchParams.SearchConnector = SearchConnector.To;
                _searchParams.StartString = searchString.Substring(0, loc).Trim();
                _searchParams.EndString = searchString.Substring(loc + 2).Trim();
            }
            else if ((loc = searchString.IndexOf("Or", StringComparison.InvariantCultureIgnoreCase)) > -1)
            {
                _searchParams.SearchConnector = SearchConnector.Or;
                _searchParams.StartString = searchString.Substring(0, loc).Trim();
                _searchParams.EndString = searchString.Substring(loc + 2).Trim();
            }
            else if ((loc = searchString.IndexOf("And", StringComparison.InvariantCultureIgnoreCase)) > -1)
            {
                // AndSearch tells the parser that both the first and the second value must be
                // found, tracked through FoundFirst and FoundSecond.
                Parser.AndSearch = true;
                _searchParams.SearchConnector = SearchConnector.And;
                //I would assume this would be greater than one otherwise it wouldn't get caught in the exception above
                _searchParams.StartString = searchString.Substring(0, loc).Trim();
                _searchParams.EndString = searchString.Substring(loc + 3).Trim();
            }
            else
            {
                _searchParams.StartString = searchString;
                _searchParams.EndString = searchString;
            }

            // A leading operator is taken off the start and end strings, and the text with the
            // operator is kept in RawStartString and RawEndString. An empty result leaves the
            // string unchanged.
            searchString = checkSearchStringForOperator(_searchParams.StartString, out _searchParams.StartSearchOperator);
            if (!String.IsNullOrEmpty(searchString))
            {
                _searchParams.RawStartString = _searchParams.StartString;
                _searchParams.StartString = searchString;
            }

            searchString = checkSearchStringForOperator(_searchParams.EndString, out _searchParams.EndSearchOperator);
            if (!String.IsNullOrEmpty(searchString))
            {
                _searchParams.RawEndString = _searchParams.EndString;
                _searchParams.EndString = searchString;
            }
        }

        /// <summary>
        /// Reads a leading &lt;, &lt;=, &gt;, &gt;= or = and returns the remaining text, trimmed.
        /// With no operator the result is Equal. An empty input returns null and leaves op as
        /// Equal.
        /// </summary>
        private string checkSearchStringForOperator(string searchString, out SearchOperator op)
        {
            op = SearchOperator.Equal;

            if (searchString.Length > 0)
            {
                int operatorLength = 0;
                if (searchString[0] == '<')
                {
                    operatorLength++;
                    op = SearchOperator.LessThan;
                    if (searchString[1] == '=')
                    {
                        operatorLength++;
                        op = SearchOperator.LessThanEqual;
                    }
                }
                else if (searchString[0] == '>')
                {
                    operatorLength++;
                    op = SearchOperator.GreaterThan;
                    if (searchString[1] == '=')
                    {
                        operatorLength++;
                        op = SearchOperator.GreaterThanEqual;
                    }
                }
                else if (searchString[0] == '=')
                {
                    operatorLength++;
                    op = SearchOperator.Equal;
                }
                return searchString.Substring(operatorLength).Trim();
            }
            return null;
        }

        /// <summary>
        /// Copies the current line into the context buffer, which is keyed by file line number. The
        /// entry from BufferLimit lines back is taken out and reused. Returns the line that is now
        /// LinesAfter lines behind, whose context is complete if it had a hit.
        /// </summary>
        private long addInformationToReport(TextLineParsedArgs e, ReportGenerator reportGen)
        {
            long hitCheck = 0;
            ReportGeneratorHitInfo hitInfo = null;

            //gets the starting line
            hitCheck = reportGen.FileLineNumber - (reportGen.BufferLimit);
            //the line that will need to be checked to add the hit information
            long checkLine = reportGen.FileLineNumber - (reportGen.LinesAfter);

            // A buffer entry is reused so that steady scanning does not allocate a new object for
            // every line.
            reportGen.HitInfoBuffer.TryGetValue(hitCheck, out hitInfo);

            //always remove it
            reportGen.HitInfoBuffer.Remove(hitCheck);

            //if we haven't used it before, create it, if we have, clear it
            if (hitInfo == null)
                hitInfo = new ReportGeneratorHitInfo(Parser.CompressionAgentType, Parser.CurrentEncoding);
            else
                hitInfo.Clear();

            //copy the line into place
            if (hitInfo.CompressionType != Meldanix.Core.Compression.CompressionAgent.NONE)
            {
                hitInfo.LineAsBytesLength = e.ByteLineLength;
                //this is another instance where memory allocation is like an onion, ugh!
                //each one keeps peeling back the layers
                //so make sure that we have the right size (don't peel back layers) if a line is longer than the next line we parse
                if (hitInfo.LineAsBytes.Length < hitInfo.LineAsBytesLength)
                    hitInfo.LineAsBytes = new byte[hitInfo.LineAsBytesLength];
                //we can't take the temp decompressed buffer because it's reused, we need a sepearate buffer
                Array.Copy(e.ByteLine, hitInfo.LineAsBytes, hitInfo.LineAsBytesLength);
            }
            else
            {
                hitInfo.LineAsCharactersLength = e.CharacterLineLength;
                //see above, same logic here.
                if (hitInfo.LineAsCharacters.Length < hitInfo.LineAsCharactersLength)
                    hitInfo.LineAsCharacters = new char[hitInfo.LineAsCharactersLength];
                Array.Copy(e.CharacterLine, hitInfo.LineAsCharacters, hitInfo.LineAsCharactersLength);
            }

            //we always re-add this to the dictionary
            //we may have read this from there, or we made a new one
            //this way we reset the position so we knew we just used it.
            reportGen.HitInfoBuffer.Add(reportGen.FileLineNumber, hitInfo);

            //always make a new one for each new line, most will be null anyway.
            reportGen.LineHits = new List<ITextSearchItem>();
            // Lines that have hits are taken out of LineHits in updateReportWithHitInformation,
            // which runs after this line's search.
            return checkLine;
        }

        /// <summary>
        /// Records the hits on the current line, writes the report entry for the line LinesAfter
        /// back if it had hits, and then advances FileLineNumber. That counter must move by exactly
        /// one per line so that the buffer keys stay aligned.
        /// </summary>
        private void updateReportWithHitInformation(long hitCheck, ReportGenerator reportGen)
        {
            if (reportGen != null)
            {
                if (reportGen.LineHits.Count > 0)
                    reportGen.TotalHitsForReport.Add(reportGen.FileLineNumber, reportGen.LineHits);

                //if this line needs to output context lines, preparePageForReportGenerator that here
                if (reportGen.TotalHitsForReport.ContainsKey(hitCheck))
                    reportGen.GenerateReportEntry(hitCheck, reportGen.LinesBefore);
                reportGen.FileLineNumber++;
            }
        }

        private void processLine(TextLineParsedArgs e)
        {
            bool compressedSearch = false;
            long hitInfoCheckLine = 0;
            if (_reportGenerator != null)
            {
                hitInfoCheckLine = addInformationToReport(e, _reportGenerator);
            }
            //originally we had made a copy, now we want to pass the compression agent to the text search
            compressedSearch = (Parser.CompressionAgentType == Meldanix.Core.Compression.CompressionAgent.NONE) || (Parser.CompressionAgentType == global::Meldanix.Core.Compression.CompressionAgent.WORDPACK) || Parser.Decompress;

            switch (this.TextSearchProps.SearchType)
            {
                case SearchType.Text:
                    // The flag is inverted, so the search methods' compressedSearch parameter is
                    // true when the line still needs decoding. In that case they match on the raw
                    // buffer and the compressed search tables.
                    searchTextMatch(e, !compressedSearch);
                    break;
                case SearchType.Number:
                    // A number search is routed by the operator on the start value only. The end
                    // operator is handled inside each method.
                    if (_searchParams.StartSearchOperator == SearchOperator.LessThan || _searchParams.StartSearchOperator == SearchOperator.LessThanEqual)
                        searchNumericMatch_LessThan(e, !compressedSearch);
                    else if (_searchParams.StartSearchOperator == SearchOperator.GreaterThan || _searchParams.StartSearchOperator == SearchOperator.GreaterThanEqual)
                        searchNumericMatch_GreaterThan(e, !compressedSearch);
                    else
                        searchNumericMatch_Equal(e, !compressedSearch);
                    break;
                case SearchType.NumberFormatted:
                    //search_string format must equal the line format
                    //token indexes must also match
                    //Matching issue :TD - 13432 Tokens may have the same format when doing an "or" search.
                    //So need to search on all the possible combinations of the search string .For example,
                    //TD order Search (123-11, 123-21) should be able to recognize any order such as 123-21-1234.
                    //it does not have to be  "123-21-"
                    searchNumericMatch_Formatted(e, !compressedSearch);
                    break;
                case SearchType.Currency:
                    searchCurrency(e, !compressedSearch);
                    break;
            }

            if (_reportGenerator != null)
                updateReportWithHitInformation(hitInfoCheckLine, _reportGenerator);
        }

        /// <summary>
        /// Queues the hit for GetNextHit and, when a report is being built, also adds it to the
        /// current line's hits and to the total.
        /// </summary>
        private void addHit(long foundIndex, long length, string line, string hit)
        {
            TextSearchItem tsi = TextSearchItem.CreateTextSearchItem(_session, foundIndex, length, line, this.CurrentPage, CurrentLine, this.DocTypeProps, this.TextSearchProps, hit);
            _hits.AddHit((TextSearchItem)tsi);
            if (_reportGenerator != null)
            {
                _reportGenerator.LineHits.Add(tsi);
                _reportGenerator.TotalHits++;
            }
        }

        //This code is source for the parsers.  It handles the searching of each line individually
        #region Event Handling
        void _parser_TextLineParsed(TextLineParsedArgs e)
        {
            CurrentPage = e.Page;
            CurrentLine = e.LineNumber;
            processLine(e);
        }
        #endregion

        /// <summary>
        /// Keeps only the digit characters and parses them. For example, "12-3A4" gives 1234.
        /// Returns -1 when there are no digits. Long digit runs throw on overflow.
        /// </summary>
        private static long stripFormatting(string text)
        {
            StringBuilder retVal = new StringBuilder(20);

            for (int i = 0; i < text.Length; i++)
            {
                if (char.IsNumber(text[i]))
                    retVal.Append(text[i]);
            }
            if (retVal.Length > 0)
                return long.Parse(retVal.ToString());
            return -1;

        }

        #endregion

        #region text search
        /// <summary>
        /// A right-to-left comparison using bad-character and good-suffix shift tables. When a
        /// match is found on the raw buffer, the method runs again on the decoded line and stops
        /// this pass, so hits are only reported from the decoded text.
        /// </summary>
        private void searchTextMatch(TextLineParsedArgs e, bool compressedSearch)
        {
            //the main differences we are passing the length/buffer of the corresponding compressed or uncompressed search string and bad characters/good suffix values
            char[] search_string = compressedSearch ? TextSearchProps.SearchStringChar_Compressed : TextSearchProps.SearchStringChar;
            char[] search_string_lower = compressedSearch ? TextSearchProps.SearchStringLower_Compressed : TextSearchProps.SearchStringLower;
            char[] search_string_upper = compressedSearch ? TextSearchProps.SearchStringUpper_Compressed : TextSearchProps.SearchStringUpper;
            int[] bad_character = compressedSearch ? TextSearchProps.BadCharacterShift_Compressed : TextSearchProps.BadCharacterShift;
            int[] good_suffix = compressedSearch ? TextSearchProps.GoodSuffixShift_Compressed : TextSearchProps.GoodSuffixShift;
            int search_length = search_string.Length;
            long lineLength = 0;
            char[] currentLine = getSearchLine(e, compressedSearch, out lineLength);

            int position = 0;

            //SearchString length used to be e.LineLength, now we are using the
            //buffer that was passed because the decompressed string is longer
            while (position <= lineLength - search_length)
            {
                int i;
                //in theory the first if will usually be a large percentage of the time
                if (TextSearchProps.CaseSensitive)
                {
                    for (i = search_length - 1; i >= 0; --i)
                    {
                        // When wildcard search is on, a '?' in the upper-case pattern matches any
                        // character.
                        if (!(search_string[i] == currentLine[i + position] || (TextSearchProps.WildcardSearch && search_string_upper[i] == '?')))
                            break;
                    }
                }
                else
                {
                    for (i = search_length - 1; i >= 0; --i)
                    {
                        if (!(search_string_lower[i] == currentLine[i + position] ||
                            search_string_upper[i] == currentLine[i + position] ||
                            (TextSearchProps.WildcardSearch && search_string_upper[i] == '?')))
                            break;
                    }
                }
                if (i < 0)
                {
                    if (compressedSearch)
                    {
                        searchTextMatch(e, false);
                        break;
                    }
                    bool columnResult = false;
                    bool wordResult = false;

                    // The column and whole-word checks use SearchString.Length, because after the
                    // recursion the line is decoded and its positions line up with the plain
                    // search string.
                    if (!TextSearchProps.UseColumnSearch || ((TextSearchProps.UseColumnSearch && TextSearchProps.ColumnStart <= position) && (TextSearchProps.ColumnEnd + 1 >= position + this.SearchString.Length)))
                        columnResult = true;
                    if (!TextSearchProps.WholeWordMatch || ((TextSearchProps.WholeWordMatch && (position == 0 || !Char.IsLetter(currentLine[position - 1])))) &&
                        (position + this.SearchString.Length == lineLength || !Char.IsLetter(currentLine[position + this.SearchString.Length])))
                        wordResult = true;

                    if (columnResult && wordResult)
                        addHit(position, this.SearchString.Length, new string(currentLine, 0, (int)lineLength), new string(currentLine, position, this.SearchString.Length));
                    // After a full match the pattern shifts by good_suffix[0], so an overlapping
                    // match may be skipped, depending on how that table was built.
                    position += good_suffix[0];
                }
                else if (currentLine[i + position] <= 255 && !TextSearchProps.WildcardSearch)
                    position += Math.Max(good_suffix[i], currentLine[i + position] > 255 ? 0 : bad_character[currentLine[i + position]] - search_length + 1 + i);
                else //Match
                    position++;
            }
        }
        #endregion

        #region numerical match

        /// <summary>
        /// Scans the line for integer digit runs, with an optional '-' directly before them, and
        /// compares each complete number. The value is built as it is read, so a leading '-' makes
        /// the number negative. For example, "-42" is read as 0, -4, -42.
        /// </summary>
        private void searchNumericMatch_Equal(TextLineParsedArgs e, bool compressedSearch)
        {
            long search1 = long.Parse(_searchParams.StartString);
            long search2 = long.Parse(_searchParams.EndString);

            long lineLength;
            char[] currentLine = getSearchLine(e, compressedSearch, out lineLength);
            bool negative = false;
            bool match = false;
            long newNumber = 0;
            int charCount = 0;
            int currLoc = 0;
            for (int i = 0; i < lineLength; i++)
            {
                //if it's not a number, reset and start over
                if (!char.IsDigit(currentLine[i]))
                {
                    negative = (currentLine[i] == '-');
                    newNumber = 0;
                    charCount = 0;
                    continue;
                }

                //reset match
                match = false;

                if (!negative)
                    newNumber = newNumber * 10 + (currentLine[i] - '0');
                else
                    newNumber = newNumber * 10 - (currentLine[i] - '0');
                charCount++;
                //overflow, reset and continue															
                if ((newNumber < 0) != negative)
                {
                    newNumber = 0;
                    charCount = 0;
                    while (i < lineLength && char.IsDigit(currentLine[i]))
                        i++;
                    continue;
                }
                //this line makes sure we end the number and not assume it went to number of characters long
                //for instance: Num_Search= 1.  1000 would not match
                if (i + 1 == lineLength || !char.IsDigit(currentLine[i + 1]))
                {
                    if (this._searchParams.SearchConnector == SearchConnector.To)
                    {
                        match = newNumber >= search1 && newNumber <= search2;
                    }
                    else if (this._searchParams.SearchConnector == SearchConnector.Or)
                    {
                        match = newNumber == search1 || newNumber == search2;
                    }
                    else if (this._searchParams.SearchConnector == SearchConnector.And)
                    {
                        if (newNumber == search1)
                        {
                            //if we are scanning the uncompressed line, and something was found, we do NOT want to shortcut
                            //the search, otherwise the other connector will be skipped, and we'll get a false positive
                            if (!compressedSearch)
                                Parser.FoundFirst = true;
                            match = true;
                        }
                        if (newNumber == search2)
                        {
                            //see note above
                            if (!compressedSearch)
                                Parser.FoundSecond = true;
                            match = true;
                        }
                    }
                    else
                    {
                        if ((_searchParams.EndSearchOperator == SearchOperator.Equal) || (_searchParams.EndSearchOperator == SearchOperator.LessThanEqual))
                            match = newNumber >= search1 && newNumber <= search2;
                        else if (_searchParams.EndSearchOperator == SearchOperator.LessThan)
                            match = newNumber >= search1 && newNumber < search2;
                        else
                            match = newNumber >= search1;
                    }

                    if (match)
                    {
                        if (compressedSearch)
                        {
                            searchNumericMatch_Equal(e, false);
                            break;
                        }

                        // The start of the hit goes back over the digits, plus one more character
                        // for a '-'. For example, "-42" ending at i = 5 starts at 3 and has length
                        // 3.
                        currLoc = (negative ? i - charCount : i - (charCount - 1));
                        int length = negative ? charCount + 1 : charCount;
                        if (!TextSearchProps.UseColumnSearch || ((TextSearchProps.UseColumnSearch && TextSearchProps.ColumnStart <= currLoc) && (TextSearchProps.ColumnEnd + 1 >= currLoc + this.SearchString.Length)))
                            addHit(currLoc, length, new string(currentLine, 0, (int)lineLength), new string(currentLine, currLoc, length));
                    }
                }
            }
        }

        /// <summary>
        /// Handles a start value with &lt; or &lt;=. For a To range with search2 &lt;= search1, the
        /// end value gives the lower bound. For example, "&lt;100 to 10" matches values from 10 to
        /// 99.
        /// </summary>
        private void searchNumericMatch_LessThan(TextLineParsedArgs e, bool compressedSearch)
        {
            long search1 = long.Parse(_searchParams.StartString);
            long search2 = long.Parse(_searchParams.EndString);

            long lineLength;
            char[] currentLine = getSearchLine(e, compressedSearch, out lineLength);

            bool negative = false;
            bool match = false;
            long newNumber = 0;
            int charCount = 0;
            int currLoc = 0;
            for (int i = 0; i < lineLength; i++)
            {
                //if it's not a number, reset and start over
                if (!char.IsDigit(currentLine[i]))
                {
                    negative = (currentLine[i] == '-');
                    newNumber = 0;
                    charCount = 0;
                    continue;
                }

                //reset match
                match = false;

                if (!negative)
                    newNumber = newNumber * 10 + (currentLine[i] - '0');
                else
                    newNumber = newNumber * 10 - (currentLine[i] - '0');
                charCount++;
                //overflow, reset and continue
                if ((newNumber < 0) != negative)
                {
                    newNumber = 0;
                    charCount = 0;
                    while (i < lineLength && char.IsDigit(currentLine[i]))
                        i++;
                    continue;
                }
                //this line makes sure we end the number and not assume it went to number of characters long
                //for instance: Num_Search= 1.  1000 would not match
                if (i + 1 == lineLength || !char.IsDigit(currentLine[i + 1]))
                {
                    if (_searchParams.StartSearchOperator == SearchOperator.LessThan)
                        match = newNumber < search1;
                    else if (_searchParams.StartSearchOperator == SearchOperator.LessThanEqual)
                        match = newNumber <= search1;

                    if ((_searchParams.SearchConnector == SearchConnector.To) && (match) && (search2 <= search1))
                    {
                        if ((_searchParams.EndSearchOperator == SearchOperator.Equal) || (_searchParams.EndSearchOperator == SearchOperator.GreaterThanEqual))
                            match = newNumber >= search2;
                        else if (_searchParams.EndSearchOperator == SearchOperator.GreaterThan)
                            match = newNumber > search2;
                    }

                    if (match)
                    {
                        if (compressedSearch)
                        {
                            searchNumericMatch_LessThan(e, false);
                            break;
                        }
                        currLoc = (negative ? i - charCount : i - (charCount - 1));
                        int length = negative ? charCount + 1 : charCount;
                        //In theory we only have a match for the word, and due to the column we may not
                        //be in the column.
                        if (!TextSearchProps.UseColumnSearch || ((TextSearchProps.UseColumnSearch && TextSearchProps.ColumnStart <= currLoc) && (TextSearchProps.ColumnEnd + 1 >= currLoc + this.SearchString.Length)))
                            addHit(currLoc, length, new string(currentLine, 0, (int)lineLength), new string(currentLine, currLoc, length));
                    }
                }
            }
        }
        /// <summary>
        /// Handles a start value with &gt; or &gt;=. For a To range with search2 &gt;= search1, the
        /// end value gives the upper bound. For example, "&gt;10 to 20" matches values from 11 to
        /// 20.
        /// </summary>
        private void searchNumericMatch_GreaterThan(TextLineParsedArgs e, bool compressedSearch)
        {
            long search1 = long.Parse(_searchParams.StartString);
            long search2 = long.Parse(_searchParams.EndString);

            long lineLength;
            char[] currentLine = getSearchLine(e, compressedSearch, out lineLength);

            bool negative = false;
            bool match = false;
            long newNumber = 0;
            int charCount = 0;
            int currLoc = 0;
            for (int i = 0; i < lineLength; i++)
            {
                //if it's not a number, reset and start over
                if (!char.IsDigit(currentLine[i]))
                {
                    negative = (currentLine[i] == '-');
                    newNumber = 0;
                    charCount = 0;
                    continue;
                }

                //reset match
                match = false;

                if (!negative)
                    newNumber = newNumber * 10 + (currentLine[i] - '0');
                else
                    newNumber = newNumber * 10 - (currentLine[i] - '0');
                charCount++;
                //overflow, reset and continue
                if ((newNumber < 0) != negative)
                {
                    newNumber = 0;
                    charCount = 0;
                    while (i < lineLength && char.IsDigit(currentLine[i]))
                        i++;
                    continue;
                }
                //this line makes sure we end the number and not assume it went to number of characters long
                //for instance: Num_Search= 1.  1000 would not match
                if (i + 1 == lineLength || !char.IsDigit(currentLine[i + 1]))
                {
                    if (_searchParams.StartSearchOperator == SearchOperator.GreaterThan)
                        match = newNumber > search1;
                    else if (_searchParams.StartSearchOperator == SearchOperator.GreaterThanEqual)
                        match = newNumber >= search1;

                    if ((_searchParams.SearchConnector == SearchConnector.To) && (match) && (search2 >= search1))
                    {
                        if ((_searchParams.EndSearchOperator == SearchOperator.Equal) || (_searchParams.EndSearchOperator == SearchOperator.LessThanEqual))
                            match = newNumber <= search2;
                        else if (_searchParams.EndSearchOperator == SearchOperator.LessThan)
                            match = newNumber < search2;
                    }

                    if (match)
                    {
                        if (compressedSearch)
                        {
                            searchNumericMatch_GreaterThan(e, false);
                            break;
                        }

                        currLoc = (negative ? i - charCount : i - (charCount - 1));
                        int length = negative ? charCount + 1 : charCount;
                        if (!TextSearchProps.UseColumnSearch || ((TextSearchProps.UseColumnSearch && TextSearchProps.ColumnStart <= currLoc) && (TextSearchProps.ColumnEnd + 1 >= currLoc + this.SearchString.Length)))
                            addHit(currLoc, length, new string(currentLine, 0, (int)lineLength), new string(currentLine, currLoc, length));
                    }
                }
            }
        }

        /// <summary>
        /// Matches text whose layout follows both search strings character for character. Digits
        /// match wherever both patterns have a digit, and other characters must be equal in both.
        /// The digits read are then compared as one number. If the pattern lengths differ, or
        /// either pattern has no digits, nothing is searched.
        /// </summary>
        private void searchNumericMatch_Formatted(TextLineParsedArgs e, bool compressedSearch)
        {
            int searchLength1 = compressedSearch ? this._searchParams.StartString_Compressed.Length : this._searchParams.StartString.Length;
            int searchLength2 = compressedSearch ? this._searchParams.EndString_Compressed.Length : this._searchParams.EndString.Length;
            string searchString1 = compressedSearch ? _searchParams.StartString_Compressed : _searchParams.StartString;
            string searchString2 = compressedSearch ? _searchParams.EndString_Compressed : _searchParams.EndString;
            if (((searchLength1 != searchLength2) ||
                (compressedSearch ? stripFormatting(_searchParams.StartString_Compressed) : stripFormatting(_searchParams.StartString)) == -1 ||
                (compressedSearch ? stripFormatting(_searchParams.EndString_Compressed) : stripFormatting(_searchParams.EndString)) == -1)
                )
                return;

            long lineLength;
            char[] currentLine = getSearchLine(e, compressedSearch, out lineLength);
            int token = 0;
            long foundValue = 0;
            char[] buffer = new char[searchLength1];
            bool match = false;
            for (int i = 0; i < lineLength; i++)
            {
                if (char.IsDigit(currentLine[i]) && char.IsDigit(searchString1[token]) && char.IsDigit(searchString2[token]))
                {
                    foundValue = foundValue * 10 + (currentLine[i] - '0');
                    buffer[token] = currentLine[i];
                    token++;
                }
                else if (currentLine[i] == searchString1[token] && currentLine[i] == searchString2[token])
                {
                    buffer[token] = currentLine[i];
                    token++;
                }
                else
                {
                    // On a mismatch the match starts over from the next character. The mismatching
                    // character is not tried as the first character of a new match.
                    token = 0;
                    foundValue = 0;
                }
                if (token == searchLength1)
                {
                    if ((_searchParams.StartSearchOperator == SearchOperator.LessThan) || (_searchParams.StartSearchOperator == SearchOperator.LessThanEqual))
                        match = matchFormattedLessThan(true, foundValue, stripFormatting(searchString1), stripFormatting(searchString2));
                    else if ((_searchParams.StartSearchOperator == SearchOperator.GreaterThan) || (_searchParams.StartSearchOperator == SearchOperator.GreaterThanEqual))
                        match = matchFormattedGreaterThan(true, foundValue, stripFormatting(searchString1), stripFormatting(searchString2));
                    else
                        match = matchFormattedEquals(foundValue, stripFormatting(searchString1), stripFormatting(searchString2));
                    if (match)
                    {
                        // Once the decoded search has run for this line, the compressed scan
                        // stops.
                        if (compressedSearch)
                        {
                            searchNumericMatch_Formatted(e, false);
                            break;
                        }
                        else if (!TextSearchProps.UseColumnSearch || ((TextSearchProps.UseColumnSearch && TextSearchProps.ColumnStart <= i) && (TextSearchProps.ColumnEnd + 1 >= i + this.SearchString.Length)))
                            addHit(i - (token - 1), token, new string(currentLine, 0, (int)lineLength), new string(currentLine, i - (token - 1), token));
                    }

                    token = 0;
                    foundValue = 0;
                }
            }
        }

        private bool matchFormattedEquals(long foundValue, long searchValueStart, long searchValueEnd)
        {
            if (this._searchParams.SearchConnector == SearchConnector.And)
            {
                if (foundValue == searchValueStart)
                {
                    Parser.FoundFirst = true;
                    return true;
                }
                else if (foundValue == searchValueEnd)
                {
                    Parser.FoundSecond = true;
                    return true;
                }
                return false;
            }
            if (this._searchParams.SearchConnector == SearchConnector.To)
            {
                if ((_searchParams.EndSearchOperator == SearchOperator.Equal) || (_searchParams.EndSearchOperator == SearchOperator.LessThanEqual))
                    return foundValue >= searchValueStart && foundValue <= searchValueEnd;
                else if (_searchParams.EndSearchOperator == SearchOperator.LessThan)
                    return foundValue >= searchValueStart && foundValue < searchValueEnd;
                else
                    return foundValue >= searchValueStart;
            }
            return foundValue == searchValueStart;
        }

        /// <summary>
        /// When the start operator is &lt; or &lt;=, it sets the match first, and the To branch
        /// further down then applies the end value as the lower bound.
        /// </summary>
        private bool matchFormattedLessThan(bool match, long foundValue, long searchValueStart, long searchValueEnd)
        {
            if (_searchParams.StartSearchOperator == SearchOperator.LessThan)
                match = foundValue < searchValueStart;
            else if (_searchParams.StartSearchOperator == SearchOperator.LessThanEqual)
                match = foundValue <= searchValueStart;
            if (SearchConnector.To == _searchParams.SearchConnector && match && (searchValueEnd <= searchValueStart))
            {
                if ((_searchParams.EndSearchOperator == SearchOperator.Equal) || (_searchParams.EndSearchOperator == SearchOperator.GreaterThanEqual))
                    return foundValue >= searchValueEnd;
                else if (_searchParams.EndSearchOperator == SearchOperator.GreaterThan)
                    return foundValue > searchValueEnd;
            }
            return match;
        }

        private bool matchFormattedGreaterThan(bool match, long foundValue, long searchValueStart, long searchValueEnd)
        {
            if (_searchParams.StartSearchOperator == SearchOperator.GreaterThan)
                match = foundValue > searchValueStart;
            else if (_searchParams.StartSearchOperator == SearchOperator.GreaterThanEqual)
                match = foundValue >= searchValueStart;
            if (SearchConnector.To == _searchParams.SearchConnector && match && (searchValueEnd >= searchValueStart))
            {
                if ((_searchParams.EndSearchOperator == SearchOperator.Equal) || (_searchParams.EndSearchOperator == SearchOperator.LessThanEqual))
                    return foundValue <= searchValueEnd;
                else if (_searchParams.EndSearchOperator == SearchOperator.LessThan)
                    return foundValue < searchValueEnd;
            }
            return match;
        }

        #endregion

        #region currency
        private void searchCurrency(TextLineParsedArgs e, bool compressedSearch)
        {
        }
        #endregion

        /// <summary>
        /// Pulls hits from GetNextHit, so walking it also runs the page scanning and finalizes the
        /// report at the end. Reset only clears the queued hits and does not rewind the page
        /// position.
        /// </summary>
        public class TextSearchResultsParsedEnumerator : IEnumerator<ITextSearchItem>
        {

            ITextSearchItem _currentHit;

            TextSearchResultsParsed _search;

            internal TextSearchResultsParsedEnumerator(TextSearchResultsParsed search)
            {
                _search = search;
            }
            #region IEnumerator<ITextSearchItem> Members

            public ITextSearchItem Current
            {
                get { return _currentHit; }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {


            }

            #endregion

            #region IEnumerator Members

            object System.Collections.IEnumerator.Current
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }

            public bool MoveNext()
            {
                _currentHit = _search.GetNextHit();
                return _currentHit != null;
            }

            public void Reset()
            {
                _currentHit = null;
                _search._hits.Clear();
            }

            #endregion
        }
    }




}
