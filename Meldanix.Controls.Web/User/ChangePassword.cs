using System;
using Meldanix.Applications.Web;
using Meldanix.Public;

namespace Meldanix.Controls.Web.User
{
  /// <summary>
  /// Logic for changing a user's OnBase password.
  /// </summary>
  internal class ChangePassword : MeldanixServiceBase
  {
    /// <summary>
    /// Changes a user's OnBase password.
    /// </summary>
    /// <param name="oldPassword">The user's old password.</param>
    /// <param name="newPassword">The new password for the user.</param>
    /// <param name="verifyPassword">User's new password confirmation.</param>
    /// <param name="SessionId">The session ID of the logged in user.</param>
    /// <returns>A string of any erros that occured during the password change attempt.</returns>
    public static string Execute(string oldPassword, string newPassword, string verifyPassword, string SessionId)
    {
      string returnString = string.Empty;

      //Create a new request using the UserOptions ChangePassword operation
      IRequest request = MeldanixWebBase.Soa.CreateRequest(
        "OnBase\\Client",
        "UserOptions\\ChangePassword",
        SessionId);

      //Add the request parameters
      request.AddParameter("OldPassword", oldPassword);
      request.AddParameter("NewPassword", newPassword);
      request.AddParameter("VerifyPassword", verifyPassword);

      IResponse response = MeldanixWebBase.Soa.ExecuteRequest(request);
      
      // A response without ErrorCode counts as success.
      if (null != response.Parameters.Values["ErrorCode"])
      {
        // A message from the server takes precedence over the local mapping of codes to messages.
        if (null != response.Parameters.Values["ErrorMessage"])
        {
          returnString = Convert.ToString(response.Parameters.Values["ErrorMessage"]);
        }
        else
        {
          //Save the current error code
          string strErrorCode = Convert.ToString(response.Parameters.Values["ErrorCode"]);

          // Codes are matched case-insensitively, and each case accepts either the HRESULT form or
          // the symbolic name.
          switch (strErrorCode.ToUpper())
          {
            //If the new passwords do not match
            case "80004005":
            case "PASSWORDS_UNEQUAL":
              returnString = MeldanixWebBase.Localize("STR_RC_PASSWORDCONFIRMATIONFAILED");
              break;

            //If the old password given does not match the user's current OnBase
            //password
            case "80040601":
            case "PASSWORD_VERIFICATION":
              returnString = MeldanixWebBase.Localize("STR_RC_OLDPASSWORDDOESNOTMATCH");
              break;

            //If the given password is not alphanumeric
            case "80040605":
            case "PASSWORD_ALPHANUMERIC":
              returnString = MeldanixWebBase.Localize("STR_RC_ERRORCHANGINGPASSWORDONLYALPHNUM");
              break;

            //If the given password has repeating characters
            case "80040606":
            case "PASSWORD_REPEATCHARACTERS":
              returnString = MeldanixWebBase.Localize("STR_RC_ERRORCHANGINGPASSWORDREPEATINGCHARS");
              break;

            //If the password given is the same as the OnBase username
            case "80040607":
            case "PASSWORD_SAMENAME":
              returnString = MeldanixWebBase.Localize("STR_RC_PASSWORDSAMEASUSERNAME");
              break;

            //If the given password has been recently used
            case "80040608":
            case "PASSWORD_RECENTLYUSED":
              returnString = MeldanixWebBase.Localize("STR_RC_PASSWORDCANNOTBERECENTLYUSED");
              break;

            //If the given password is too short
            case "80040609":
            case "PASSWORD_TOOSHORT":
              // A missing minPasswordLength converts to 0, and the message then shows 0.
              long minLength = Convert.ToInt64(response.Parameters.Values["minPasswordLength"]);
              returnString = string.Format(MeldanixWebBase.Localize("STR_RC_ERRORPASSWORDTOOSHORT"), minLength);
              break;

            //If the given password is too long
            case "8004060A":
            case "PASSWORD_TOOLONG":
              long maxLength = Convert.ToInt64(response.Parameters.Values["maxPasswordLength"]);
              returnString = string.Format(MeldanixWebBase.Localize("STR_RC_ERRORPASSWORDTOOLONG"), maxLength);
              break;

            //If there is no password string returned (Password successfully changed)
            case "":
              returnString = MeldanixWebBase.Localize("STR_RC_PASSWORDCHANGESUCCESSFUL");
              break;

            //If an error was returned, but for no specific reason
            default:
              returnString = MeldanixWebBase.Localize("STR_RC_ERRORPROCESSINGREQUEST");
              break;
          }
        }
      }
      else
      {
        //If the server returned letting the the user know the password was
        //changed successfully
        returnString = MeldanixWebBase.Localize("STR_RC_PASSWORDCHANGESUCCESSFUL");
      }

      return returnString;
    }
  }
}
