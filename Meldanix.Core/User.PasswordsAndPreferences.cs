/*
 * Handles a user's passwords, PINs and several stored preferences. It checks and changes
 * credentials, decides whether they have expired under policy, and writes audit and history
 * records. It also caches per-user check-out options, user groups and auto-assignable product
 * types. Most public static entry points take a Session and forward to a private instance method
 * on session.User, so the work runs against the session's own user. Each credential check fills
 * CryptoProperties from the stored algorithm, entropy and hash fields, and a CryptoHelper for the
 * data source then compares or encrypts. Most methods that change user fields finish with Save();
 * history, check-out and custom-query link rows go straight through UserDataAccess.
 */
using System;
using System.Collections.Generic;
using Meldanix.Authentication;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Data;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Core.Authentication;
using Meldanix.Data.Legacy;
using Meldanix.Oem;
using FenteLor;
using Meldanix.Security;
using Schema = FenteLor;

#pragma warning disable 1591
namespace Meldanix.Core
{
   public partial class User :
      CoreDataObjectContainerDataSourceBased<useraccount>,
      IUser,
      IUserDataObject
   {
      #region method elements

      #region Verify Password Methods

      #region Non-virtual methods

      /// <summary>
      /// Picks the verifier from how the session authenticated and returns its answer. TcApp and
      /// Identity go to OemUser with the whole session. LDAP and the two AD kinds get a fresh
      /// handler with the data source, domain and username. Any method not listed ends in
      /// VerifyUserPasswordException instead of a false result.
      /// </summary>
      private bool verifyPassword(Session session, string password)
      {
         Guard.StringIsNotNullOrEmpty(password, "Password");

         bool verified = false;

         // Verify with the handler that matches how the session authenticated.
         // Directory service methods are translated to their secondary (non directory service) method.
         AuthenticationMethod sessionAuthMethod = session.HowSessionAuthenticated;
         // A directory-service method is swapped for its SecondaryMethod() before the switch, so
         // the handler chosen is the one for the secondary method.
         if (sessionAuthMethod.IsDirectoryServiceMethod())
            sessionAuthMethod = sessionAuthMethod.SecondaryMethod();

         switch (sessionAuthMethod)
         {
            case AuthenticationMethod.TcApp:
            case AuthenticationMethod.Identity:
               verified = OemUser.VerifyPassword(session, password);
               break;

            case AuthenticationMethod.LDAP:
               LDAPHandler ldapHandler = new LDAPHandler();
               verified = ldapHandler.VerifyPassword(session.DataSourceName, session.Authentication.Domain, session.Authentication.Username, password);
               break;

            case AuthenticationMethod.ADEnhanced:
               AdEnhancedHandler adEnhancedHandler = new AdEnhancedHandler();
               verified = adEnhancedHandler.VerifyPassword(session.DataSourceName, session.Authentication.Domain, session.Authentication.Username, password);
               break;

            case AuthenticationMethod.ADBasic:
               AdBasicHandler adBasicHandler = new AdBasicHandler();
               verified = adBasicHandler.VerifyPassword(session.DataSourceName, session.Authentication.Domain, session.Authentication.Username, password);
               break;

            // These three session kinds carry no password check of their own, so the inner switch
            // falls back to PreAuthenticationMethod and reuses the same four verifiers as the
            // outer switch.
            case AuthenticationMethod.NT:
            case AuthenticationMethod.AdfsCookie:
            case AuthenticationMethod.AdfsSAMLFallback:
               // Verify against the method the session used before this authentication.
               switch (session.PreAuthenticationMethod)
               {
                  case AuthenticationMethod.TcApp:
                  case AuthenticationMethod.Identity:
                     verified = OemUser.VerifyPassword(session, password);
                     break;

                  case AuthenticationMethod.LDAP:
                     verified = new LDAPHandler().VerifyPassword(session.DataSourceName, session.Authentication.Domain, session.Authentication.Username, password);
                     break;

                  case AuthenticationMethod.ADEnhanced:
                     verified = new AdEnhancedHandler().VerifyPassword(session.DataSourceName, session.Authentication.Domain, session.Authentication.Username, password);
                     break;

                  case AuthenticationMethod.ADBasic:
                     AdBasicHandler preAuthAdBasicHandler = new AdBasicHandler();
                     verified = preAuthAdBasicHandler.VerifyPassword(session.DataSourceName, session.Authentication.Domain, session.Authentication.Username, password);
                     break;

                  // The message names HowSessionAuthenticated, not the PreAuthenticationMethod
                  // that actually failed to match.
                  default:
                     throw new VerifyUserPasswordException("Session authentication type " + session.HowSessionAuthenticated.ToString() + " should not call VerifyPassword() unless a TC user was connected with NT authentication.");
               }
               break;

            default:
               throw new VerifyUserPasswordException("Session authentication type " + session.HowSessionAuthenticated.ToString() + " not supported by VerifyPassword().");
         }

         return verified;
      }

      /// <summary>
      /// Checks a clear-text password against this user's stored hash locally, with no directory
      /// handler. It returns Success on a match and AuthFailure otherwise. UniqueID serves as the
      /// numeric entropy, and EncryptionAlgorithm selects the algorithm the hash was made with.
      /// </summary>
      public AuthenticationStatus ValidatePasswordForUser(string password)
      {
         var result = AuthenticationStatus.AuthFailure;
         var cp = new Security.CryptoFactory.CryptoProperties();
         cp.AlgorithmID = (long)EncryptionAlgorithm;
         cp.NumericEntropy = UniqueID;
         cp.EncryptedValue = HashedPassword;
         // Uses the same CryptoContext.UserPassword that UpdateUserWithNewPassword encrypts with,
         // so the helper here matches the one that produced the stored hash.
         var cryptoHelper = Security.CryptoFactory.CryptoHelper.CreateCryptoHelper(DataSourceName, CryptoContext.UserPassword);
         if (cryptoHelper.IsEqual(cp, password))
         {
            result = AuthenticationStatus.Success;
         }
         return result;
      }

      /// <summary>
      /// Replaces the stored hash with one fresh Encrypt result. All three fields must come from
      /// that same result, or a later ValidatePasswordForUser would combine one hash's algorithm
      /// with another's entropy. Nothing is saved or logged here; persisting is left to the caller.
      /// </summary>
      public void UpdateUserWithNewPassword(string newPassword)
      {
         var newCp = Security.CryptoFactory.CryptoHelper.
            CreateCryptoHelper(DataSourceName, CryptoContext.UserPassword).Encrypt(newPassword);
         EncryptionAlgorithm = (PasswordEncryptionAlgorithm)newCp.AlgorithmID;
         UniqueID = newCp.NumericEntropy;
         HashedPassword = newCp.EncryptedValue;
      }
      #endregion

      /// <summary>
      /// Forwards to the session's own user, so the PIN is always checked against the logged-in
      /// user's stored PIN.
      /// </summary>
      public static bool VerifyPIN(Session session, string PIN)
      {
         return session.User.verifyPIN(PIN);
      }

      /// <summary>
      /// Compares a PIN with the stored PIN hash and records the outcome on the user. A wrong PIN
      /// increments BadPINCount. A right one resets the count to zero and stamps LastPINUsed with
      /// the data source's clock.
      /// </summary>
      private bool verifyPIN(string PIN)
      {
         Guard.StringIsNotNullOrEmpty(PIN, "PIN");

         Security.CryptoFactory.CryptoProperties cp = new Security.CryptoFactory.CryptoProperties();
         cp.AlgorithmID = PINAlgorithmID;
         cp.EncryptedValue = HashedPIN;
         cp.Entropy = PINEntropy;
         Security.CryptoFactory.CryptoHelper cryptoHelper = Security.CryptoFactory.CryptoHelper.CreateCryptoHelper(DataSourceName, CryptoContext.UserPin);
         bool success = false;

         // Trace: BadPINCount is 2 and a wrong PIN arrives, so the count becomes 3 and is saved.
         // If the next PIN is right, the count returns to 0.
         if (!cryptoHelper.IsEqual(cp, PIN))
         {
            //It's a bad PIN
            BadPINCount++;
         }
         else
         {
            success = true;
            LastPINUsed = DataSource.GetDataSourceTime(DataSourceName);
            BadPINCount = 0;
         }
         // The user object needs to be saved whenever the LastPINUsed or BadPINCount are modified.
         // The user object is not written every time it is read from, so this must be done here.
         Save();

         return success;
      }

      /// <summary>
      /// Accepts a serialized one-time token in place of the password; it works only for users
      /// whose hash uses OriginalPasswordAlgorithm. The algorithm check runs before the argument
      /// guard, so such users get AuthenticationException even for an empty value.
      /// </summary>
      public bool VerifyPasswordEquivalent(string passwordEquivalent)
      {
         if (EncryptionAlgorithm != PasswordEncryptionAlgorithm.OriginalPasswordAlgorithm)
         {
            throw new AuthenticationException((long)MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.AUTHENTICATION_USE_MIXED_CASE_PASS),
                "The password for user '" + Name + "' uses mixed case passwords. VerifyPasswordEquivalent() cannot be used.");
         }

         Guard.StringIsNotNullOrEmpty(passwordEquivalent, "Password Equivalent");

         OneTimeUseToken oneTimePassword = OneTimeUseToken.FromString(passwordEquivalent);

         // The comparison token is built from the stored hash plus the nonce and timestamp bytes
         // taken from the caller's token. That way both tokens are formed over the same nonce and
         // timestamp.
         OneTimeUseToken databasePassword = new OneTimeUseToken(HashedPassword, oneTimePassword.Nonce, oneTimePassword.TimeStampBytes);

         return oneTimePassword.Equals(databasePassword);
      }

      #endregion

      #region ChangePassword method

      /// <summary>
      /// Changes a user's password.
      /// </summary>
      /// <param name="session">The session object.</param>
      /// <param name="oldPassword">The old password.</param>
      /// <param name="newPassword">The new password.</param>
      /// <param name="verifyNewPassword">The new password again for verification that it's exactly
      /// the same as the new password.</param>
      public static void ChangePassword(Session session, string oldPassword, string newPassword, string verifyNewPassword)
      {
         session.User.changePassword(session, oldPassword, newPassword, verifyNewPassword);
      }

      #region Non-virtual methods

      /// <summary>
      /// Runs its checks in a fixed order: argument guards, calling-user validation, new/verify
      /// match, the reserved-value test, the old-password check, then policy. Only after all of
      /// them does it write the password, timestamp, history and audit entry, and save.
      /// </summary>
      private void changePassword(Session session, string oldPassword, string newPassword, string verifyNewPassword)
      {
         Guard.VerifyArgumentNotNull(session, "Session");
         Guard.StringIsNotNullOrEmpty(oldPassword, "oldPassword");
         // The trimmed guards reject whitespace-only input such as "   ". The untrimmed strings
         // are what get compared and stored, so surrounding spaces are part of the password.
         Guard.StringIsNotNullOrEmpty(oldPassword.Trim(), "oldPassword");
         Guard.StringIsNotNullOrEmpty(newPassword, "newPassword");
         Guard.StringIsNotNullOrEmpty(newPassword.Trim(), "newPassword");
         Guard.StringIsNotNullOrEmpty(verifyNewPassword.Trim(), "verifyNewPassword");

         validateCallingUser(session);

         //Check new and verification passwords for the same value
         if (!newPassword.Equals(verifyNewPassword, StringComparison.Ordinal))
         {
            throw new PasswordsUnequalException("New password and verification password must match.", (long)MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.PASSWORD_UNEQUAL));
         }

         // This single literal value is refused as a new password through the same PolicyException
         // path that policy rules use.
         if (newPassword.Equals("ntpassword", StringComparison.Ordinal))
         {
            throw new PasswordPolicy.PolicyException(PasswordPolicy.PolicyErrorCode.INVALIDPASSWORD, Localization.Strings.GetString("STR_RC_INVALIDPASSWORD_SELECTANOTHER"));
         }

         // The old password is always checked against the stored hash with
         // ValidatePasswordForUser, whatever method the session used to log in.
         if (ValidatePasswordForUser(oldPassword) != AuthenticationStatus.Success)
         {
            throw new PasswordVerificationException("Could not validate old password.", (long)MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.AUTHENTICATION_INVALID_CREDENTIALS));
         }

         PasswordPolicy.Policy pPolicy = GetPasswordPolicy();
         PasswordPolicy.UserPswdPolicySubject pSubj = new PasswordPolicy.UserPswdPolicySubject(session.DataSourceName, this);

         PasswordPolicy.PolicyEvaluator pEval = new PasswordPolicy.PolicyEvaluator(pPolicy, session.DataSourceName, pSubj);

         // The changeable check runs before the new-password rules. If either throws, nothing
         // below runs, and the stored password and history stay as they were.
         pEval.CheckPasswordChangeable();
         pEval.CheckNewPassword(oldPassword, newPassword);

         //Now set the new password
         OemUser.SetPassword(this, newPassword);
         LastPasswordChangeTime = DataSource.GetDataSourceTime(session.DataSourceName);
         // The clear new password goes to history, where LogPasswordHistory encrypts it under its
         // own history context rather than the login-hash context.
         LogPasswordHistory(newPassword);
         LogPasswordChange(session);

         //Turn off the Reset on First Login flag, if it hasn't already been reset.
         const long flag = (long)UserPrefFlag.ResetPasswordOnFirstLogin;
         // Clears only the reset-on-first-login bit in userpref3 and leaves the other preference
         // bits as they are. The Save that follows persists this together with
         // LastPasswordChangeTime.
         dataObject.userpref3 = FlagUtility.SetFlag(dataObject.userpref3, flag, false);
         Save();
      }

      #endregion

      #endregion

      #region ChangePIN method

      /// <summary>
      /// Changes the PIN (Personal Identification Number) for a user.
      /// </summary>
      /// <param name="session">The session.</param>
      /// <param name="oldPIN">The old PIN.</param>
      /// <param name="newPIN">The new PIN.</param>
      /// <param name="verifyNewPIN">The new PIN again for verification.</param>
      /// <exception cref="PasswordPolicy.PolicyException"></exception>
      /// <exception cref="PasswordsUnequalException"></exception>
      /// <exception cref="PasswordVerificationException"></exception>
      public static void ChangePIN(Session session, string oldPIN, string newPIN, string verifyNewPIN)
      {
         session.User.changePIN(session, oldPIN, newPIN, verifyNewPIN);
      }

      #region non-virtual methods

      /// <summary>
      /// Changes the PIN; the old PIN may be null or empty for a user who has none yet. The new and
      /// verify values are trimmed before any comparison, so " 1234 " and "1234" are treated alike.
      /// </summary>
      private void changePIN(Session session, string oldPIN, string newPIN, string verifyNewPIN)
      {
         Guard.VerifyArgumentNotNull(session, "Session");
         Guard.StringIsNotNullOrEmpty(newPIN, "newPIN");
         Guard.StringIsNotNullOrEmpty(newPIN.Trim(), "newPIN");
         Guard.StringIsNotNullOrEmpty(verifyNewPIN.Trim(), "verifyNewPIN");

         oldPIN = (oldPIN ?? string.Empty).Trim();
         newPIN = newPIN.Trim();
         verifyNewPIN = verifyNewPIN.Trim();

         validateCallingUser(session);

         //Check new and verification PINs for match
         if (!newPIN.Equals(verifyNewPIN, StringComparison.OrdinalIgnoreCase))
         {
            throw new PasswordsUnequalException(
               Localization.Strings.GetString("STR_RC_UNEQUAL_PIN_VALUES"),
               MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.PIN_NEW_NOT_EQUAL_PIN_OLD));
         }

         PasswordPolicy.Policy pPolicy = GetPINPolicy();
         PasswordPolicy.UserPINPolicySubject pSubj = new PasswordPolicy.UserPINPolicySubject(session.DataSourceName, this);

         PasswordPolicy.PolicyEvaluator pEval = new PasswordPolicy.PolicyEvaluator(pPolicy, session.DataSourceName, pSubj);

         pEval.CheckPasswordChangeable();
         // Policy sees the trimmed old and new PINs before the old PIN is checked against storage,
         // so a policy violation is reported ahead of a wrong old PIN.
         pEval.CheckNewPassword(oldPIN, newPIN);

         Security.CryptoFactory.CryptoHelper cryptoHelper = Security.CryptoFactory.CryptoHelper.CreateCryptoHelper(session.DataSourceName, CryptoContext.UserPin);

         //Verify old PIN if there is one.
         if (!String.IsNullOrEmpty(oldPIN) || !String.IsNullOrEmpty(HashedPIN))
         {
            var cp = new Security.CryptoFactory.CryptoProperties();
            cp.AlgorithmID = PINAlgorithmID;
            cp.EncryptedValue = HashedPIN;
            cp.Entropy = PINEntropy;

            if (!cryptoHelper.IsEqual(cp, oldPIN))
            {
               // The failed attempt is saved before throwing, so the raised BadPINCount is kept
               // even though the change is refused.
               BadPINCount++;
               Save();
               throw new PasswordVerificationException(
                  Localization.Strings.GetString("STR_RC_INVALID_OLD_PIN"),
                  MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.PIN_OLD_NOT_EQUAL_PERSISTED_PIN));
            }
         }

         var newData = cryptoHelper.Encrypt(newPIN);
         HashedPIN = newData.EncryptedValue;
         PINAlgorithmID = newData.AlgorithmID.Value;
         PINEntropy = newData.Entropy;

         // Both timestamps receive one data-source time and the bad count is cleared.
         // LogPINHistory reads the new hash fields set just above, so it must stay after them.
         LastPINUsed = LastPINChangeTime = DataSource.GetDataSourceTime(session.DataSourceName);
         BadPINCount = 0;
         LogPINHistory();
         Save();
      }

      #endregion

      #endregion

      #region UpdateUserAutoRefreshSettings

      /// <summary>
      /// Update User settings about Auto-refreshing behavior.
      /// </summary>
      /// <param name="isRefreshEnabled">Whether the User will have auto-refreshing behavior or not.</param>
      /// <param name="refreshRate">The rate at which to refresh.</param>
      public void UpdateUserAutoRefreshingSettings(bool isRefreshEnabled, long refreshRate)
      {
         // Writes only what differs from the current values, and saves once at the end if anything
         // changed. Trace: stored disabled with rate 60, call (true, 30). The disabled bit is
         // cleared, obrefresh becomes 30, and one Save runs. A call with false sets the bit and
         // ignores the rate entirely.
         bool needToSave = false;

         if (isRefreshEnabled != IsAutoRefreshEnabled)
         {
            const long flag = (long)UserPrefFlag.IsAutoRefreshDisabled;
            // The stored bit means disabled, so it is set to the negation of isRefreshEnabled.
            dataObject.userpref3 = FlagUtility.SetFlag(dataObject.userpref3, flag, !isRefreshEnabled);
            needToSave = true;
         }

         if (isRefreshEnabled && refreshRate != RefreshingRate)
         {
            dataObject.obrefresh = refreshRate;
            needToSave = true;
         }

         if (needToSave)
         {
            Save();
         }
      }

      #endregion

      #region Log Methods

      /// <summary>
      /// Each audit logger follows the same steps: create the typed entry from the session, attach
      /// this user plus any extra detail, then Save the entry. None of them saves the user itself.
      /// </summary>
      internal void LogPasswordChange(Session session)
      {
         Audit.LogSecurityItem.ConfigActionChangedUserPassword evt =
            Audit.AuditEntry.NewEntry<Audit.LogSecurityItem.ConfigActionChangedUserPassword>(session);
         evt.User = this;
         evt.Save();
      }

      internal void LogUserAddedToUserGroup(Session session, UserGroup userGroup)
      {
         Audit.LogSecurityItem.ConfigActionUserAddedToUserGroup evt =
             Audit.AuditEntry.NewEntry<Audit.LogSecurityItem.ConfigActionUserAddedToUserGroup>(session);
         evt.UserGroup = userGroup;
         evt.User = this;
         evt.Save();
      }

      internal void LogUserRemovedFromUserGroup(Session session, UserGroup userGroup)
      {
         Audit.LogSecurityItem.ConfigActionUserRemovedFromUserGroup evt =
             Audit.AuditEntry.NewEntry<Audit.LogSecurityItem.ConfigActionUserRemovedFromUserGroup>(session);
         evt.UserGroup = userGroup;
         evt.User = this;
         evt.Save();
      }

      public void LogUserAccountLocked(Session session)
      {
         Audit.LogSecurityItem.ConfigActionUserAccountLocked evt =
             Audit.AuditEntry.NewEntry<Audit.LogSecurityItem.ConfigActionUserAccountLocked>(session);
         evt.User = this;
         evt.Save();
      }

      internal void LogUserAccountUnlocked(Session session)
      {
         Audit.LogSecurityItem.ConfigActionUserAccountUnlocked evt =
             Audit.AuditEntry.NewEntry<Audit.LogSecurityItem.ConfigActionUserAccountUnlocked>(session);
         evt.User = this;
         evt.Save();
      }

      public void LogUserAccountCreated(Session session)
      {
         Audit.LogSecurityItem.ConfigActionCreatedUser evt =
             Audit.AuditEntry.NewEntry<Audit.LogSecurityItem.ConfigActionCreatedUser>(session);
         evt.User = this;
         evt.Save();
      }

      /// <summary>
      /// Encrypts the new password with the separate UserPasswordHistory context and stores the
      /// hash, algorithm and entropy against this user's ID. The algorithm ID is cast to the
      /// history encryption type.
      /// </summary>
      internal void LogPasswordHistory(string newPassword)
      {
         var cp = Security.CryptoFactory.CryptoHelper.CreateCryptoHelper(DataSourceName, CryptoContext.UserPasswordHistory).Encrypt(newPassword);
         Data.UserDataAccess da = new Data.UserDataAccess(DataSourceName);
         da.LogPasswordHistory(ID, cp.EncryptedValue, (PasswordHistoryEncryptionType)cp.AlgorithmID, cp.Entropy);
      }

      internal void LogUsernameChange(Session session, string oldUsername)
      {
         Audit.LogSecurityItem.ConfigActionChangedUsername evt =
            Audit.AuditEntry.NewEntry<Audit.LogSecurityItem.ConfigActionChangedUsername>(session);
         evt.User = this;
         evt.OldName = oldUsername;
         evt.Save();
      }

      internal void LogPINHistory()
      {
         Data.UserDataAccess da = new Data.UserDataAccess(DataSourceName);
         // Copies the current HashedPIN, PINAlgorithmID and PINEntropy as they are, so it must be
         // called after those fields hold the new PIN.
         da.LogPINHistory(ID, HashedPIN, (PinEncryptionAlgorithm)PINAlgorithmID, PINEntropy);
      }

      internal void LogSetAllowableInstitutions(Session session)
      {
         Audit.LogSecurityItem.ConfigActionUpdatedInstitutionsForUser evt =
             Audit.AuditEntry.NewEntry<Audit.LogSecurityItem.ConfigActionUpdatedInstitutionsForUser>(session);
         evt.User = this;
         evt.Save();
      }

      #endregion

      #region User Prefrence methods

      /// <summary>
      /// Tests four display masks in a fixed order and clears only the first one FlagUtility
      /// reports as set. Trace: if both DisableDrivenDisplay and HideTabsDrivenDisplay are set,
      /// only DisableDrivenDisplay is removed. With none set, the value comes back unchanged.
      /// </summary>
      private long removeMaskFromUserPref(ClientPreferences clientPreference)
      {
         if (FlagUtility.IsFlagSet((long)clientPreference, (long)UserPrefMask.DisableDrivenDisplay))
         {
            return ((long)clientPreference & (long)~UserPrefMask.DisableDrivenDisplay);
         }
         if (FlagUtility.IsFlagSet((long)clientPreference, (long)UserPrefMask.HideTabsDrivenDisplay))
         {
            return ((long)clientPreference & (long)~UserPrefMask.HideTabsDrivenDisplay);
         }
         if (FlagUtility.IsFlagSet((long)clientPreference, (long)UserPrefMask.MinimizeToolBarDrivenDisplay))
         {
            return ((long)clientPreference & (long)~UserPrefMask.MinimizeToolBarDrivenDisplay);
         }
         if (FlagUtility.IsFlagSet((long)clientPreference, (long)UserPrefMask.UserPrefDrivenDisplay))
         {
            return ((long)clientPreference & (long)~UserPrefMask.UserPrefDrivenDisplay);
         }
         return (long)clientPreference;
      }

      #endregion

      #region PasswordExpiration & PINExpiration methods

      public static bool IsPasswordExpired(Session session)
      {
         return session.User.isPasswordExpired(session);
      }

      /// <summary>
      /// Reports a password as expired when policy evaluation throws PolicyException. Users who
      /// logged in by directory service, single sign-on or access token, or whose
      /// pre-authentication method was a directory-service method, are reported not expired.
      /// </summary>
      private bool isPasswordExpired(Session session)
      {
         Guard.VerifyArgumentNotNull(session, "Session");
         validateCallingUser(session);

         loadRightsPrivilegesGroups();

         bool expired = false;
         //When user authenticates with a DirectoryService Method (WinAuthorized, AD Basic, OAUTH, OAUTH with CORS OR WIA) or AccessToken (Api), the password check is skipped
         //If the password policy has been turned on and it throws an exception we assume that the password is expired.
         try
         {
            if (session.HowSessionAuthenticated.IsDirectoryServiceMethod() || session.HowSessionAuthenticated.IsSingleSignOn() ||
                session.PreAuthenticationMethod.IsDirectoryServiceMethod())
               return false;

            if (session.HowSessionAuthenticated.IsAccessToken())
               return false;

            // Matches the runtime type name of the OEM user object without regard to case. Users
            // backed by that type are never reported expired here.
            if (string.Equals(session.User.OemUser.GetType().Name, "EpicOemUser", StringComparison.OrdinalIgnoreCase))
               return false;

            PasswordPolicy.Policy pPolicy = GetPasswordPolicy();

            //Service accounts should never have any policy applied relating to the expiration.
            //That means they should never be forced to change the password at any time.
            if (session.User != null && session.User.IsServiceAccount)
            {
               // Service accounts lose the three expiration-related rules before evaluation, so
               // only non-expiration rules can still report them expired.
               pPolicy.RemoveRule<PasswordPolicy.ExpirationFreqRule>();
               pPolicy.RemoveRule<PasswordPolicy.ExpiresOnFirstuseRule>();
               pPolicy.RemoveRule<PasswordPolicy.ForcedExpirationRule>();
            }

            PasswordPolicy.UserPswdPolicySubject pSubj = new PasswordPolicy.UserPswdPolicySubject(DataSourceName, this);

            PasswordPolicy.PolicyEvaluator pEval = new PasswordPolicy.PolicyEvaluator(pPolicy, DataSourceName, pSubj);

            pEval.CheckPasswordExpiration();
         }
         catch (Meldanix.Core.PasswordPolicy.PolicyException)
         {
            expired = true;
         }

         return expired;
      }

      public static bool IsPINExpired(Session session)
      {
         return session.User.isPINExpired(session);
      }

      /// <summary>
      /// Works like the password check but has no early exits for authentication method or account
      /// type. Every user's PIN goes through the PIN policy, and a PolicyException means expired.
      /// </summary>
      private bool isPINExpired(Session session)
      {
         Guard.VerifyArgumentNotNull(session, "Session");
         validateCallingUser(session);

         loadRightsPrivilegesGroups();

         bool expired = false;
         //If the password policy has been turned on and it throws an exception we assume that the PIN is expired.
         try
         {
            PasswordPolicy.Policy pPolicy = GetPINPolicy();
            PasswordPolicy.UserPINPolicySubject pSubj = new PasswordPolicy.UserPINPolicySubject(session.DataSourceName, this);

            PasswordPolicy.PolicyEvaluator pEval = new PasswordPolicy.PolicyEvaluator(pPolicy, session.DataSourceName, pSubj);

            pEval.CheckPasswordExpiration();
         }
         catch (Meldanix.Core.PasswordPolicy.PolicyException)
         {
            expired = true;
         }

         return expired;
      }

      #endregion

      #region Check Out Operations

      /// <summary>
      /// Loads all the User Check Out Options from the database into memory held by the User
      /// so that they don't need to be loaded with every Check Out operation.
      /// </summary>
      private void loadUserCheckOut()
      {
         // Loads the check-out row once per User object and serves later calls from _userCheckout.
         // A row added elsewhere afterwards is not seen until a new User is built.
         if (_userCheckoutLoaded == false)
         {
            Data.UserDataAccess da = new Data.UserDataAccess(DataSourceName);
            _userCheckout = da.GetUserCheckOut(ID);
            //This can happen if the user doesn't already have a usercheckout row in the database
            if (_userCheckout == null)
            {
               // With no row stored, an in-memory default is made with this user's ID and an empty
               // path. It reaches the database only when SetCheckOutOption saves it.
               _userCheckout = new Schema.usercheckout();
               _userCheckout.usernum = ID;
               _userCheckout.defcheckoutpath = string.Empty;
            }
            _userCheckoutLoaded = true;
         }
      }

      public bool GetCheckOutOption(CheckinPreferences pref)
      {
         loadUserCheckOut();
         // Bit test: if checkoutpref is 5 and pref is 4, then 5 & 4 = 4, which is nonzero, so the
         // result is true.
         return (_userCheckout.checkoutpref & (long)pref) != 0;
      }

      public void SetCheckOutOption(CheckinPreferences pref, bool value)
      {
         loadUserCheckOut();
         if (value)
         {
            // Setting ORs the bit in and clearing ANDs with its complement. Trace: from 5,
            // clearing 4 gives 1, and setting 2 then gives 3.
            _userCheckout.checkoutpref |= (long)pref;
         }
         else
         {
            _userCheckout.checkoutpref &= ~(long)pref;
         }

         Data.UserDataAccess da = new Data.UserDataAccess(DataSourceName);
         // The row is written on every call, even when the bit already had the requested value.
         da.SaveUserCheckOut(_userCheckout);
      }
      #endregion

      #region Custom Query

      /// <summary>
      /// Passes the whole list to the data layer to apply for this user; an empty list is passed
      /// through unchanged.
      /// </summary>
      internal void SetUserCustomQueries(List<long> ids)
      {
         Guard.VerifyArgumentNotNull(ids, "CustomQuery IDs");

         Data.UserDataAccess da = new Data.UserDataAccess(DataSourceName);
         da.UpdateCustomQueriesForUser(ID, ids);
      }

      #endregion

      #region SecurityKeyword

      public static SecurityKeywordList GetSecurityKeywords(Session session, Keywords.SecurityKeywordType type)
      {
         // Both keyword lookups defer to the SecurityManager for the session, always for the
         // session's user and never for this instance.
         return SecurityManager.GetSecurityManager(session).GetSecurityKeywords(session.User, type);
      }

      public static Common.Core.Keywords.KeywordTypeList GetSecurityKeywordTypes(Session session, Keywords.SecurityKeywordType type)
      {
         return SecurityManager.GetSecurityManager(session).GetSecurityKeywordTypes(session.User, type);
      }

      #endregion SecurityKeyword

      #region Default Date
      /// <summary>
      /// Set the users default date to a specific day of the week
      /// </summary>
      public void SetDefaultDateType(DayOfWeek dayOfWeek)
      {
         // All three public overloads funnel into setDefaultDateType, passing null for whichever
         // of day-of-week and span they do not use.
         setDefaultDateType(DefaultDate.SpecificDay, dayOfWeek, null);
      }

      /// <summary>
      /// Set a range type default date 
      /// </summary>
      /// <param name="defaultDateType">date default type can be used here</param>
      /// <param name="span"> specific number of days into the past/future</param>
      public void SetDefaultDateType(DefaultDate defaultDateType, long span)
      {
         setDefaultDateType(defaultDateType, null, span);
      }

      /// <summary>
      /// Set the type of date used when a User searches for a Document by date. The setting made here only applies to Default Date
      /// </summary>
      /// <param name="defaultDateType">The date default type</param>
      /// <exception cref="ArgumentException">Thrown when defaultDateType is not supported.  Specific day must use a span value.</exception>
      public void SetDefaultDateType(DefaultDate defaultDateType)
      {
         setDefaultDateType(defaultDateType, null, null);
      }

      /// <summary>
      /// A non-public method to do this work. Call this method to set the default date type.
      /// </summary>
      private void setDefaultDateType(DefaultDate defaultDateType, DayOfWeek? dayOfWeek, long? span)
      {
         // CoreUtility packs the type, day and span into one defaultdate value. The user is marked
         // dirty and saved at once, so a caller never needs to save separately.
         dataObject.defaultdate = CoreUtility.CreateDefaultDateValue(defaultDateType, dayOfWeek, span);
         IsDirty = true;
         Save();
      }

      public DateTime? GetDefaultDateRangeEnd()
      {
         // The three getters decode the packed defaultdate against the data source's clock, so the
         // dates they return depend on when they are called.
         return CoreUtility.GetDefaultDateRangeEnd(dataObject.defaultdate, DataSourceName);
      }

      public DateTime? GetDefaultDateRangeStart()
      {
         return CoreUtility.GetDefaultDateRangeStart(dataObject.defaultdate, DataSourceName);
      }

      public DateTime? GetDefaultSingleDate()
      {
         return CoreUtility.GetDefaultSingleDate(dataObject.defaultdate, DataSourceName);
      }

      #endregion Default Date

      #region Internal non-virtual methods

      /// <summary>
      /// Load the user's CustomQueries given a list of all
      /// CustomQueries to look into for valid CustomQueries
      /// </summary>
      /// <param name="allCqlist">A list of all CustomQueries</param>
      /// <returns></returns>
      internal CustomQueryList LoadAndGetUserCustomQueries(CustomQueryList allCqlist)
      {
         // Filters the given list down to the queries this user may see, then sorts the result by
         // localized name. The user's own assigned query IDs are read once and matter only for
         // queries in the privileges-only access mode.
         Data.UserDataAccess da = new Data.UserDataAccess(DataSourceName);
         List<long> userCqIds = da.GetUserCustomQueries(ID);

         CustomQueryList cqList = new CustomQueryList();
         foreach (CustomQuery cq in allCqlist)
         {
            OemUser.AccessMode oemAccessMode = OemUser.AccessMode.DeferAccess;
            oemAccessMode = OemUser.AllowAccess(cq);

            //Service accounts should have access to all custom queries
            if (IsServiceAccount)
            {
               // Service accounts override whatever OemUser decided, so every query in the list is
               // included for them.
               oemAccessMode = OemUser.AccessMode.AllowAccessAndGrantPrivileges;
            }

            switch (oemAccessMode)
            {
               // In this mode a query is kept only when its ID is among the user's assigned IDs.
               // The check is a linear scan that stops at the first match.
               case OemUser.AccessMode.AllowAccessOnlyIfUserHasPrivileges:
                  foreach (long cqId in userCqIds)
                  {
                     if (cqId == cq.ID)
                     {
                        cqList.Add(cq);
                        break;
                     }
                  }
                  break;
               case OemUser.AccessMode.AllowNoAccess:
               default:
                  break;
               // Deferring to the application counts as allowed, so such queries are included just
               // like fully granted ones.
               case OemUser.AccessMode.AllowAccessAndGrantPrivileges:
               case OemUser.AccessMode.DeferAccess:
                  cqList.Add(cq);
                  break;
            }
         }
         cqList.SortByNameLocalized();
         return cqList;
      }

      internal SecurityKeywordList LoadAndGetSecurityKeywords(Session session)
      {
         Data.UserDataAccess da = new Data.UserDataAccess(session);
         SecurityKeywordList ktList = da.GetUserSecurityKeywords(ID);

         // Institutional keywords are added into the same list after the user's own. The
         // administration variant below returns only the user's directly assigned keywords.
         loadInstitutionalSecurityKeywords(session, ktList);
         return ktList;
      }

      internal SecurityKeywordList LoadAndGetSecurityKeywordsForAdministration(Session session)
      {
         Data.UserDataAccess da = new Data.UserDataAccess(session);
         return da.GetUserSecurityKeywords(ID);
      }

      #endregion

      #region User Group methods

      internal void ReloadUserGroups()
      {
         // Clearing the cache first forces loadUserGroups to read the groups again from the
         // database.
         _userGroups = null;
         loadUserGroups();
      }

      private UserGroupList loadUserGroups()
      {
         if (_userGroups == null)
         {
            Meldanix.Core.Data.UserDataAccess da = new Meldanix.Core.Data.UserDataAccess(DataSourceName);
            _userGroups = da.GetUserGroupsForUser(ID);
            // The cached list is made read-only because the same instance is handed to every
            // caller of GetUserGroups.
            _userGroups.MakeReadOnly();
         }

         return _userGroups;
      }


      public UserGroupList GetUserGroups()
      {
         return loadUserGroups();
      }

      #endregion User Groups

      #region Licensing

      /// <summary>
      /// New participating OnBase products that expect automatic assignment of
      /// licenses to users must query the product types available for assignment here.
      /// </summary>
      /// <returns>Collection of product types eligible for automatic assignment of licenses.</returns>
      public List<ProductType> GetAutoAssignableProductTypes()
      {
         // The list is fetched once per User object and then reused; IsAutoAssignable reads the
         // same cached list.
         if (_autoAssignableProductTypesList == null)
         {
            var da = Core.Data.LicenseDataAccessRegistry.Instance.GetService().Create(DataSourceName);
            _autoAssignableProductTypesList = da.GetAvailableLicensesForAutoAssignment(this);
         }
         return _autoAssignableProductTypesList;
      }

      /// <summary>
      /// Determines whether the specified product type can be automatically assigned to this user.
      /// </summary>
      /// <param name="pt">The product type.</param>
      /// <returns></returns>
      public bool IsAutoAssignable(ProductType pt)
      {
         return GetAutoAssignableProductTypes().Contains(pt);
      }

      /// <summary>
      /// Determines whether this user is assigned a license for the specified product type.
      /// </summary>
      /// <param name="pt">The product type</param>
      /// <returns><c>true</c> if the user is assigned a license; <c>false</c> otherwise</returns>
      public bool IsAssigned(ProductType pt)
      {
         // License questions are answered by LicenseOptions; this class adds no rules of its own.
         return LicenseOptions.IsAssigned(pt);
      }

      public bool HasImplicitLicense(ProductType productType)
      {
         return LicenseOptions.HasImplicitLicense(productType);
      }
      public IEnumerable<ProductType> ImplicitProductTypes => LicenseOptions.ImplicitProductTypes;

      #endregion

      #region Mobility custom query

      /// <summary>
      /// Sets the Mobility Login custom query IDs for this user.
      /// </summary>
      /// <param name="session">a session</param>
      /// <param name="cqIDs">a list of IDs of Mobility Login custom queries</param>
      public static void SetMyCustomQueryIDs(Session session, List<long> cqIDs)
      {
         session.User.setMyCustomQueryIDs(session, cqIDs);
      }

      /// <summary>
      /// Replaces this user's ordered mobility custom-query list. The user must already be stored.
      /// The cached IDs and the existing rows are removed before the new IDs are checked against
      /// all known custom queries.
      /// </summary>
      private void setMyCustomQueryIDs(Session session, List<long> cqIDs)
      {
         Guard.VerifyArgumentNotNull(session, "Session");
         if (IsNew) throw new InvalidOperationException("User is not stored in the Database");
         _customQueryIDs = null;
         Data.UserDataAccess da = new Data.UserDataAccess(DataSourceName);
         da.DeleteUserCustomQuerySeq(ID);
         if (cqIDs.Count > 0)
         {
            CustomQueryList cqList = CustomQuery.GetCustomQueries(session, new CustomQuery.AllowCustomQueryInUICallbackDelegate(CustomQuery.AllCustomQueriesCallbackDelegate));
            List<Schema.userxcustomquery> userxcustomqueries = new List<Schema.userxcustomquery>();
            // Sequence numbers follow the order of cqIDs. Trace: [42, 7] stores 42 at seqnum 0 and
            // 7 at seqnum 1.
            long seqnum = 0;
            foreach (long cqNum in cqIDs)
            {
               //Throw exception if user tries to set unknown custom queries.
               if (cqList.Find(cqNum) == null)
               {
                  // One unknown ID stops the whole insert, because rows are inserted only after
                  // every ID has been checked.
                  throw new InvalidOperationException(String.Format("Invalid custom query ID {0} specified", cqNum));
               }
               Schema.userxcustomquery userxcqSchema = new FenteLor.userxcustomquery();
               userxcqSchema.usernum = ID;
               userxcqSchema.seqnum = seqnum;
               userxcqSchema.cqnum = cqNum;
               userxcustomqueries.Add(userxcqSchema);
               seqnum++;
            }
            da.InsertUserCustomQuerySeq(userxcustomqueries);
         }
      }

      #endregion
      #region Photo Enrollment

      /// <summary>
      /// Sets the auto incrementing patient id limit for the session's user.
      /// Setting the value to 0 will disable auto incrementing patient id.
      /// </summary>
      /// <param name="session"></param>
      /// <param name="lAutoDisplayNum"></param>
      public static void SetAutoDisplayNum(Session session, long lAutoDisplayNum)
      {
         // Allowed range is 0 to 99999 inclusive. Trace: 100000 throws, while 99999 and 0 are
         // stored.
         if (lAutoDisplayNum < 0 || lAutoDisplayNum > 99999)
            throw new ArgumentOutOfRangeException("AutoDisplayNum", lAutoDisplayNum, "AutoDisplayNum cannot be less than zero.");

         session.User.AutoDisplayNumber = lAutoDisplayNum;
         // Sets IsDirty before Save, the same order setDefaultDateType uses when it saves a
         // changed field.
         session.User.IsDirty = true;
         session.User.Save();
      }

      public static void SetAutoSaveRotation(Session session, bool autoRotate)
      {
         session.User.AutoSaveRotation = autoRotate;
         session.User.IsDirty = true;
         session.User.Save();
      }

      #endregion

      #endregion
   }
}
#pragma warning restore 1591
