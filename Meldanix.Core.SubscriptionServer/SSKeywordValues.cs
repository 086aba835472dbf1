using Meldanix.Keywords;

namespace Meldanix.Core.SubscriptionServer
{
    /// <summary>
    /// The mail fields a subscription rule tests, by the mail system keyword type that holds them.
    /// </summary>
    public enum SSKeywordValues : long
    {
        To = SystemKeywordTypes.MailTo,
        CC = SystemKeywordTypes.MailCc,
        BCC = SystemKeywordTypes.MailBcc,
        From = SystemKeywordTypes.MailFrom,
        Subject = SystemKeywordTypes.MailSubject,
        MessageID = SystemKeywordTypes.MailMessageID,
        ReturnPath = SystemKeywordTypes.MailReturnPath,
        SendDate = SystemKeywordTypes.MailDate,
        State = SystemKeywordTypes.MailState,
        Certified = SystemKeywordTypes.MailCertified,
        Attachments = SystemKeywordTypes.MailAttachmentCount,
        ToAddress = SystemKeywordTypes.MailToAddress,
        CCAddress = SystemKeywordTypes.MailCcAddress,
        FromAddress = SystemKeywordTypes.MailFromAddress,
    }
}
