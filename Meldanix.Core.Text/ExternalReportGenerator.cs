/*
 * Builds a paged plain-text report of external search hits, with one section per document. Each
 * AddHits call writes a document header, that document's hit lines indented by two spaces, and a
 * footer with its hit count. FinalizeReport adds the overall totals. Every writer first compares
 * _reportLineNumber with _pageHeight, and when its block would not fit it writes a form feed and a
 * fresh report header. Each writer then adds the number of lines it wrote, so the count stays in
 * step with the output.
 */
using System;
using System.IO;

using Meldanix.Logging.Legacy;
using Meldanix.Common;
using Meldanix.Localization;
using Meldanix.Core.Compression;
using Meldanix.Core.IO;

namespace Meldanix.Core.Text
{
	/// <summary>
	/// The constructor passes zero for the lines before and after and for the document ID, so the
	/// printed lines come only from the hits streams given to AddHits.
	/// </summary>
	internal class ExternalReportGenerator : ReportGenerator
	{

        /// <summary>
        /// Constructor for the external report generator.
        /// We don't need different properties for the different
        /// type of report generator since there is only one format.
        /// </summary>
        /// <param name="s">A valid session</param>
        /// <param name="searchString">report search string</param>
        /// <param name="description">report description</param>
        public ExternalReportGenerator(
            Session s,
            string searchString,
            string description
        ) : base(s, 0, 0, searchString, description, 0)
        {
        }

        /// <summary>
        /// The hits stream is rewound and read from position 0 to its end, so its position on entry
        /// does not matter.
        /// </summary>
        public void AddHits(long docID, long hitCount, Stream hits, CompressionAgent agent)
        {
            
            // A zero or negative hitCount adds nothing: there is no header or footer, and
            // _docCount is not incremented.
            if (hitCount > 0)
            {
                // keep track of how many total hits there are
                _hitCount += hitCount;
                // start document, keep track of hit count for this document
                _docHitCount = hitCount;
                // _docID must be set before WriteDocumentHeader, which uses it to look up the
                // document name.
                _docID = docID;
                _docCount++;
                this.WriteDocumentHeader();

                char[] line = null;
                Int32 lineLenWithoutCnCh = 0, lineLen = 0;
                char lastChar = (char)0x00;

                // seek to begining of stream
                hits.Seek(0, SeekOrigin.Begin);
                using (StreamReaderEx sr = new StreamReaderEx(hits, System.Text.Encoding.UTF8, agent))
                {
                    // read until no more lines
                    while ((line = sr.ReadLine(false, out lineLenWithoutCnCh, out lineLen, out lastChar)) != null)
                    {
                        // Only the first lineLenWithoutCnCh characters of line are written below,
                        // so this length decides what gets printed.
                        lineLenWithoutCnCh = TextDocumentParser.GetLineLengthWithoutControlCharacters(line, lineLenWithoutCnCh);

                        // With a page height of 60, a break happens once _reportLineNumber reaches
                        // 59. The count resets to 1, the new header adds 7, and hit lines resume
                        // at 8.
                        if (_reportLineNumber >= _pageHeight - 1)
                        {
                            ++_currentPage;
                            _reportLineNumber = 1;
                            // page break and start new page with header
                            ReportBuilder.Write('\f');
                            this.WriteReportHeader();
                        }

                        // Empty lines print as a blank line. So do lines starting with '☺', which
                        // ExternalReportResultsGenerator writes after each hit's context.
                        if (lineLenWithoutCnCh > 0 && line[0] != '☺')
                        {
                            ReportBuilder.Write("  ");
                            ReportBuilder.WriteLine(line, 0, lineLenWithoutCnCh);
                        }
                        else
                        {
                            // blank line
                            ReportBuilder.WriteLine();
                        }

                        ++_reportLineNumber;
                    }
                }
                // end document
                this.WriteDocumentFooter();
            }
        }

        public override void FinalizeReport()
        {
            this.WriteReportFooter();
        }

        public override void WriteReportHeader()
        {
            // separator
            ReportBuilder.WriteLine(SEPARATOR);

            // REPORT_ID is followed by the page-number text, which is right-aligned in a
            // 64-character field.
            ReportBuilder.WriteLine(String.Format("{0} {1,64}", REPORT_ID, Strings.GetString("STR_RC_PAGENUMHEADER", _currentPage)));

            ReportBuilder.WriteLine(
                Strings.GetString(
                    "STR_RC_EXTSEARCHREPTITLE",
                    DateTimeFormatUtility.ToString(StartDate, DateTimeFormat.DateWithMonthName),
                    DateTimeFormatUtility.ToString(StartDate, DateTimeFormat.DbTime)
                )
            );

            ReportBuilder.WriteLine(Strings.GetString("STR_RC_RH_REPORTUSER", this.Session.User.DisplayName, this.Session.Workstation.Name));
            ReportBuilder.WriteLine(Strings.GetString("STR_RC_SEARCHFOR", _searchString));

            // separator
            ReportBuilder.WriteLine(SEPARATOR);
            ReportBuilder.WriteLine();

            // The seven WriteLine calls above are two separators, page, title, user, search term
            // and a blank line, so the count rises by 7.
            _reportLineNumber += 7;
        }

        public override void WriteReportFooter()
        {
            // The footer writes four lines, so a new page starts if they would reach the last
            // usable line.
            if (_reportLineNumber + 4 >= _pageHeight - 1)
            {
                ++_currentPage;
                ReportBuilder.Write('\f');
                _reportLineNumber = 1;
                this.WriteReportHeader();
            }

            ReportBuilder.WriteLine();

            // separator
            ReportBuilder.WriteLine(SEPARATOR);

            // These totals are the sums kept by AddHits: all hits, across the documents that had
            // at least one hit.
            ReportBuilder.WriteLine(Strings.GetString("STR_RC_FOUNDOCCURENCESINDOCUMENTS", _hitCount, _docCount));

            ReportBuilder.WriteLine(SEPARATOR);

            _reportLineNumber += 4;
        }

        private void WriteDocumentHeader()
        {
            if (_reportLineNumber + 4 >= _pageHeight - 1)
            {
                ++_currentPage;
                ReportBuilder.Write('\f');
                _reportLineNumber = 1;
                this.WriteReportHeader();
            }

            ReportBuilder.WriteLine(SEPARATOR);
            Document doc = Document.FromID(this.Session, _docID);
            // A document ID that no longer resolves still gets a header, printed with an empty
            // name.
            if (doc == null)
            {
                ReportBuilder.WriteLine(Strings.GetString("STR_RC_REPDOCNAME", string.Empty));
            }
            else
            {
                ReportBuilder.WriteLine(Strings.GetString("STR_RC_REPDOCNAME", doc.Name));
            }
            ReportBuilder.WriteLine();
            _reportLineNumber += 3;
        }

        private void WriteDocumentFooter()
        {
            if (_reportLineNumber + 3 >= _pageHeight - 1)
            {
                ++_currentPage;
                ReportBuilder.Write('\f');
                _reportLineNumber = 1;
                this.WriteReportHeader();
            }

            ReportBuilder.WriteLine(Strings.GetString("STR_RC_OCCURENCESFOUND1", _docHitCount));
            ReportBuilder.WriteLine(SEPARATOR);
            ReportBuilder.WriteLine();

            _reportLineNumber += 3;
        }
    }
}
