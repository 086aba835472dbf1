using System;

namespace Meldanix.Common.Core.SubscriptionServer.Data
{
    /// <summary>
    /// The options of a subscription mail account (its stored flags): the kind of mail server
    /// (IMAP when none of Pop3, AppendToMsgFolder, GoogleWorkspace and OneDriveMicrosoft365 is
    /// set) and how it is connected to.
    /// </summary>
    [Flags]
    public enum SubscriptionAccountFlags : long
    {
        None = 0,
        UseSSL = 1,
        Pop3 = 2,
        AppendToMsgFolder = 4,
        GoogleWorkspace = 8,
        OneDriveMicrosoft365 = 16,
        UseWebAppAuthFlow = 32
    }
}
