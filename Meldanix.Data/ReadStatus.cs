namespace Meldanix.Data {
    /// <summary>
    /// States of reading a result set
    /// </summary>
    internal enum ReadStatus {
        /// <summary>
        /// Open is zero, so a default status means open.
        /// </summary>
        Open = 0,
        Cancelled = 1,
        Pending = 2,
        EndOfResultSet = 3,
        MoreResults = 4
    }
}
