namespace Meldanix.Controls.Web.UniversalListControl.Configuration
{
    /// <summary>
    /// Styles for displaying paging information.
    /// </summary>
    public enum PagingInterface
    {
        /// <summary>
        /// Paging interface using "next" and "previous" buttons.
        /// </summary>
        NextPrevious,

        /// <summary>
        /// Paging interface using "next", "previous", "first", and "last" buttons.
        /// </summary>
        NextPreviousFirstLast,

        /// <summary>
        /// Paging interface using a numeric text box and "next" and "previous" buttons.
        /// </summary>
        Numeric,

        /// <summary>
        /// Paging interface using a numeric text box and "next", "previous", "first", and "last" buttons.
        /// </summary>
        NumericFirstLast
    }    
}
