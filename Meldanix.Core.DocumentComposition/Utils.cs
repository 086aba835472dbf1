using Meldanix.Common.Core;
using Meldanix.Logging;

namespace Meldanix.Core.DocumentComposition
  {
  public static class Utils
  {
    public static Session CreateSession(Session session)
    {
      // Create a token for the doc comp session using the user's associated database.
      string guidToken = Meldanix.Core.Security.CoreAccessTokenManager.CreateToken(session, CoreAccessTokenProduct.DOCUMENT_COMPOSITION, CoreAccessTokenType.CLIENT_SDK);
      // The authentication properties are cloned so the caller's session keeps its own settings
      // while the new session is made writable and uses no license.
      AuthenticationProperties authProps = (AuthenticationProperties)session.Authentication.Clone();
      authProps.ReadOnly = false;
      authProps.SignedProperties.ConsumeLicense = false;
      // The new session signs in with a document composition access token for the same user, in
      // place of the original credentials.
      authProps.Token = CreateToken(guidToken, session.User.ID);
      return Session.Connect(authProps);
    }
    // Helper method to create a CoreAccessToken with the given GUID and usernumber
    private static AuthenticationProperties.AccessToken CreateToken(string guid, long userID)
    {
      return new AuthenticationProperties.AccessToken { UID = guid, Usernum = userID, Product = CoreAccessTokenProduct.DOCUMENT_COMPOSITION, TokenType = CoreAccessTokenType.CLIENT_SDK };
    }

  }
}
