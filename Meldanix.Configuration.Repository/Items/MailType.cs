namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// How a notification recipient is reached: the direction bits of its row's flags (the
    /// Internal and External recipient flags, masked with 768 as the notifiers read them).
    /// </summary>
    public enum MailType : long
    {
        None = 0,
        ToInternalUser = 256,
        ToExternalUser = 512,
        ToInternalAndExternalUser = ToInternalUser | ToExternalUser,
    }
}
