/*
 * Two checks on a token string: whether it is a JWT, and whether it is a reference token.
 */
namespace Meldanix.Authentication.Utility
{
    public interface IOAuth2TokenTypeIdentifier
    {
        bool IsJwt(string token);

        bool IsReferenceToken(string token);
    }
}
