/*
 * Read-only settings returned by GetUserStoreSettings: data source, two interactive-login flags,
 * and the authentication method.
 */
namespace Meldanix.Authentication.Interfaces
{
    public interface IUserStoreSettings
    {
        string Datasource { get; }
        bool AllowFailoverToInteractive { get; }
        bool CoreInteractiveLogin { get; }
        AuthenticationMethod AuthenticationMethod { get; }
    }
}
