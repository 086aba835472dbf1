/*
 * Chooses which email recipients a status report covers, stored as a long.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SetNotificationRecipients
{
    public enum EmailRecipientStatusInformation : long
    {
        AllReciepients = 0,
        SuccessfulRecipients = 1,
        UnsuccesfulRecipients = 2,
        // The names the execution and the configuration report use.
        All = AllReciepients,
        Successful = SuccessfulRecipients,
        Unsuccessful = UnsuccesfulRecipients,
        Primary = AllReciepients,
        Carbon = SuccessfulRecipients
    }
}
