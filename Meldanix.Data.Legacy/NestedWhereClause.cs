namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// Will be made obsolete in a future release.
    /// </summary>
    /// <remarks>
    /// Has the same capabilities as
    /// <see cref="Meldanix.Data.Legacy.WhereItem"/>, its base class plus support for
    /// nested queries.
    /// </remarks>
    /// <seealso cref="Meldanix.Data.Legacy.WhereItem"/>
    internal class NestedWhereClause : WhereItem
    {
        /// <summary>
        /// Nested conditions kept as one item of the outer clause.
        /// </summary>
        public WhereClause WhereClause;

        public NestedWhereClause() : base()
        {
        }
    }
}
