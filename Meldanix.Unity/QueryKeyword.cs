/*
 * Pairs a Keyword with the operator and relation used to match it in a query, and passes reads of
 * currency format, date value and type ID through to that Keyword.
 */
namespace Meldanix.Unity
{
    using System;
    using System.Diagnostics;

    internal sealed class QueryKeyword
    {
        internal QueryKeyword(Keyword kwd, KeywordOperator op, KeywordRelation relation)
        {
            Keyword = kwd;
            Operator = op;
            Relation = relation;
        }

        internal CurrencyFormat CurrencyFormat
        {
            get { return Keyword.CurrencyFormat; }
        }

        internal DateTime DateTimeValue
        {
            get { return Keyword.DateTimeValue; }
        }

        /// <summary>
        /// This is the keyword's type ID, not an ID of the keyword itself, so two keywords of the
        /// same type report the same value.
        /// </summary>
        internal long ID
        {
            get { return Keyword.KeywordTypeID; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Keyword Keyword { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal KeywordOperator Operator { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal KeywordRelation Relation { get; set; }

        public override string ToString()
        {
            return Keyword.ToString();
        }
    }
}
