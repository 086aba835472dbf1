using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// One recipient of a notification: the notification row that names it. Adding or removing a
    /// recipient adds or removes this row in the notification's item data.
    /// </summary>
    public class NotificationRecipient
    {
        public NotificationRecipient(notification dataObject)
        {
            DataObject = dataObject;
        }

        public notification DataObject { get; private set; }

        /// <summary>Whether the recipient gets internal mail, e-mail, both or neither.</summary>
        public MailType MailType => (MailType)(DataObject.flags & (long)MailType.ToInternalAndExternalUser);
    }
}
