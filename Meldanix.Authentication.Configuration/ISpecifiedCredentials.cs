/*
 * A read-only user name and password pair, both held as plain strings.
 */
namespace Meldanix.Authentication.Configuration
{
    public interface ISpecifiedCredentials
    {
        string Username { get; }
        string Password { get; }
    }
}
