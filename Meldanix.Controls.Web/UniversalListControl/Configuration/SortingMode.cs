namespace Meldanix.Controls.Web.UniversalListControl.Configuration
{
    /// <summary>
    /// Column sorting modes.
    /// </summary>
    public enum SortingMode
    {
        /// <summary>
        /// No column sorting should be performed.
        /// </summary>
        NoSorting,

        /// <summary>
        /// Enable single column sorting.
        /// </summary>
        SingleColumn,
        
        /// <summary>
        /// Enable multi-column sorting.
        /// </summary>
        MultiColumn
    }    
}
