namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    #region Enumerations
    /// <summary>Direction by which a display item can be sorted</summary>
    public enum CoreAbsDisplayItemOrder
    {
        /// <summary>Default value.  Does not perform a sort</summary>
        NoSort = 0,

        /// <summary>Sorts the display item in <see cref="Ascending"/> order</summary>
        Ascending = 1,

        /// <summary>Sorts the display item in descending order</summary>
        Descending = 2
    }
    #endregion Enumerations
}
