namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// How a web integration signs in to its service (the web integration settings'
    /// authenticationtype column).
    /// </summary>
    public enum WebServiceAuthenticationType
    {
        /// <summary>Requests go to the service without a token.</summary>
        NoAuth = 0,

        /// <summary>Each user consents in the service's sign-in page; the code is exchanged for the user's token.</summary>
        OAuth = 1,

        /// <summary>The settings' mail account signs in with its user name and password and works in the user's mailbox.</summary>
        Impersonated = 2
    }
}
