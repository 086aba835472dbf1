namespace Meldanix.Common.Core.SubscriptionServer
{
    /// <summary>
    /// The subscription server's log events. Each value packs the log action in its high bits and
    /// the sub-action in its low 16 bits, as SubscriptionServerLogAuditEntry stores them.
    /// </summary>
    public enum SSLogEvent : long
    {
        MailProcessorEmail = 0x00010001,
        MailProcessorEmailAttachment = 0x00010002,
        MailProcessorChangeExtension = 0x00010003,
        MailProcessorEmptyAttachment = 0x00010004,
        MailProcessorEmailNoMessageId = 0x00010005,
        SSMailProcessorEmailArchiveFailed = 0x00010006,
        MPServiceCallTrace = 0x00020001,
    }
}
