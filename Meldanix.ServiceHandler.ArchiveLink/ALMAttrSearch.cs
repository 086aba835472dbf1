using System;
using System.Web;
using System.Configuration;
using System.IO;
using System.Text;
using System.Collections;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Types;
#pragma warning disable CS0618
namespace Meldanix.ServiceHandler.ArchiveLink
{
    /// <summary>
    /// Handles the attribute search: finds lines in a document's "descr" component that match the
    /// given patterns and returns their offsets and lengths.
    /// </summary>
    public class ALMAttrSearch
    {

        /// <summary>
        /// A single condition: the text to find and the column and length it must lie in within a
        /// line's DAIN part.
        /// </summary>
        public class SearchPattern
        {
            private int _startColumn;
            private int _length;
            private string _search;

            public SearchPattern(int start, int length, string search)
            {
                _startColumn = start;
                _length = length;
                _search = search;
            }

            public int Column
            {
                get { return _startColumn; }
            }

            public int Length
            {
                get { return _length; }
            }

            public string String
            {
                get { return _search; }
            }

            /// <summary>
            /// Resolves a semicolon separated list of patterns into a list of search object.
            /// </summary>
            /// <param name="pattern">the semicolon separated string of search patterns.</param>
            /// <returns>A list of searches.</returns>
            public static SearchPatternList Resolve(string pattern)
            {
                SearchPatternList list = new SearchPatternList();
                if (!string.IsNullOrEmpty(pattern))
                {
                    string[] searches = null;
                    // The separator depends on the ArchivelinkVersion setting: '_' for 0047, '#'
                    // for 0045. Any other value leaves searches null, and the loop then throws for
                    // a non-empty pattern.
                    string archivelinkVersion = ConfigurationManager.AppSettings["ArchivelinkVersion"];
                    if (archivelinkVersion == "0047")
                    {
                        searches = pattern.Split('_');
                    }
                    else if (archivelinkVersion == "0045")
                    {
                        searches = pattern.Split('#');
                    }

                    foreach (string search in searches)
                    {
                        if (!string.IsNullOrEmpty(search))
                        {
                            // Each entry is "column length text", split on single spaces, e.g. "3
                            // 5 ABC" is column 3, length 5, text ABC; text with spaces loses
                            // everything after the first space.
                            string[] parts = search.Split(' ');
                            SearchPattern pat = new SearchPattern(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), parts[2]);
                            list.Add(pat);
                        }
                    }
                }
                return list;
            }

        }

        public class SearchPatternList : ArrayList
        {

        }

        public class SearchResult
        {
            private int _offset;
            private int _length;

            public SearchResult(int offset, int length)
            {
                _offset = offset;
                _length = length;
            }

            public int Offset
            {
                get { return _offset; }
            }

            public int Length
            {
                get { return _length; }
            }
        }

        /// <summary>
        /// Formats as the count followed by ";offset;length" for each hit, e.g. two hits give
        /// "2;10;40;60;40".
        /// </summary>
        public class SearchResultList : ArrayList
        {
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder(Count * 8);
                sb.Append(Count);
                foreach (SearchResult sr in this)
                {
                    sb.AppendFormat(";{0};{1}", sr.Offset, sr.Length);
                }
                return sb.ToString();
            }
        }

        public static void Execute(Request request, Response response)
        {
            Session session = null;
            Pool<Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);

            try
            {
                session = pool.Acquire();


                DataAccess da = new DataAccess(session);
                Hashtable parms = request.Parameters.Values;
                string contRep = (string)parms["contRep"];
                string docId = (string)parms["docId"];

                // get attribute info for this document
                long DescrOnBaseDocId = da.GetDocument(docId).Components["descr"].OnBaseDocId;

                // retrieve the bytes...
                byte[] data = ALDocHelpers.GetTextDocBytes(session, DescrOnBaseDocId);

                string pattern = (string)(parms["pattern"]);
                // search defaults
                int offsets = 1;
                if (parms.ContainsKey("numResults"))
                {
                    offsets = Convert.ToInt32(parms["numResults"]);
                }
                int fromOffset = 0;
                if (parms.ContainsKey("fromOffset"))
                {
                    fromOffset = Convert.ToInt32(parms["fromOffset"]);
                }
                int toOffset = -1;
                if (parms.ContainsKey("toOffset"))
                {
                    toOffset = Convert.ToInt32(parms["toOffset"]);
                }

                SearchPatternList patterns = SearchPattern.Resolve(pattern);
                // go get the results.
                SearchResultList list = searchAttributes2(offsets, true, data, patterns, fromOffset, toOffset);

                response.Parameters.Add(new Meldanix.Types.Parameter("Content-Type", "text/plain"));
                response.Parameters.Add(new Meldanix.Types.Parameter("body", System.Text.Encoding.ASCII.GetBytes(list.ToString())));
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (session != null)
                    pool.Release(session);
            }
        }

        /// <summary>
        /// Searches the raw data provided for strings matching the search patterns, a maximum number of results,
        /// case sensitivity, and within a specified reange of the data.
        /// Searches the data line by line.  
        /// </summary>
        /// <param name="maxResults">The maximum number of results to return.</param>
        /// <param name="caseSensitive">if the search is case sensitive.  Either way, the patterns should be upper case.</param>
        /// <param name="descrData">The (stream) raw data to be searched.</param>
        /// <param name="list">The list of search patterns.</param>
        /// <param name="fromOffset">The offset to start the search.  
        ///     -- if -1, the search starts at the begining of the stream.
        ///     </param>
        /// <param name="toOffset">The offset to stop the search.  
        ///       -- if -1 the search continues to the end/
        ///       -- if less than the starting point, their values are swapped
        ///       -- if greater than the data.Length, the search stops at the data.Length      
        /// </param>
        /// <returns>A list of search results (offset/length).</returns>
        private static SearchResultList searchAttributes(int maxResults, bool caseSensitive, byte[] descrData, SearchPatternList list, int fromOffset, int toOffset)
        {
            bool resultsReversed = false;
            MemoryStream ms = null;
            SearchResultList res = new SearchResultList();
            try
            {
                // With either bound at -1 the stream runs to the end, and fromOffset is applied
                // only when it is set.
                if (fromOffset == -1 || toOffset == -1)
                {
                    ms = new MemoryStream(descrData);
                    if (fromOffset != -1)
                    {
                        ms.Seek((long)fromOffset, SeekOrigin.Begin);
                    }
                }
                else
                {
                    // Reversed bounds are swapped and the results are returned in reverse order at
                    // the end.
                    if (toOffset <= fromOffset)
                    {
                        int tmp = toOffset;
                        toOffset = fromOffset;
                        fromOffset = tmp;
                        resultsReversed = true;
                    }
                    // The window is clamped to the last index, so the final byte of the data is
                    // never read.
                    toOffset = (toOffset > (descrData.Length - 1)) ? (descrData.Length - 1) : toOffset;
                    ms = new MemoryStream(descrData, fromOffset, toOffset - fromOffset);
                }

                using (StreamReader sr = new StreamReader(ms))
                {
                    string line;

                    while ((line = sr.ReadLine()) != null)
                    {
                        int daIndex = line.IndexOf("DAIN", 0);
                        if (daIndex != -1)
                        {
                            string DAIN = line.Substring(daIndex + 4);
                            if (!caseSensitive)
                                DAIN = DAIN.ToUpper();
                            foreach (SearchPattern sp in list)
                            {
                                string search = caseSensitive ? sp.String : sp.String.ToUpper();
                                // The pattern may match anywhere in the Length characters starting
                                // at Column of the text after DAIN; if that range goes past the
                                // end of the line, IndexOf throws.
                                if (DAIN.IndexOf(search, sp.Column, sp.Length) != -1)
                                {
                                    // found something, match on this one.
                                    string[] offsets = line.Substring(0, daIndex).Split(' ');
                                    // The line must start with "offset length " in front of DAIN;
                                    // those two numbers are what gets reported.
                                    res.Add(new SearchResult(Convert.ToInt32(offsets[0]), Convert.ToInt32(offsets[1])));
                                    break;
                                }
                            }
                            if (res.Count >= maxResults)
                                break;
                        }
                    }
                }
            }
            finally
            {
                if (ms != null)
                    ms.Dispose();
            }
            if (resultsReversed)
            {
                SearchResultList sortedResults = new SearchResultList();
                for (int x = res.Count - 1; x >= 0; x--)
                {
                    sortedResults.Add(res[x]);
                }
                res = sortedResults;
            }
            return res;
        }

        /// <summary>
        /// Searches the raw data provided for strings matching the search patterns, a maximum number of results,
        /// case sensitivity, and within a specified reange of the data.
        /// Searches the data line by line.  
        /// </summary>
        /// <param name="maxResults">The maximum number of results to return.</param>
        /// <param name="caseSensitive">if the search is case sensitive.  Either way, the patterns should be upper case.</param>
        /// <param name="descrData">The (stream) raw data to be searched.</param>
        /// <param name="list">The list of search patterns.</param>
        /// <param name="fromOffset">The offset to start the search.  
        ///     -- if -1, the search starts at the begining of the stream.
        ///     </param>
        /// <param name="toOffset">The offset to stop the search.  Not used by this search.</param>
        /// <returns>A list of search results (offset/length).</returns>
        private static SearchResultList searchAttributes2(int maxResults, bool caseSensitive, byte[] descrData, SearchPatternList list, int fromOffset, int toOffset)
        {
            bool resultsReversed = false;
            SearchResultList res = new SearchResultList();

            using (MemoryStream ms = new MemoryStream(descrData))
            {
                using (StreamReader sr = new StreamReader(ms))
                {
                    string line;

                    while ((line = sr.ReadLine()) != null)
                    {
                        int daIndex = line.IndexOf("DAIN", 0);
                        if (daIndex != -1)
                        {
                            // fromOffset is compared to the offset written at the start of each
                            // line, not to a byte position in the data.
                            int offset = Convert.ToInt32(line.Split(' ')[0]);
                            if (fromOffset <= offset)
                            {
                                string DAIN = line.Substring(daIndex + 4);

                                if (!caseSensitive)
                                    DAIN = DAIN.ToUpper();

                                int matches = 0;
                                foreach (SearchPattern sp in list)
                                {
                                    string search = caseSensitive ? sp.String : sp.String.ToUpper();
                                    if (sp.Column + sp.Length <= DAIN.Length && DAIN.IndexOf(search, sp.Column, sp.Length) != -1)
                                    {
                                        matches++;
                                    }
                                }
                                // Every pattern must match, so an empty pattern list matches every
                                // DAIN line at or after fromOffset.
                                if (matches == list.Count)
                                {
                                    // found something, match on this one.
                                    string[] offsets = line.Substring(0, daIndex).Split(' ');
                                    res.Add(new SearchResult(Convert.ToInt32(offsets[0]), Convert.ToInt32(offsets[1])));
                                }
                                // Lines that do not match still reach this check, but the count
                                // only rises on a match, so the loop stops right after the
                                // maxResults-th hit.
                                if (res.Count >= maxResults)
                                    break;
                            }

                        }
                    }
                }
            }
            // resultsReversed is never set in this method, so the results always stay in file
            // order.
            if (resultsReversed)
            {
                SearchResultList sortedResults = new SearchResultList();
                for (int x = res.Count - 1; x >= 0; x--)
                {
                    sortedResults.Add(res[x]);
                }
                res = sortedResults;
            }
            return res;
        }

    }
}
