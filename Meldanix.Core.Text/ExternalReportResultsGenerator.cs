using System.IO;

using Meldanix.Logging.Legacy;

namespace Meldanix.Core.Text
{
    /// <summary>
    /// Writes raw hit entries with no page headers; ExternalReportGenerator later formats this
    /// output into pages.
    /// </summary>
    internal class ExternalReportResultsGenerator : ReportGenerator
    {

        public override void WriteReportHeader()
        {
            // intentionally left blank
        }

        public ExternalReportResultsGenerator(
            Session session,
            int before,
            int after,
            string searchString,
            string description,
            long docId
        ) : base(session, before, after, searchString, description, docId)
        {
        }

        /// <summary>
        /// Closing the builder finishes the output, so nothing can be written to the report after
        /// this call.
        /// </summary>
        public Stream ToStream()
        {
            ReportBuilder.Flush();
            ReportBuilder.Close();
            
            return ReportStream;
        }

        /// <summary>
        /// Generate entries for a given hit line until we reach the post context
        /// amount of lines.  If there are multiple hits on the current hitKey then
        /// generate extra entries.
        /// </summary>
        /// <param name="hitKey">The line number with the first hit</param>
        /// <param name="pre">number of lines before the hit</param>
        public override void GenerateReportEntry(long hitKey, int pre)
        {
            // Prints every buffered line from hitKey - pre through the current file line, once for
            // each hit on that line, with each copy followed by the ☺ separator. For example, a
            // hit at line 2 with pre 5 starts at line 1.
            long preLine = hitKey - pre;
            
            // only display non-negative lines
            if (preLine < 1)
                preLine = 1;

            // loop through each found hit we need to increase some counters and get the hits out
            foreach (ITextSearchItem found in _totalHitsForReport[hitKey])
            {
                ++_hitCount;

                // loop from pre to post
                for (long i = preLine; i <= _fileLineNumber; ++i)
                {
                    ReportGeneratorHitInfo lineEntry = null;
                    if (!HitInfoBuffer.TryGetValue(i, out lineEntry))
                    {
                        // Stops at the first line that is not in the buffer, so any gap cuts the
                        // context short.
                        break;
                    }

                    // if we need to print the line number then do it
                    this.writeInfoToStream(lineEntry);
                }
                // seperator
                ReportBuilder.WriteLine('☺');
            }

            // remove from list of hits to report on
            _totalHitsForReport.Remove(hitKey);
        }

        /// <summary>
        /// Clean up the unprinted entries from the search
        /// </summary>
        public override void FinalizeReport()
        {
            // on the lines after the last found line, if we haven't printed the line we shall, otherwise continue
            long lastLine = _fileLineNumber - _linesAfter;
            // Scans upward from the last line that still has full trailing context. This assumes
            // every remaining key is at least that large; a smaller key would never be reached and
            // the loop would not end.
            while (_totalHitsForReport.Count != 0)
            {

                // finish processing on the last lines
                if (_totalHitsForReport.ContainsKey(lastLine))
                {
                    GenerateReportEntry(lastLine, _linesBefore);
                }

                ++lastLine;
            }
        }
    }
}
