/*
 * Lists the kinds of mail server a subscription account can connect to.
 */
namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    public enum EmailConnection
    {
        Imap,
        ImapAppend,
        Pop3,
        GoogleWorkspace,
        OneDriveMicrosoft365
    }
}
