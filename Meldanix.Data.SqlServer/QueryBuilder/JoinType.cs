namespace Meldanix.Data.SqlServer.QueryBuilder
{
    /// <summary>
    /// SqlServer JoinType
    /// </summary>
    internal enum JoinType
    {
        /// <summary>
        /// Explicit values fix each join kind's number; keep them stable when adding members.
        /// </summary>
        Inner = 0,
        LeftOuter = 1,
        RightOuter = 2
    }
}
