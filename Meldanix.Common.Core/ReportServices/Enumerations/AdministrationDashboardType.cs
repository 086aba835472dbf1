/*
 * The kinds of administration dashboard; Undefined is 0 and the default, and the worklist, message
 * item and email distribution kinds follow at 1 to 7.
 */
namespace Meldanix.Common.Core.ReportServices.Enumerations {
    public enum AdministrationDashboardType {
        Undefined = 0,
        Worklist = 1,
        ActiveMessageItems = 2,
        CompletedMessageItems = 3,
        DistributionAllEmails = 4,
        DistributionSuccessfulEmails = 5,
        DistributionFailedEmails = 6,
        DistributionPendingEmails = 7,
    }
}
