/*
 * Six token kinds numbered 0 to 5; Invalid is zero, so an unset TokenType reads as Invalid.
 */
namespace Meldanix.Authentication
{
    public enum TokenType
    {
        Invalid = 0,
        AccessToken = 1,
        SessionToken = 2,
        CoreAccessToken = 3,
        ExpirableCloak = 4,
        IdPToken = 5,
    }
}
