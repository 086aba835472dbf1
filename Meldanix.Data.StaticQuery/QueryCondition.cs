using System.Collections.Generic;

namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// The condition of a query expression's where clause: its comparisons in the order written,
    /// joined with AND (<c>&amp;&amp;</c> or <c>.And</c>).
    /// </summary>
    public sealed class QueryCondition
    {
        internal sealed class Comparison
        {
            internal DatabaseColumn Column;
            internal bool IsConstant;
            internal object ConstantValue;
        }

        private readonly List<Comparison> _comparisons = new List<Comparison>();

        internal IEnumerable<Comparison> Comparisons
        {
            get { return _comparisons; }
        }

        private QueryCondition()
        {
        }

        internal QueryCondition(QueryTerm term, bool isConstant, object constantValue)
        {
            if (term.Prior != null)
            {
                _comparisons.AddRange(term.Prior._comparisons);
            }
            _comparisons.Add(new Comparison { Column = term.TermColumn, IsConstant = isConstant, ConstantValue = constantValue });
        }

        /// <summary>
        /// The chained form of <c>&amp;&amp;</c>: the comparison that follows is joined with AND.
        /// </summary>
        public QueryTerm And
        {
            get { return new QueryTerm { Prior = this }; }
        }

        public static QueryCondition operator &(QueryCondition left, QueryCondition right)
        {
            QueryCondition both = new QueryCondition();
            both._comparisons.AddRange(left._comparisons);
            both._comparisons.AddRange(right._comparisons);
            return both;
        }

        /// <summary>
        /// A condition is never decided by its left side alone, so <c>&amp;&amp;</c> always joins
        /// both sides.
        /// </summary>
        public static bool operator false(QueryCondition condition)
        {
            return false;
        }

        public static bool operator true(QueryCondition condition)
        {
            return false;
        }
    }
}
