using Meldanix.Common;
using Meldanix.Core.Reporting;
using Meldanix.Keywords;
using Meldanix.Localization;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Meldanix.Core.Compression;

namespace Meldanix.Core.Text
{
    /// <summary>
    /// A report generator for non-external search results
    /// </summary>
    internal class ReportGenerator : ReportGeneratorBase
    {
        #region protected members

        protected int _linesBefore;
        protected int _linesAfter;
        protected int _bufferLimit;
        protected long _totalHits;
        protected long _fileLineNumber;
        protected Dictionary<long, ReportGeneratorHitInfo> _hitInfoBuffer;
        protected Dictionary<long, List<ITextSearchItem>> _totalHitsForReport;
        protected byte[] _scratchBytes;
        protected char[] _scratchChars;
        protected List<ITextSearchItem> _lineHits;
        #endregion

        /// <summary>
        /// Gets or sets the total number of hits.
        /// </summary>
        /// <value>The total number of hits.</value>
        public long TotalHits
        {
            get { return _totalHits; }
            set { _totalHits = value; }
        }
        
        /// <summary>
        /// Gets the Before value given by the user.
        /// </summary>
        /// <value>The number of lines before.</value>
        public int LinesBefore
        {
            get { return _linesBefore; }
        }

        /// <summary>
        /// Gets the After value given by the user.
        /// </summary>
        /// <value>The number of lines after.</value>
        public int LinesAfter
        {
            get { return _linesAfter; }
        }

        /// <summary>
        /// Gets the list of lines that have hits in them.
        /// </summary>
        /// <value>The total hits for report.</value>
        public Dictionary<long, List<ITextSearchItem>> TotalHitsForReport
        {
            get { return _totalHitsForReport; }
        }

        /// <summary>
        /// Gets or sets the line hits.
        /// </summary>
        /// <value>The line hits.</value>
        public List<ITextSearchItem> LineHits
        {
            get { return _lineHits; }
            set { _lineHits = value; }
        }

        /// <summary>
        /// A note about HitInfoBuffer.  This is the core lines buffer that is used in FinalizeReport to create the report.
        /// </summary>
        /// <value>The hit info buffer.</value>
        public Dictionary<long, ReportGeneratorHitInfo> HitInfoBuffer
        {
            get { return _hitInfoBuffer; }
        }

        /// <summary>
        /// Gets or sets the file line number.
        /// </summary>
        /// <value>The file line number.</value>
        public long FileLineNumber
        {
            get { return _fileLineNumber; }
            set { _fileLineNumber = value; }
        }

        /// <summary>
        /// Gets the buffer limit.
        /// </summary>
        /// <value>The buffer limit.</value>
        public int BufferLimit
        {
            get { return _bufferLimit; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportGenerator"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="before">The number of lines before.</param>
        /// <param name="after">The number of lines after.</param>
        /// <param name="searchString">The search string.</param>
        /// <param name="description">The description of the report generator.</param>
        /// <param name="docId">The document id.</param>
        /// <exception cref="System.Exception">Failed to initialize text search report.</exception>
        public ReportGenerator(Session session, int before, int after, string searchString,
            string description, long docId)
            : base(session)
        {
            _searchString = searchString;
            _reportDescription = description;
            _docID = docId;
            _reportLineNumber = 1;
            _fileLineNumber = 1;
            _hitCount = 0;
            _linesBefore = before;
            _linesAfter = after;
            // Room for the hit line plus its context. For example, with before=2 and after=3 the
            // limit is 6 lines.
            _bufferLimit = before + after + 1;
            _totalHits = 0;
            _hitInfoBuffer = new Dictionary<long, ReportGeneratorHitInfo>(_bufferLimit);
            _totalHitsForReport = new Dictionary<long, List<ITextSearchItem>>();
            _lineHits = new List<ITextSearchItem>();
            _scratchBytes = new byte[256];
            _scratchChars = new char[256];

            // The header needs the start time and _pageHeight, so initReportInformation must run
            // first.
            initReportInformation();
            WriteReportHeader();
        }

        /// <summary>
        /// Writes the information buffer to the stream.
        /// </summary>
        /// <param name="hitInfo">The hit info.</param>
        protected void writeInfoToStream(ReportGeneratorHitInfo hitInfo)
        {
            int writeLength = 0;
            char[] chars;

            // Lines stored without compression are written straight from their characters.
            // Compressed lines are decompressed into _scratchBytes and decoded into _scratchChars,
            // which only grows and is reused for later lines.
            if (hitInfo.CompressionType == CompressionAgent.None)
            {
                writeLength = (int)hitInfo.LineAsCharactersLength;
                chars = hitInfo.LineAsCharacters;
            }
            else
            {
                int nextPageRead = 0;
                int decompressLength = Meldanix.Core.Compression.CompressionAgentUtility.Decompress(
                    hitInfo.CompressionType, hitInfo.LineAsBytes, (int)hitInfo.LineAsBytesLength,
                    ref nextPageRead, ref _scratchBytes);

                if (_scratchChars.Length < decompressLength)
                {
                    _scratchChars = new char[decompressLength];
                }

                writeLength = hitInfo.Encoding.GetChars(_scratchBytes, 0, decompressLength, _scratchChars, 0);
                chars = _scratchChars;
            }
            
            // Trailing control characters are cut off so they do not break the layout of the text
            // report.
            writeLength = TextDocumentParser.GetLineLengthWithoutControlCharacters(chars, writeLength);
            this.ReportBuilder.WriteLine(chars, 0, writeLength);
        }

        /// <summary>
        /// Generates the report for the hitkey.
        /// </summary>
        /// <param name="hitKey">The hit key.</param>
        /// <param name="pre">The value of "pre".</param>
        public virtual void GenerateReportEntry(long hitKey, int pre)
        {
            // The context starts pre lines above the hit and never above line 1. For example, a
            // hit on line 2 with pre=5 starts at line 1.
            long lineToStartReading = hitKey - pre;

            if (lineToStartReading < 1)
            {
                lineToStartReading = 1;
            }

            // Go through each individual hit for a given line, writing the hit information.
            foreach (ITextSearchItem item in _totalHitsForReport[hitKey])
            {

                for (long currentLine = lineToStartReading; currentLine <= _fileLineNumber; currentLine++)
                {
                    ReportGeneratorHitInfo hitInfo = null;

                    // Get the line from the hit information buffer.
                    if (!this.HitInfoBuffer.TryGetValue(currentLine, out hitInfo))
                    {
                        // Stops at the first line missing from the buffer, so context lines
                        // already dropped or not yet read are left out.
                        break;
                    }

                    // Check for a page break.  We want to keep the X lines before/after on the same page.
                    if (_reportLineNumber >= _pageHeight - 1)
                    {
                        _currentPage++;
                        _reportLineNumber = 1;
                        this.ReportBuilder.Write('\f');
                        this.WriteReportHeader();
                    }

                    this.ReportBuilder.Write("  ");
                    writeInfoToStream(hitInfo);
                    _reportLineNumber++;
                }
            }

            // After writing out the line, go to the next line.
            this.ReportBuilder.WriteLine();
            _reportLineNumber++;

            // Now that the lines have been written out, we know we will never use this current hitKey again, so
            // get rid of it.
            _totalHitsForReport.Remove(hitKey);
        }

        /// <summary>
        /// Writes the report header.
        /// </summary>
        public virtual void WriteReportHeader()
        {
            CultureInfo currentCulture = CultureInfo.CurrentCulture;
            this.ReportBuilder.WriteLine(SEPARATOR);
            this.ReportBuilder.WriteLine(String.Format("{0} {1,64}", REPORT_ID,
                Strings.GetString("STR_RC_PAGENUMHEADER",
                                                          _currentPage)));
            this.ReportBuilder.WriteLine(Strings.GetString("STR_RC_INTSEARCHREPTITLE",
                                                          DateTimeFormatUtility.ToString(currentCulture, this.StartDate, DateTimeFormat.LocalizedDate),
                                                          DateTimeFormatUtility.ToString(currentCulture, this.StartDate, DateTimeFormat.LocalizedTime)));
            this.ReportBuilder.WriteLine(Strings.GetString("STR_RC_RH_REPORTUSER",
                                                          this.Session.User.DisplayName, this.Session.Workstation.Name));
            this.ReportBuilder.WriteLine(Strings.GetString("STR_RC_SEARCHFOR",
                                                          _searchString));

            Document doc = _docID != 0 ? Document.FromID(this.Session, _docID) : null;
            string docName = doc != null ? doc.Name : string.Empty;

            this.ReportBuilder.WriteLine(Strings.GetString("STR_RC_REPDOCNAME",
                                                          docName));
            this.ReportBuilder.WriteLine(SEPARATOR);

            // The header is seven lines: two separators, the page line, the title, the user line,
            // the search line and the document name.
            _reportLineNumber += 7;
        }

        /// <summary>
        /// Writes the report footer.
        /// </summary>
        public virtual void WriteReportFooter()
        {
            // The footer needs three lines, so it moves to a new page if they would not fit.
            if (_reportLineNumber + 3 >= _pageHeight)
            {
                _currentPage++;
                this.ReportBuilder.Write('\f');
                this.WriteReportHeader();
            }

            this.ReportBuilder.WriteLine(SEPARATOR);
            this.ReportBuilder.WriteLine(Strings.GetString("STR_RC_OCCURENCESFOUND1",
                                                          _totalHits));
            this.ReportBuilder.WriteLine(SEPARATOR);
        }

        /// <summary>
        /// Finalizes the report.
        /// </summary>
        public virtual void FinalizeReport()
        {
            // Starts the scan after-lines before the last line read, where hits still waiting for
            // their trailing context can be. The loop runs until every waiting hit is written, so
            // a waiting key below currentLine would make it loop without end.
            long currentLine = _fileLineNumber - _linesAfter;

            while (_totalHitsForReport.Count != 0)
            {
                if (_totalHitsForReport.ContainsKey(currentLine))
                {
                    GenerateReportEntry(currentLine, _linesBefore);
                }

                currentLine++;
            }
            
            this.WriteReportFooter();
        }
    }
}
