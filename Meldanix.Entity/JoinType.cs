namespace Meldanix.Entity
{
    internal enum JoinType
    {
        /// <summary>
        /// Values are fixed numbers and should not be renumbered.
        /// </summary>
        Normal = 0,				// means a typical inner join of the query class and dependent table, the
        // dependent table may be the query class itself (last one joined != from tables)
        LeftOuter = 1,
        RightOuter = 2,
        Inner = 3,				// these two will exist only in the case of the "last one joined" being from
        FullOuter = 4,			// one of the from tables listed. in this case, there will be a seperate some_id
    }					        // property on the dependent class named ExtJoinBy[tablename]some_id. ex: ExtJoinByMineFromSecureOn
}
