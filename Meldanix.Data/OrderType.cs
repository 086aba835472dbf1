namespace Meldanix.Data {
    /// <summary>
    /// Sort directions
    /// </summary>
    public enum OrderType {
        /// <summary>
        /// Ascending is zero, so an unset sort direction is ascending.
        /// </summary>
        Ascending = 0,
        Descending = 1,
        /// <summary>
        /// Ascending, under its SQL keyword.
        /// </summary>
        ASC = Ascending,
        /// <summary>
        /// Descending, under its SQL keyword.
        /// </summary>
        DESC = Descending,
        ASCENDING = Ascending,
        DESCENDING = Descending,
        Desc = Descending
    }
}
