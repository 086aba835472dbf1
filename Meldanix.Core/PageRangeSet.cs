/*
 * Holds zero-based inclusive page ranges, built in code or parsed from text such as "1-3, 5", and
 * expands them into page numbers. Parsing sends each regex match through AddRange, which drops
 * exact duplicates and throws OverlappingPageRangeException for overlapping ranges unless the set
 * was made to ignore overlaps. A separate all-pages flag stands for the whole document: it stores
 * no ranges, so ToPageList and ToString give empty results, while enumeration returns
 * LongRange.GetIntRange instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Common.Core;

namespace Meldanix.Core
{
    public class PageRangeSet : IEnumerable<long>, IPageRangeSet
    {
        private bool _allPages = false;

        /// <summary>
        /// The range alternative is tried first, so "2-4" is one range match, not two single pages;
        /// spaces around the dash are allowed, and any other text, commas included, is skipped
        /// between matches.
        /// </summary>
        private static Regex _regex = new Regex(@"((?<FirstPage>\d+)\s*-\s*(?<LastPage>\d+))|(?<SinglePage>\d+)", RegexOptions.Compiled);

        private bool _ignoreOverlaps = false;

        private List<PageRange> _pagePairs = new List<PageRange>();

        internal bool IsExplicitAllPages
        {
            get
            {
                return _allPages;
            }
        }

        public static PageRangeSet AllPages()
        {
            return new PageRangeSet { _allPages = true };
        }

        /// <summary>
        /// Exact duplicates are ignored because PageRange compares by value. Start and end are not
        /// checked, so a reversed range such as 5-3 is stored and later expands to no pages.
        /// </summary>
        public void AddRange(long start, long end)
        {
            PageRange newPair;
            newPair.Start = start;
            newPair.End = end;

            if (!_pagePairs.Contains(newPair))
            {
                checkForOverlaps(newPair);
                _pagePairs.Add(newPair);
            }
        }

        /// <summary>
        /// Clears the all-pages flag as well as the ranges; the ignore-overlaps setting stays.
        /// </summary>
        public void Clear()
        {
            _allPages = false;
            _pagePairs.Clear();
        }

        private void checkForOverlaps(PageRange newPair)
        {
            if (_ignoreOverlaps)
            {
                return;
            }

            foreach (var current in _pagePairs)
            {
                if (current.OverlapsWith(newPair))
                {
                    throw new OverlappingPageRangeException(current, newPair);
                }
            }
        }

        /// <summary>
        /// Expands ranges in insertion order without sorting or removing repeats: ranges 4-5 then
        /// 0-1 give 4, 5, 0, 1, and with overlaps ignored, 0-2 and 1-3 give 0, 1, 2, 1, 2, 3.
        /// </summary>
        public List<long> ToPageList()
        {
            List<long> pageList = new List<long>();

            long iPageListLimit = 0;

            foreach (PageRange pair in _pagePairs)
            {
                iPageListLimit = pair.Start;

                while (iPageListLimit <= pair.End)
                {
                    pageList.Add(iPageListLimit++);
                }
            }

            return pageList;
        }

        public static PageRangeSet FromString(string range)
        {
            return FromString(range, 0);
        }


        public static PageRangeSet FromPageRange(long start, long end)
        {
            PageRangeSet pageRangeSet = new PageRangeSet();
            pageRangeSet.AddRange(start, end);

            return pageRangeSet;
        }


        public static PageRangeSet FromSinglePage(long page)
        {
            PageRangeSet pageRangeSet = new PageRangeSet();
            pageRangeSet.AddRange(page, page);
            return pageRangeSet;
        }

        /// <summary>
        /// Converts one-based text to zero-based ranges: "1-3, 6" becomes 0-2 and 5-5.
        /// </summary>
        public static PageRangeSet FromOneBasedString(string range)
        {
            return FromString(range, -1);
        }

        private static PageRangeSet IgnoreOverlaps()
        {
            return new PageRangeSet { _ignoreOverlaps = true };
        }

        /// <summary>
        /// As FromOneBasedString, but overlapping ranges are kept instead of throwing.
        /// </summary>
        public static PageRangeSet FromOneBasedStringIgnoreOverlaps(string range)
        {
            return FromString(range, -1, IgnoreOverlaps());
        }

        /// <summary>
        /// Page 1 becomes zero-based page 0.
        /// </summary>
        public static PageRangeSet FromOneBasedSinglePage(long page)
        {
            PageRangeSet pageRangeSet = new PageRangeSet();
            pageRangeSet.AddRange(page-1, page-1);
            return pageRangeSet;
        }

        /// <summary>
        /// Numbers go through Convert.ToInt64, so digits too large for long throw
        /// OverflowException, and a null string throws from Regex.Matches. Text with no digits
        /// yields an empty set, which is not the all-pages set.
        /// </summary>
        private static PageRangeSet FromString(string range, long offset, PageRangeSet pageRange = null)
        {
            pageRange = pageRange ?? new PageRangeSet();

            var matches = _regex.Matches(range);
            foreach (Match match in matches)
            {
                var group = match.Groups["SinglePage"];
                long firstPage;
                long lastPage;

                if (group != null && !String.IsNullOrEmpty(group.Value))
                {
                    var singlePage = Convert.ToInt64(group.Value);

                    pageRange.AddRange(singlePage + offset, singlePage + offset);
                }
                else
                {
                    group = match.Groups["FirstPage"];
                    firstPage = Convert.ToInt64(group.Value);
                    group = match.Groups["LastPage"];
                    lastPage = Convert.ToInt64(group.Value);
                    pageRange.AddRange(firstPage + offset, lastPage + offset);
                }
            }

            return pageRange;
        }

        /// <summary>
        /// Writes zero-based pairs even for single pages: ranges 0-2 and 5-5 give "0-2,5-5"; an
        /// empty or all-pages set gives an empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder b = new StringBuilder(_pagePairs.Count * 5);
            bool first = true;

            foreach (var pair in _pagePairs)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    b.Append(',');
                }
                b.Append(pair.Start).Append('-').Append(pair.End);
            }

            return b.ToString();
        }

        /// <summary>
        /// The same pairs shifted by one, e.g. "1-3,6-6".
        /// </summary>
        public string ToStringAsOneBased()
        {
            StringBuilder b = new StringBuilder(_pagePairs.Count * 5);
            bool first = true;

            foreach (var pair in _pagePairs)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    b.Append(',');
                }
                b.Append(pair.Start+1).Append('-').Append(pair.End+1);
            }

            return b.ToString();
        }

        public IEnumerator<long> GetEnumerator()
        {
            if (_allPages)
            {
                return LongRange.GetIntRange();
            }

            return ToPageList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// A value type, so List.Contains matches Start and End field by field.
        /// </summary>
        internal struct PageRange : IComparable<PageRange>
        {
            internal long Start;
            internal long End;

            /// <summary>
            /// Orders ranges that do not overlap; an identical range compares equal, ranges that
            /// only share an endpoint are still ordered, and any other overlapping pair throws
            /// OverlappingPageRangeException.
            /// </summary>
            public int CompareTo(PageRange other)
            {
                if ((other.Start == this.Start) && (other.End == this.End))
                {
                    return 0;
                }
                if (other.End <= this.Start)
                {
                    return 1;
                }
                if (other.Start >= this.End)
                {
                    return -1;
                }


                throw new OverlappingPageRangeException(this, other);
            }

            public override string ToString()
            {
                return "Range Pair (" + Start.ToString() + " - " + End.ToString() + ")";
            }

            /// <summary>
            /// Overlap of two inclusive ranges. The other range counts as overlapping if it shares
            /// any page with [Start, End], or ends inside [Start, End).
            /// </summary>
            internal bool OverlapsWith(PageRange other)
            {
                if ((other.Start == this.Start) && (other.End == this.End))
                {
                    return true;
                }
                // For 0-2 and 2-4 this holds because page 2 is shared, so AddRange rejects the
                // second range.
                if (other.Start <= this.End && other.End >= this.Start)
                {
                    return true;
                }
                if (other.End < this.End && other.End >= this.Start)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
