/*
 * A notification recipient that holds a data object and a mail type; MailType is typed as object.
 */
namespace Meldanix.Common.Core.Notifications
{
    public class NotificationRecipient
    {
        public NotificationRecipient()
        {
        }
        public Meldanix.Data.DataObject DataObject { get; set; }
        public object MailType { get; set; }
        public NotificationRecipient(FenteLor.notification o)
        {
        }
    }
}
