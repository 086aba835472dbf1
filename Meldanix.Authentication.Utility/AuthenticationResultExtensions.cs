/*
 * Converts an authentication result into either a claims identity or an AuthToken.
 */
namespace Meldanix.Authentication.Utility
{
  using System;
  using System.Security.Claims;
  using Meldanix.Authentication.Interfaces;

  public static class AuthenticationResultExtensions
  {
    public static ClaimsIdentity ToClaimsIdentity(this IAuthenticationResult result, string authenticationType)
    {
      var newIdentity = new ClaimsIdentity(authenticationType);

      // The name claim uses the identity's own NameClaimType, so Name returns UserName. Claim
      // rejects a null value, so UserName must be set.
      newIdentity.AddClaim(new Claim(newIdentity.NameClaimType, result.UserName));
      newIdentity.AddClaim(new Claim("authnStatus", result.Status.ToString()));
      newIdentity.AddClaim(new Claim("authMethod", result.Method.ToString()));

      // Setting BootstrapContext
      newIdentity.BootstrapContext = result;

      return newIdentity;
    }

    public static AuthToken ToAuthToken(this IAuthenticationResult result)
    {
      // The token is always marked as an access token; data source, population and error message
      // stay unset.
      return new AuthToken
      {
        Type = TokenType.AccessToken,
        Method = result.Method,
        ID = result.IdPToken,
        UserID = result.UserId
      };
    }
  }
}
