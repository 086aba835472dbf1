namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    /// <summary>
    /// One stored file of an imported email: its name, its document ID (-1 when not stored) and
    /// whether it was an attachment rather than the email itself.
    /// </summary>
    public class MailFile
    {
        public MailFile(string name, long id, bool isAttachment)
        {
            Name = name;
            ID = id;
            IsAttachment = isAttachment;
        }

        public string Name { get; }
        public long ID { get; }
        public bool IsAttachment { get; }
    }
}
