namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// The range variable of a query expression's where clause
    /// (<c>from q in Select.From&lt;T&gt;() where q.Column(c).Equals.Value select q</c>): it
    /// records one comparison, column = parameter or column = constant, for
    /// <see cref="QueryExpressionExtensions"/> to write into the query.
    /// </summary>
    public sealed class QueryTerm
    {
        internal DatabaseColumn TermColumn { get; private set; }

        /// <summary>
        /// The comparisons written before this one with <c>.And</c>; null for the first.
        /// </summary>
        internal QueryCondition Prior { get; set; }

        /// <summary>
        /// The comparison on the given column.
        /// </summary>
        public QueryTerm Column(DatabaseColumn column)
        {
            return new QueryTerm { TermColumn = column, Prior = Prior };
        }

        /// <summary>
        /// The column equals the value that follows.
        /// </summary>
        public new QueryTerm Equals
        {
            get { return this; }
        }

        /// <summary>
        /// The column equals a parameter supplied when the query runs.
        /// </summary>
        public QueryCondition Value
        {
            get { return new QueryCondition(this, false, null); }
        }

        /// <summary>
        /// The column equals the given constant.
        /// </summary>
        public QueryCondition ConstantValue(object constval)
        {
            return new QueryCondition(this, true, constval);
        }
    }
}
