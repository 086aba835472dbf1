/*
 * Exposes a single read-only AuthenticationMethod value.
 */
namespace Meldanix.Authentication.Legacy
{
    public interface IAuthenticationMethodSpecifier
    {
        AuthenticationMethod AuthenticationMethod { get; }
    }
}
