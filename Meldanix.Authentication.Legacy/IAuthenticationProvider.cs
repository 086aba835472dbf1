/*
 * AuthenticateUser returns a SingleSignOnStatus and passes the user name out; GetProperty looks up
 * an untyped value by name.
 */
namespace Meldanix.Authentication.Legacy
{
    public interface IAuthenticationProvider
    {
        SingleSignOnStatus AuthenticateUser(out string userName);
        object GetProperty(string propertyName);
    }
}
