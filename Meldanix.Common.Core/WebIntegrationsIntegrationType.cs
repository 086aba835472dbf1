namespace Meldanix.Common.Core
{
    public enum WebIntegrationsIntegrationType
    {
        /// <summary>The sign-in profile of a mailbox read over IMAP (the subscription server's mail import).</summary>
        ImapEmail = 1
    }
}
