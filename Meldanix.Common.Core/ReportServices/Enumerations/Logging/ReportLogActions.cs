/*
 * Report log actions, numbered 0 to 18, with one name that is an alias of another.
 */
namespace Meldanix.Common.Core.ReportServices.Enumerations.Logging {
    public enum ReportLogActions {
        ReportCreated = 0,
        ReportDeleted = 1,
        ReportUpdated = 2,
        ReportShared = 3,
        ReportUnshared = 4,
        ReportUpdatedShare = 5,
        ReportCategoryAdded = 6,
        ReportCategoryRemoved = 7,
        ReportSetDataProvider = 8,
        ReportRemoveDataProvider = 9,
        ReportImported = 10,
        DisplayActionRemoved = 11,
        DisplayActionAdded = 12,
        ReportAddedToCategory = 13,
        ReportRemovedFromCategory = 14,
        /// <summary>
        /// An alias of ReportUnshared (4), so formatting the number 4 may give either name.
        /// </summary>
        ReportUnShared = ReportUnshared,
        /// <summary>
        /// Numbered explicitly: right after the alias it would otherwise be 5, the value of
        /// ReportUpdatedShare.
        /// </summary>
        ReportUpdatedShared = 15,
        ReportConfiguration = 16,
        DisplayActionUpdated = 17,
        ReportViewed = 18,
    }
}
