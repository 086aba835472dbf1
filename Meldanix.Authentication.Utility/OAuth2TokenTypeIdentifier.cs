/*
 * Classifies a token string as a JWT when it has three dot-separated parts of URL-safe Base64
 * text, and as a reference token when it is any other non-blank string. The static methods do the
 * work, and the explicit interface members forward to them.
 */
namespace Meldanix.Authentication.Utility
{
  using System.Text.RegularExpressions;

  public class OAuth2TokenTypeIdentifier : IOAuth2TokenTypeIdentifier
  {
    /* Note: The boundaries of the groups should ensure that they cannot overlap. */
    const string dotPattern = @"\.";
    const string headerPattern = @"(?<header>[A-Za-z0-9-_]+[=]{0,2})";
    const string payloadPattern = @"(?<payload>[A-Za-z0-9-_]+[=]{0,2})";
    /// <summary>
    /// The signature part may be empty, so "header.payload." still counts as a JWT, while two parts
    /// with no second dot do not.
    /// </summary>
    const string signaturePattern = @"(?<sig>(?:[A-Za-z0-9-_]+(?:[=]{1,2}[A-Za-z0-9-_]+)*[=]{0,2})?)";

    static readonly Regex jwtRegex = new Regex(string.Join("", "^", headerPattern, dotPattern, payloadPattern, dotPattern, signaturePattern, "$"));

    bool IOAuth2TokenTypeIdentifier.IsJwt(string token)
    {
      return IsJwt(token);
    }

    public static bool IsJwt(string token)
    {
      if (string.IsNullOrWhiteSpace(token)) 
      {
        return false;        
      }

      return jwtRegex.IsMatch(token);
    }

    bool IOAuth2TokenTypeIdentifier.IsReferenceToken(string token)
    {
      return IsReferenceToken(token);
    }

    public static bool IsReferenceToken(string token)
    {
      if (IsJwt(token))
      {
        return false;
      }

      // Blank input is neither kind: IsJwt already rejected it, and this rejects it here as well.
      if (string.IsNullOrWhiteSpace(token)) 
      {
        return false;        
      }

      return true;
    }
  }
}
