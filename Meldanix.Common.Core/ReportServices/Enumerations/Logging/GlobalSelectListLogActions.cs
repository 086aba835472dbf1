/*
 * Global select list log actions: created 0, deleted 1, updated 2.
 */
namespace Meldanix.Common.Core.ReportServices.Enumerations.Logging {
    public enum GlobalSelectListLogActions {
        GlobalSelectListCreated = 0,
        GlobalSelectListDeleted = 1,
        GlobalSelectListUpdated = 2,
    }
}
