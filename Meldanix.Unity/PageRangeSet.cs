using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity
{
    /// <summary>
    /// A readonly exception class, thrown when overlapping ranges are added to the PageRangeSet.
    /// </summary>
    public sealed class OverlappingPageRangeException : ApplicationException
    {
        internal OverlappingPageRangeException(PageRangeSet.PageRange pair1, PageRangeSet.PageRange pair2)
            : base(string.Format("Range Pair '{0}' overlaps with '{1}'", pair1, pair2))
        {
        }
    }

    /// <summary>
    /// <para>
    /// This object defines a set of sequential page ranges on a rendition to be used in such APIs as
    /// <see cref="PrintRequestProperties.PageStart"/> and <see cref="PrintRequestProperties.PageEnd"/>
    /// </para>
    /// <para>
    /// For more information and examples, see <see cref="PrintRequestProperties.PrintRange"/>
    /// </para>
    /// </summary>
    public sealed class PageRangeSet
    {
        #pragma warning disable RCS1213

        /// <summary>
        /// Inclusive range: Start and End are both part of it, so a single page n is stored as (n,
        /// n).
        /// </summary>
        internal struct PageRange : IComparable<PageRange>
        {
            internal long End;
            internal long Start;

            public override string ToString()
            {
                return String.Format("Range Pair ({0} - {1})", Start, End);
            }

            /// <summary>
            /// Orders ranges for List.Sort. Ranges that pass VerifyRange never overlap, so the
            /// throw is reached only if that check is bypassed.
            /// </summary>
            public int CompareTo(PageRange other)
            {
                if (other.Start == Start && other.End == End)
                {
                    return 0;
                }
                if (other.End <= Start)
                {
                    return 1;
                }
                if (other.Start >= End)
                {
                    return -1;
                }
                throw new OverlappingPageRangeException(this, other);
            }

            /// <summary>
            /// Inclusive test: (1,5) and (5,9) overlap because both hold page 5. True when other
            /// starts inside this range after Start, or starts at or before Start and reaches it.
            /// </summary>
            internal bool OverlapsWith(PageRange other)
            {
                if (other.Start == Start && other.End == End)
                {
                    return true;
                }
                if (other.Start <= End && other.Start > Start)
                {
                    return true;
                }
                return other.Start <= Start && other.End >= Start;
            }
        }

        #pragma warning restore RCS1213

        /// <summary> Regular Expression to detect an invalid range </summary>
        private static readonly Regex ErrorRegex = new Regex(
            "([^0-9\\s,-])" // must be a whitespace, comma, number, or hyphen only
            + "|(--+)"      // no multiple hyphens on a single range
            + "|(,,+)"      // no multiple commas on a single range
            + "|(,\\s?-+)"    // no hyphens, but does accept "1,- 5"
            + "|(-,+)"      // no commas directly after a hyphen
            + "|(^-[0-9])", // no negatives
            RegexOptions.Compiled);

        /// <summary> Regular Expression to verify a valid range </summary>
        private static readonly Regex ValidRegex = new Regex(
            "((?<FirstPage>\\d+)\\s*-\\s*(?<LastPage>\\d+))|(?<SinglePage>\\d+)",
            RegexOptions.Compiled);

        /// <summary>
        /// Kept in insertion order until ToPageList sorts the list in place.
        /// </summary>
        private readonly List<PageRange> _pagePairs = new List<PageRange>();

        internal PageRangeSet()
        {
        }

        /// <summary>
        /// Specify a range to print or process.
        /// </summary>
        /// <param name="start">The first page to start printing or processing</param>
        /// <param name="end">The last page in the range</param>
        /// <exception cref="ArgumentException">
        /// Thrown if negative values are used, if the 'start' is greater than the 'end', or if the range overlaps with another added range
        /// </exception>
        /// <exception cref="OverlappingPageRangeException">
        /// Thrown if the range overlaps with another range
        /// </exception>
        /// <example>
        /// This example demonstrates how to create and add a page range set
        /// <code source="..\\..\\Doc_Snippets\\PrintExamples.cs" region="PrintFaxPageRange" lang="cs"/>
        /// </example>
        public void AddRange(long start, long end)
        {
            var range = new PageRange { Start = start, End = end };
            VerifyRange(range);
            _pagePairs.Add(range);
        }

        /// <summary>
        /// Stringified version of the pageSet
        /// </summary>
        public override string ToString()
        {
            // Initial capacity of six characters per range, e.g. "12-15,"; the builder grows if
            // more is needed.
            var builder = new StringBuilder(_pagePairs.Count * 6);
            bool firstTime = true;
            foreach (PageRange range in _pagePairs)
            {
                if (firstTime)
                {
                    firstTime = false;
                }
                else
                {
                    builder.Append(',');
                }
                // A single page is written as a pair, e.g. page 3 gives "3-3", so the output looks
                // like "1-2,3-3". FromString reads this form back into the same ranges.
                builder.Append(range.Start).Append('-').Append(range.End);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Opertator to convert a string to a PageRangeSet
        /// </summary>
        internal static PageRangeSet FromString(string range)
        {
            var pageSet = new PageRangeSet();
            // Null or empty input gives an empty set, not an error.
            if (String.IsNullOrEmpty(range))
            {
                return pageSet;
            }
            // Rejects any character other than digits, whitespace, commas and hyphens, and also
            // repeated separators and a leading negative, before any parsing.
            if (ErrorRegex.Matches(range).Count > 0)
            {
                throw ArgumentExceptions.Custom("range", "Invalid Page Range Specification");
            }

            // Each match is a "first-last" pair or a lone number, with whitespace allowed around
            // the hyphen: "1 - 3, 7" gives (1,3) and (7,7). Overlapping parts throw from AddRange.
            foreach (Match match in ValidRegex.Matches(range))
            {
                Group page = match.Groups["SinglePage"];
                // An unmatched named group has an empty Value, which sends the match to the pair
                // branch.
                if (!String.IsNullOrEmpty(page?.Value))
                {
                    // Convert.ToInt64 throws OverflowException for digit runs past long.MaxValue.
                    long singlePage = Convert.ToInt64(page.Value);
                    pageSet.AddRange(singlePage, singlePage);
                }
                else
                {
                    page = match.Groups["FirstPage"];
                    long firstPage = Convert.ToInt64(page.Value);
                    page = match.Groups["LastPage"];
                    long lastPage = Convert.ToInt64(page.Value);
                    pageSet.AddRange(firstPage, lastPage);
                }
            }
            return pageSet;
        }

        /// <summary>
        /// Converts the ranges to a series of pages in sorted order.
        /// </summary>
        internal List<long> ToPageList()
        {
            List<long> pageList = new List<long>();
            // Sorts the stored list in place, so ToString output afterwards also follows page
            // order.
            _pagePairs.Sort();
            foreach (var pagepair in _pagePairs)
            {
                long j = pagepair.Start;
                // Every page is listed one by one, so the range 1-1000000 yields a million
                // entries.
                while (j <= pagepair.End)
                {
                    pageList.Add(j++);
                }
            }
            return pageList;
        }

        /// <summary>
        /// Throws an exception if this page range overlaps with an existing range.
        /// </summary>
        private void VerifyRange(PageRange newPair)
        {
            // Zero passes this check; only negative values are rejected.
            if (newPair.Start < 0 || newPair.End < 0)
            {
                throw ArgumentExceptions.Custom("newPair", "Invalid Page Range Specification");
            }
            if (newPair.End < newPair.Start)
            {
                throw ArgumentExceptions.Custom("End", "Invalid PageRange specification. 'end' value cannot be less than the 'start' value ");
            }
            // Each new range is compared with every stored one, so adding n ranges costs O(n²)
            // comparisons in total.
            foreach (var existingPair in _pagePairs)
            {
                if (existingPair.OverlapsWith(newPair))
                {
                    throw new OverlappingPageRangeException(existingPair, newPair);
                }
            }
        }
    }
}
