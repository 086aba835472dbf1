#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using Meldanix.WorkView.Shared.Attributes;

    /// <summary>
    /// Defines the drop down types available for Constraints, which determines where data is searched during auto complete and calendar components.
    /// </summary>
    public enum ConstraintDropDownType
    {
        /// <summary>
        /// Indicates that the search should be done against all data in the objects class.
        /// </summary>
        [LocalizationAttribute("STR_RC_NONE")]
        None,

        /// <summary>
        /// Indicates that the search should be done only against the constrained objects.
        /// Thus restricting the search value space to a sub-query.
        /// </summary>
        [LocalizationAttribute("STR_RC_DATA_SET")]
        DataSet,

        /// <summary>
        /// Indicates that the search should be done only against all objects of the specified class.
        /// </summary>
        [LocalizationAttribute("STR_RC_WV_SEARCH_CLASS_RESULTS")]
        SearchAllClassResults,

        /// <summary>
        /// Indicates that the search should be done only against the filter results.
        /// </summary>
        [LocalizationAttribute("STR_RC_WV_SEARCH_FILTER_RESULTS")]
        SearchFilterResultsOnly,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        DataSetList = 4,
        Never = 5,

        // The Canvas filter service's (127) search types of a relationship constraint's lookahead:
        // the search wizard looks in all objects of the attribute's class, the tabbed one in the
        // filter's results (its fixed constraints applied).
        OpenSearchWizard = SearchAllClassResults,
        Tabbed = SearchFilterResultsOnly,
    }
}
