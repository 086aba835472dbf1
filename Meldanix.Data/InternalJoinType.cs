namespace Meldanix.Data {
    /// <summary>
    /// Kinds of joins
    /// </summary>
    internal enum InternalJoinType {
        /// <summary>
        /// None is zero, so a default-initialised join type means no join.
        /// </summary>
        None = 0,
        Inner = 1,
        LeftOuter = 2,
        RightOuter = 3,
        DrivingTable = 4,
        /// <summary>
        /// A left outer join.
        /// </summary>
        Left = LeftOuter,
        /// <summary>
        /// A right outer join.
        /// </summary>
        Right = RightOuter
    }
}
