namespace Meldanix.WorkView
{
    /// <summary>
    /// Values are implicit from 0; Unknown must stay first as the fallback.
    /// </summary>
    public enum LayoutType
    {
        /// <summary>
        /// Allows identification of unrecognized layout types
        /// </summary>
        Unknown,
        /// <summary>
        /// A Layout that is used as a FilterBarFilter
        /// </summary>
        FilterBarFilter,
        /// <summary>
        /// A Layout that is used as an EmbeddedFilter
        /// </summary>
        EmbeddedFilter,
        /// <summary>
        /// A Layout that is used as an Outlook Contextual Task Pane Filter
        /// </summary>
        OutlookContextualTaskPaneFilter,
        /// <summary>
        /// CalendarFilter is a calendar layout; add new layouts after it.
        /// </summary>
        CalendarFilter,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ActiveXColumns = 5,
        ActiveXDetails = 6,
        BrowseObjects = 7,
        FilterEdit = 8,
        FilterView = 9,
        Folders = 10,
        QuickFolderReport = 11,
        Reports = 12,
        WebColumns = 13,
        WebDetails = 14,
        WebFilterEdit = 15,
        WebFilterView = 16,
    }
}
