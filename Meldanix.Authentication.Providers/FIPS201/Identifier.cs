/*
 * Four identifier choices numbered 0 to 3, with Subject as the zero default.
 */
namespace Meldanix.Authentication.Providers.FIPS201
{
    public enum Identifier
    {
        Subject,
        UserPrincipalName,
        FASC_N,
        CardUUID
    }
}
