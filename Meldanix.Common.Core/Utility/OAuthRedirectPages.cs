namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// The page that asked for an OAuth consent, sent as "caller" in the consent's state so the
    /// authorization callback can return to it.
    /// </summary>
    public enum OAuthRedirectPages
    {
        ExternalMail
    }
}
