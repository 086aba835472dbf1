/*
 * Authenticates a user against a datasource without keeping any session state, and issues an IdP
 * token describing the outcome. Authenticate resolves the effective method through
 * GetAuthenticationMethod, builds a matching Login through getAuthenticator, runs its
 * authentication and license check, then passes the result to checkAuthStatus. checkAuthStatus
 * either returns or throws. On failure it logs audit entries, may raise the bad-login count and
 * lock the account, and then throws. A later call to FinalizeAuthentication takes the issued token
 * and picks the same kind of Login again to resolve the session's user. Support adds a
 * case-insensitive string comparison that uses fixed en-US casing.
 */
using System;
using System.Collections.Generic;
using Meldanix.Authentication;
using Meldanix.Authentication.Configuration;
using Meldanix.Common.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using Meldanix.Core.PasswordPolicy;
using Meldanix.Core.Registration;
using Meldanix.Core.Security;
using Meldanix.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
namespace Meldanix.Core.Authentication {
  ///<summary> Handles authenticating a user. This class is unique in that authentication is
  ///  stateless. There is no login - logout. Each method call authenticates
  ///  the user, generates a result object and cleans up after itself.</summary>
  public static class Authenticator {
    ///<summary> This method authenticates the user based on the login and datasource properties passed in.
    ///<para>For each authentication, this method will call the appropriate class that will authenticate the user with the determined authentication type.
    ///  The user is then checked for lockout and license, and the authentication results are converted to an authentication result object that will passed back to the caller.</para></summary>
    ///<param name="authProps">An object containing information about how the login is to be performed.</param>
    ///<returns>An object containing the results of the authentication.</returns>
    ///  <exception cref="Meldanix.Core.Authentication.AuthenticationException">The authentication failed.</exception>
    public static AuthenticationResult Authenticate( AuthenticationProperties authProps ) {
      // Declared outside the try so that the finally block can dispose whatever Login was built,
      // even when a later step throws.
      Login login = null;
      try {
        AuthenticationMethod authMethod = GetAuthenticationMethod( authProps );
        login = getAuthenticator( authMethod );
        CoreAuthnResult result = login.Authenticate( authProps );
        // The license check runs before checkAuthStatus, so a license failure surfaces before any
        // lockout or audit handling.
        login.CheckLicense( result );
        
        // This either returns normally or throws, so the token below is created only for an
        // accepted result, including the auto-created user case.
        checkAuthStatus( authProps, result );
        string idpToken = createIdpToken( authProps.Datasource, result );
        // UserName falls back from OnBaseUserName to the authenticated user's Name, and is null
        // when neither is present.
        AuthenticationResult authnResult = new AuthenticationResult( result.Status, authMethod ) {
          IdPToken = idpToken,
          UserName = result.OnBaseUserName ?? result.User?.Name,
          UserId = result.OnBaseUserId
        };
        return authnResult;
      }
      finally {
        if (login != null) {
          login.Dispose();
        }
      }
    }

    public static AuthenticationMethod GetAuthenticationMethod( AuthenticationProperties authProps ) {
      // OneClickSingleSignOn is the result only when the default branch applies none of its
      // overrides.
      AuthenticationMethod authenticationMethod = AuthenticationMethod.OneClickSingleSignOn;
      switch (authProps.AuthenticationMethod) {
        case AuthenticationMethod.DirectoryService: {
            // When ADFS is enabled, a generic DirectoryService request is sent to the IdP flow and
            // the datasource's own setting is never read.
            if (AuthenticationConfigurationSection.Current.AdfsConfig.Enabled) {
              authenticationMethod = AuthenticationMethod.ViaIdP_OneClickSingleSignOn;
            }
            else {
              // A generic DirectoryService request is narrowed to the concrete directory method
              // configured for the datasource. Any other configured method makes this throw
              // InvalidOperationException.
              var systemProps = SystemProperties.GetSystemProperties(authProps.Datasource);

              if (systemProps.AuthenticationMethod == AuthenticationMethod.DirectoryService_AD_Basic) {
                authenticationMethod = AuthenticationMethod.DirectoryService_AD_Basic;
              }
              else if (systemProps.AuthenticationMethod == AuthenticationMethod.DirectoryService_AD_Enhanced) {
                authenticationMethod = AuthenticationMethod.DirectoryService_AD_Enhanced;
              }
              else if (systemProps.AuthenticationMethod == AuthenticationMethod.DirectoryService_LDAP) {
                authenticationMethod = AuthenticationMethod.DirectoryService_LDAP;
              }
              else {
                TraceLogWriter.Write("AuthenticationMethod DirectoryService specified, but system is not configured for directory service login." );
                throw new InvalidOperationException("System is not configured for directory service login.");
              }
            }
            break;
          }
        case AuthenticationMethod.DirectoryService_AD_Basic:
        // The enum arithmetic accepts the value one above each directory method, and these
        // requested values pass through unchanged.
        case AuthenticationMethod.DirectoryService_AD_Basic + 1:
        case AuthenticationMethod.DirectoryService_AD_Enhanced:
        case AuthenticationMethod.DirectoryService_AD_Enhanced + 1:
        case AuthenticationMethod.DirectoryService_LDAP:
        case AuthenticationMethod.DirectoryService_LDAP + 1:
        case AuthenticationMethod.ThickAuthenticatedLogin:
        case AuthenticationMethod.ForImpersonatedAccess:
        case AuthenticationMethod.OnBaseAccessToken:
        case AuthenticationMethod.UserNameToken: {
            authenticationMethod = authProps.AuthenticationMethod;
            break;
          }
        // The three checks run in order and each one can overwrite the previous one, so the last
        // match wins. For example, on an OEM system with ADFS disabled, a method that is not IdP,
        // SSO or directory maps to SingleSignOn_OEM. With ADFS enabled the same request maps to
        // ViaIdP_OneClickSingleSignOn. A request that is itself IdP, SSO or directory is always
        // kept.
        default: {
            if (OemRegistrar.IsOem && authProps.AuthenticationMethod != AuthenticationMethod.SingleSignOn_External) {
              authenticationMethod = AuthenticationMethod.SingleSignOn_OEM;
            }
            if (AuthenticationConfigurationSection.Current.AdfsConfig.Enabled) {
              authenticationMethod = AuthenticationMethod.ViaIdP_OneClickSingleSignOn;
            }
            if (authProps.AuthenticationMethod.IsViaIdP() 
              || authProps.AuthenticationMethod.IsSingleSignOn() 
              || authProps.AuthenticationMethod.IsDirectoryServiceMethod()) {
              authenticationMethod = authProps.AuthenticationMethod;
            }

            break;
          }
      }
      return authenticationMethod;
    }

    /// <summary>
    /// Completes the work for an already issued token by resolving the user and assigning it to the
    /// session.
    /// </summary>
    public static void FinalizeAuthentication( Session session, CoreAccessToken token ) {
      var logDict = new Dictionary<String, Object>() { { "Tag", typeof(Authenticator).FullName + "." + nameof(FinalizeAuthentication) } };
      Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"token.CoreTokenType is {token.CoreTokenType}", logDict );
      Login login;
      // IdP tokens must carry IdPContextData with a successful result, and the Login is rebuilt
      // from the method stored in that result. Any other token type uses the OnBaseAccessToken
      // validation.
      if (token.CoreTokenType == CoreAccessTokenType.IdP) {
        if (!(token is IdPToken)) {
          throw new ArgumentException("Token type of IdP must be represented by an IdpToken object.");
        }
        var coreTokenContextData = ((IdPToken)token).ContextData as IdPContextData;
        if (coreTokenContextData == null) {
          throw new ArgumentException("Context Data of AccessToken is incorrect");
        }
        if (coreTokenContextData.Result.Status != AuthenticationStatus.Success) {
          throw new InvalidOperationException("Cannot connect to a session if authentication status is " + coreTokenContextData.Result.Status);
        }
        Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"getting login. Method is {coreTokenContextData.Result.Method}", logDict );
        login = getAuthenticator( coreTokenContextData.Result.Method );
      } else {
        login = getAuthenticator( AuthenticationMethod.OnBaseAccessToken );
      }
      Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"Login is type {login.GetType().FullName}", logDict );
      // The returned user is assigned to session.User even when it is null, and only the trace log
      // records that case.
      var u = login.CompleteUserValidation( session, token );
      Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"login completed user validation. User is {(u == null ? "null" : "not null")}", logDict );
      session.User = u;
    }

    /// <summary>
    /// Maps a method to a Login made of three parts. Judging by the constructor calls, these are
    /// the validation handler, the user finalizer and the license check.
    /// </summary>
    private static Login getAuthenticator( AuthenticationMethod authType ) {
      Login login;
      var logDict = new Dictionary<String, Object>() { { "Tag", typeof( Authenticator ).FullName + "." + nameof( getAuthenticator ) } };
      // An IdP method that is also single sign-on returns the foreign-user IdP login at once.
      // Other IdP methods fall through to the switch below.
      if (authType.IsViaIdP()) {
        Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"authType is via idp.", logDict );
        if (authType.IsSingleSignOn()) {
          Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"authType is single sign on.", logDict );
          login = new Login( new IdPForeignUserAuthenticationHandler(), new IdPExternalProviderUserFinalizer(), new SsoLicenseCheck() );
          return login;
        }
      } 
      switch (authType) {
        
        case AuthenticationMethod.DirectoryService_LDAP:
        case AuthenticationMethod.DirectoryService_LDAP + 1:
        // Each directory method matches itself and the two values above it. Its one handler object
        // fills both the validation and the finalization roles, with no license check.
        case AuthenticationMethod.DirectoryService_LDAP + 2: {
            Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"authType is LDAP.", logDict );
            var authhandler = new LDAPHandler();
            login = new Login( authhandler, authhandler, new NoLicenseCheck() );
            break;
          }
        case AuthenticationMethod.DirectoryService_AD_Basic:
        case AuthenticationMethod.DirectoryService_AD_Basic + 1:
        case AuthenticationMethod.DirectoryService_AD_Basic + 2: {
            Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"authType is ad basic.", logDict );
            var authhandler = new AdBasicHandler();
            login = new Login( authhandler, authhandler, new NoLicenseCheck() );
            break;
          }
        case AuthenticationMethod.DirectoryService_AD_Enhanced:
        case AuthenticationMethod.DirectoryService_AD_Enhanced + 1:
        case AuthenticationMethod.DirectoryService_AD_Enhanced + 2: {
            Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"authType is ad enhanced.", logDict );
            var authhandler = new AdEnhancedHandler();
            login = new Login( authhandler, authhandler, new NoLicenseCheck() );
            break;
          }
        // The ADFS handler fills all three roles, including the license check.
        case AuthenticationMethod.ViaIdP_OneClickSingleSignOn: {
            Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"authType is adfs.", logDict );
            var authhandler = new ADFSLogin();
            login = new Login( authhandler, authhandler, authhandler );
            break;
          }
        // These equality tests run before the generic IsSingleSignOn test, so the specific single
        // sign-on kinds, such as OEM and one-click, get their own handlers. Any other value throws
        // InvalidOperationException.
        default: {
            if (authType == AuthenticationMethod.SingleSignOn_OEM) {
              Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"authType is {authType}.", logDict );
              // On OEM systems the whole Login comes from OemRegistrar instead of being built
              // here.
              login = OemRegistrar.GetOemAuthenticator();
            } else if (authType == AuthenticationMethod.OneClickSingleSignOn) {
              Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"authType is {authType}.", logDict );
              login = new Login( new OnBaseUserValidationHandler(), new FromUserIdUserFinalization(), new NoLicenseCheck() );
            } else if (authType == AuthenticationMethod.ThickAuthenticatedLogin) {
              Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"authType is {authType}.", logDict );
              login = new Login( new ThickAuthenticatedLoginHandler(), new FromUserIdUserFinalization(), new NoLicenseCheck() );
            } else if (authType == AuthenticationMethod.ForImpersonatedAccess) {
              Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"authType is {authType}.", logDict );
              login = new Login( new CoreAuthenticatedLoginHandler(), new FromUserIdUserFinalization(), new NoLicenseCheck() );
            } else if (authType == AuthenticationMethod.UserNameToken) {
              Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"authType is {authType}.", logDict );
              login = new Login( new UserNameTokenHandler(), new FromUserIdUserFinalization(), new NoLicenseCheck() );
            } else if (authType == AuthenticationMethod.OnBaseAccessToken) {
              Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"authType is {authType}.", logDict );
              login = new Login( new CoreAccessTokenValidation(), new CoreAccessTokenFinalization(), new NoLicenseCheck() );
            } else if (authType.IsSingleSignOn()) {
              Logger.ILogger.LogWithExtraValues( LogLevel.Trace, "trace", $"authType is single sign on.", logDict );
              login = new Login( new SSOUserValidationHandler(new UserNameMatch()), new SsoUserFinalization(), new SsoLicenseCheck() );
            } else {
              throw new InvalidOperationException( "Unknown AuthenticationMethod: " + authType );
            }
            break;
          }
      }
      return login;
    }
    
    /// <summary>
    /// Persists the result in the datasource and stores the returned blob number in the token's
    /// context data. The token is issued for the result's OnBaseUserId.
    /// </summary>
    private static string createIdpToken( string datasource, CoreAuthnResult result ) {
      var contextData = new IdPContextData(null) {
        BlobNum = result.Persist( datasource )
      };
      
      return CoreAccessTokenManager.CreateIdPToken( result.OnBaseUserId, datasource, contextData );
    }

    /// <summary>
    /// Picks the first non-empty name from RealName, then User.Name, then OnBaseUserName, and
    /// returns an empty string otherwise. For example, with an empty RealName, a null User and an
    /// OnBaseUserName of "jdoe", it returns "jdoe".
    /// </summary>
    private static string chooseUserDisplayName( CoreAuthnResult result ) {
      if (!String.IsNullOrEmpty( result.RealName )) {
        return result.RealName;
      } else if (string.IsNullOrEmpty( result.User?.Name)) {
        if (String.IsNullOrEmpty( result.OnBaseUserName )) {
          return String.Empty;
        }
        return result.OnBaseUserName;
      } else {
        return result.User.Name;
      }
    }
    private static void checkAuthStatus( AuthenticationProperties authProps,
      CoreAuthnResult result ) {
      // The name and id are captured before any branch below changes OnBaseUserId, so the audit
      // entries use the values as authenticated.
      var userDisplayName = chooseUserDisplayName( result );
      long userId = result.OnBaseUserId;
      
      // A success that reports an existing user without a User object is treated as an
      // inconsistent result and rejected before the lockout checks.
      if (result.Status == AuthenticationStatus.Success
        && result.UserExistsInOnBase && result.User == null) {
        throw new AuthenticationException(
          (long)MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.Existence),
          "Authenticator validated the user's existence but failed to set the user on the result.");
      }

      if (result.Status == AuthenticationStatus.Success) {
        if (result.User != null) {
          // Even a successful password check is turned into AccountLockedOut when the password
          // policy reports a lockout. It then goes through the failure path below.
          AuthenticationStatus lockoutResult = checkForLockout(result.User);
          if (lockoutResult != AuthenticationStatus.Success) {
            result.Status = lockoutResult;
          }
          else {
            return;
          }
        }
        else if (result.Method.AllowUserAutoCreation()) {
          result.OnBaseUserId = -17;
          result.UserExistsInOnBase = false;
          return;
        }
      }

      // Reached for every non-success status, for a lockout found above, and for a success without
      // a user whose method does not allow auto-creation. That last case reaches the final else
      // branch and throws ApplicationException.
      processFailedLoginAttempt( authProps, result, userDisplayName, userId );
    }

    /// <summary>
    /// Every branch ends by throwing, so the caller never continues after this call. The audit
    /// entry is written first, whatever the status.
    /// </summary>
    private static void processFailedLoginAttempt( AuthenticationProperties authProps,
      CoreAuthnResult result, string userDisplayName, long userId ) {
      logSecurityEntry( result.Status, userDisplayName, userId, authProps.Datasource);

      // Only these statuses count toward the bad-login lockout. LDAP password failures and
      // existing lockouts are logged and rejected without increasing the count.
      if (result.Status == AuthenticationStatus.InvalidOnBasePassword
        || result.Status == AuthenticationStatus.TimedOutOfSync
        || result.Status == AuthenticationStatus.ReplayAttackCacheHit) {
        // A second audit entry, for lockout, is written when the account is disabled after the
        // count is evaluated, including an account that was already disabled.
        if (evaluateBadLoginCountForLockout( authProps, result.User )) {
          logSecurityEntry( AuthenticationStatus.AccountLockedOut, userDisplayName, userId, authProps.Datasource );
        }
        ErrorViewerWriter.Write( 0, String.Format( "Authentication Failed for user '{0}' on Datasource '{1}'.", 
        authProps.Username, authProps.Datasource) );
        throw new AuthenticationException(
        (long)MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.Authentication),
        Meldanix.Localization.Strings.GetString( "STR_RC_GLOBAL_LOGIN_FAILED" ) );
      }
      else if (result.Status == AuthenticationStatus.InvalidLdapPassword
        || result.Status == AuthenticationStatus.AccountLockedOut) {
        ErrorViewerWriter.Write( 0, String.Format( "Authentication Failed for user '{0}' on Datasource '{1}'.",
        authProps.Username, authProps.Datasource ) );
        throw new AuthenticationException(
        (long)MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.Authentication ),
        Meldanix.Localization.Strings.GetString( "STR_RC_GLOBAL_LOGIN_FAILED" ) );
      }
      else if (result.Status == AuthenticationStatus.Failed) {
        throw new AuthenticationException(
          (long)MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.Existence ),
          "Authentication Failed.");
      }
      else if (result.Status == AuthenticationStatus.LdapAuthenticationFailed) {
        throw new AuthenticationException(
          (long)MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.LdapAuthenticationRequired ),
          "Ldap Authentication Failed.");
      }
      else if (result.Status == AuthenticationStatus.AdfsSignInCanceled) {
        // A cancelled ADFS sign-in raises a domain-specific exception that carries the requested
        // domain.
        throw new DomainAuthenticationException( authProps.Domain );
      }
      else if (result.Status == AuthenticationStatus.SsoSignInCanceled) {
        throw new AuthenticationException( (long)MeldanixErrorCodes.GetHRESULT( MeldanixErrorCodeIndexes.Existence ),
          "SSO authentication was canceled" );
      }
      else {
        throw new ApplicationException( "Invalid authentication status." );
      }
    }

    /// <summary>
    /// Returns whether the user is disabled once the count is evaluated, and false when the user is
    /// null. An already disabled user is neither counted nor saved.
    /// </summary>
    private static bool evaluateBadLoginCountForLockout( AuthenticationProperties authProps,
      User user) {
      var isDisabled = false;
      if (user != null) {
        if (!user.IsDisabled) {
          user.BadLoginCount++;

          // The policy evaluator signals a lockout by throwing PolicyException. The lockout reason
          // and the datasource's current time are then recorded on the user.
          try {
            var policy = user.GetPasswordPolicy();
            var policySubject = new UserPswdPolicySubject( authProps.Datasource, user);
            PolicyEvaluator evaluator = new PolicyEvaluator( policy, authProps.Datasource, policySubject );
            evaluator.CheckForFailedLoginLockout();
          }
          catch (PolicyException pe) {
            user.IsDisabled = true;
            user.LockoutReason = pe._lockoutreason;
            user.LockoutTime = DataSource.GetDataSourceTime(authProps.Datasource);
          }

          // The user is saved whether or not a lockout occurred, so that the increased
          // BadLoginCount is kept.
          new UserDataAccess(authProps.Datasource).Save(user);
        }
        isDisabled = user.IsDisabled;
      }
      return isDisabled;
    }

    /// <summary>
    /// Checks the existing lockout and then a possible new one, using the datasource named on the
    /// user rather than the one in the request.
    /// </summary>
    private static AuthenticationStatus checkForLockout( User user ) {
      string dsName = user.DataSourceName;
      try {
        var policy = user.GetPasswordPolicy();
        var policySubject = new UserPswdPolicySubject(dsName, user);
        PolicyEvaluator evaluator = new PolicyEvaluator( policy, dsName, policySubject );
        evaluator.CheckForExistingLockout();
        evaluator.CheckForNewLockout();
      }
      catch (PolicyException pe) {
        ErrorViewerWriter.Write( 0, pe.Message );
        // Any PolicyException rejects the login, but the lockout is written to the user record
        // only when its error code is ACCOUNTLOCKOUT.
        if (pe._errorcode == PolicyErrorCode.ACCOUNTLOCKOUT) {
          user.IsDisabled = true;
          user.LockoutReason = pe._lockoutreason;
          user.LockoutTime = DataSource.GetDataSourceTime( dsName );

          new UserDataAccess(dsName).Save( user );
        }
        return AuthenticationStatus.AccountLockedOut;
      }
      return AuthenticationStatus.Success;
    }

    
    /// <summary>
    /// Chooses the audit entry subtype that matches the status. Statuses with no case of their own,
    /// such as Failed or Success, are logged as a generic login failure.
    /// </summary>
    private static void logSecurityEntry( AuthenticationStatus status, string userDisplayName,
      long userID, string datasource) {
      LoginFailureLogItem item = null;

      switch (status) {
        case AuthenticationStatus.InvalidOnBasePassword:
          item = Meldanix.Core.Audit.AuditEntry.NewEntry<LogSecurityItem.LoginFailureInvalidPassword>( datasource );
          break;
        case AuthenticationStatus.InvalidLdapPassword:
          item = Meldanix.Core.Audit.AuditEntry.NewEntry<LogSecurityItem.LoginFailureInvalidUser>( datasource );
          break;
        case AuthenticationStatus.AccountLockedOut:
          item = Meldanix.Core.Audit.AuditEntry.NewEntry<LogSecurityItem.LoginFailureLockedOutUser>( datasource );
          break;
        case AuthenticationStatus.ReplayAttackCacheHit:
          item = Meldanix.Core.Audit.AuditEntry.NewEntry<LogSecurityItem.LoginFailureReplayAttack>( datasource );
          break;
        case AuthenticationStatus.TimedOutOfSync:
          item = Meldanix.Core.Audit.AuditEntry.NewEntry<LogSecurityItem.LoginFailureTimeOutOfSync>( datasource );
          break;
        default: 
          item = Meldanix.Core.Audit.AuditEntry.NewEntry<LogSecurityItem.LoginFailureGeneric>( datasource );
          break;
      }

      // Nothing is saved when NewEntry returns no item.
      if (item == null) return;

      item.UserName = userDisplayName;
      item.UserID = userID;
      item.Save();
    }
  }

  public static class Support {
    /// <summary>
    /// A fixed culture, so that the casing below does not depend on the current thread's culture.
    /// </summary>
    private static System.Globalization.CultureInfo enUS = System.Globalization.CultureInfo.GetCultureInfo( "en-US" );

    /// <summary>
    /// Compares two strings ignoring case. Both strings are cased through en-US,
    /// so that the Turkish dotted and dotless i do not change the result.
    /// </summary>
    public static bool StringsEqualIgnoreTurkish( String a, String b ) {
      // Both arguments must be non-null, because ToLower is called on each of them. Each string is
      // lowered and then raised in en-US before the case-insensitive compare in the same culture.
      return String.Compare(a.ToLower(enUS).ToUpper(enUS), b.ToLower(enUS).ToUpper(enUS), true, enUS) == 0;
    }
  }
}
