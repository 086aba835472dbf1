using System;
using System.Collections;
using Meldanix.Authentication;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Security;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Security;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// OnBase authentication handler
    /// </summary>
    public sealed class OnBaseUserValidationHandler : IUserValidationStrategy
    {
        /// <summary>
        /// Shared by every instance and thread; each entry maps timestamp text plus token text to
        /// the UTC time after which it may be dropped. All access goes through a lock on SyncRoot.
        /// </summary>
        private static SortedList replayCache = new SortedList();
        private static TimeSpan timeTolerance = new TimeSpan(0, 5, 0); // This must keep clocks in relative sync.
        private static TimeSpan maxMessageAge = new TimeSpan(0, 10, 0);
        /// <summary>
        /// Twice the clock tolerance plus the maximum age: 5 + 5 + 10 = 20 minutes. A token
        /// accepted at the edge of the window stays cached past the point where the time check
        /// would reject it anyway.
        /// </summary>
        private static TimeSpan cacheLifetime = timeTolerance.Add(timeTolerance).Add(maxMessageAge);

        public CoreAuthnResult Authenticate(AuthenticationProperties authProps)
        {
            User user = null;
            CoreAuthnResult result = new CoreAuthnResult(authProps);
            result.Status = AuthenticationStatus.InvalidPassword;

            // An empty user name is sent to the SSO handler before any validation, so the
            // InvalidUserName branch in tryValidateAuthProps is never reached from here.
            if (trySSOLogin(authProps))
            {
                SSOUserValidationHandler UserValHandler = new SSOUserValidationHandler(new UserNameMatch());
                return UserValHandler.Authenticate(authProps);
            }

            // The checks run in this order: property checks, then the user lookup, then password
            // validation. Each failing step has already set result.Status before it returns false.
            if (!tryValidateAuthProps(authProps, result))
            {
                return result;
            }

            if (!tryGetUser(authProps, result, out user))
            {
                return result;
            }

            // A plain password takes precedence when both a password and a password equivalent are
            // supplied.
            if (!String.IsNullOrEmpty(authProps.Password))
            {
                validatePassword(authProps, user, result);
                result.User = user;
                result.UserExistsInOnBase = (user != null);
                return result;
            }
            else if (!String.IsNullOrEmpty(authProps.PasswordEquivalent))
            {
                validatePasswordEquivalent(authProps, user, result);
                result.User = user;
                return result;
            }
            else
            {
                result.Status = AuthenticationStatus.InvalidPassword;
                return result;
            }
        }

        private bool trySSOLogin(AuthenticationProperties authProps)
        {
            return String.IsNullOrEmpty(authProps.Username);
        }

        private static bool tryValidateAuthProps(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            if (String.IsNullOrEmpty(authProps.Username))
            {
                result.Status = AuthenticationStatus.InvalidUserName;
                return false;
            }
            else if (String.IsNullOrEmpty(authProps.Password) && String.IsNullOrEmpty(authProps.PasswordEquivalent))
            {
                result.Status = AuthenticationStatus.InvalidPassword;
                return false;
            }

            return true;
        }

        private static bool tryGetUser(AuthenticationProperties authProps, CoreAuthnResult result, out User user)
        {
            UserDataAccess objUserDataAccess = new UserDataAccess(authProps.Datasource);
            user = null;

            // External users are looked up together with their client number. A name can return
            // several rows, and the first one not flagged as deleted wins.
            var users = authProps.UserType == UserType.ExternalUser ?
                objUserDataAccess.GetExternalUsersByName(authProps.Username, authProps.UserType, authProps.ExternalClientNum) :
                objUserDataAccess.GetUsersByName(authProps.Username, authProps.UserType);

            foreach (User u in users)
            {
                if (!u.Settings.DeletedUser)
                {
                    user = u;
                    break;
                }
            }

            if (user == null)
            {
                result.Status = AuthenticationStatus.InvalidUserName;
                return false;
            }

            return true;
        }

        private static void validatePasswordEquivalent(AuthenticationProperties authProps, User user, CoreAuthnResult result)
        {
            string passEQString = authProps.PasswordEquivalent;

            // Password equivalents work only for accounts with no encryption algorithm. Any other
            // account throws here rather than returning a status.
            if (user.EncryptionAlgorithm != PasswordEncryptionAlgorithm.None)
            {
                string message = String.Format("The password for user '{0}' uses case sensitive passwords. They cannot log in with any client that uses PasswordEquivalent.", user.Name);
                ErrorViewerWriter.Write(0, message, LogLevel.Error);
                throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ESOL_USE_PWD_EQUIV), Strings.GetString("STR_RC_GLOBAL_LOGIN_FAILED"));
            }

            OneTimeUseToken fromClient = OneTimeUseToken.FromString(passEQString);

            // We have to hash the user's password with the ticket.
            OneTimeUseToken fromServer = new OneTimeUseToken(user.HashedPassword, fromClient.Nonce, fromClient.TimeStampBytes);

            //Compare the checksums.
            if (fromClient.Equals(fromServer))//match, the client authenticated to us.
            {
                // The replay check runs only after the checksum matches, so forged tokens never
                // take up room in the cache.
                result.Status = detectReplay(fromClient.TimeStamp, passEQString);
                if (result.Status == AuthenticationStatus.Success)//if client has been authenticating correctly create the OemUser
                {
                    user.OemUser = new DefaultOemUser(authProps.Datasource);
                }
            }
            else//mismatch
            {
                result.Status = AuthenticationStatus.InvalidPassword;
            }
        }

        private static void validatePassword(AuthenticationProperties authProps, User user, CoreAuthnResult result)
        {
            // The literal sentinel password used for directory accounts is refused outright with
            // an exception, not returned as a status.
            if (String.Compare(authProps.Password, "ntpassword", StringComparison.Ordinal) == 0)
            {
                string message = String.Format("The password for user '{0}' is not valid.", user.Name);
                ErrorViewerWriter.Write(0, message, LogLevel.Error);
                throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ESOL_USE_PWD_EQUIV), Strings.GetString("STR_RC_GLOBAL_LOGIN_FAILED"));
            }

            // OemUser is attached only on success, so callers can treat its presence as proof of a
            // completed local login.
            result.Status = user.ValidatePasswordForUser(authProps.Password);
            if (result.Status == AuthenticationStatus.Success)//if user logged in create OemUser
            {
                user.OemUser = new DefaultOemUser(authProps.Datasource);
            }
        }

        /// <summary>
        /// This method will detect if a replay attack has occured using the
        /// information provided in the provided token.
        /// </summary>
        /// <param name="timestamp">the timestamp received from the client.</param>
        /// <param name="passEQString">"OneTimeUseToken" byte string</param>
        /// <returns>Success if the request is valid; a failure status if it is a replay attempt or outside the allowed time window.</returns>
        private static AuthenticationStatus detectReplay(DateTime timestamp, string passEQString)
        {
            DateTime currentTime = DateTime.UtcNow;

            //reject if the time offset is greater than MAX_MESSAGE_AGE + TIME_TOLERANCE.
            TimeSpan timeOffset = currentTime.Subtract(timestamp);
            TimeSpan maxAllowedOffset = maxMessageAge.Add(timeTolerance);
            // The window is lopsided. A client may be up to 5 minutes ahead but up to 15 minutes
            // behind (10 minutes maximum age plus 5 minutes tolerance). An offset of exactly zero
            // passes both checks.
            if (timeOffset.CompareTo(TimeSpan.Zero) < 0)//client is ahead of server
            {
                TimeSpan signedTimeOffset = timeOffset.Duration();//make the timeOffset positive
                if (signedTimeOffset.CompareTo(timeTolerance) > 0)//the client is too far ahead of the server. 
                {
                    return AuthenticationStatus.InvalidLoginRequestDetected;
                }
            }
            if (timeOffset.CompareTo(TimeSpan.Zero) > 0)//client is lagging the server;
            {
                TimeSpan signedTimeOffset = timeOffset.Duration();
                if (signedTimeOffset.CompareTo(maxAllowedOffset) > 0) //client is way behind server;
                {
                    return AuthenticationStatus.InvalidLoginRequestDetected;
                }
            }

            //If we have gotten this far, the client's timestamp is valid; it is either ahead or behind the server by less than the maxAllowedOffset.
            //Check the cache.
            DateTime expireTime = currentTime.Add(cacheLifetime);        
                
            // The key joins the timestamp's culture-dependent ToString text with the full token,
            // so the same token sent twice gives the same key.
            string sxStamp = timestamp.ToString() + passEQString;
            lock (replayCache.SyncRoot)
            {
                // Expired entries are purged under the same lock before the lookup. Otherwise the
                // cache would grow without limit.
                cleanCache(currentTime);
                if (replayCache.Contains(sxStamp))
                {
                    return AuthenticationStatus.ReplayDetected;
                }
                
                //There was no replay, cache the item.
                replayCache.Add(sxStamp, expireTime);
                return AuthenticationStatus.Success;
            }
        }

        private static void cleanCache(DateTime ServerTimeStamp)
        {
            // The loop walks backwards so RemoveAt does not shift the indexes still to be visited.
            // Entries whose expiry is earlier than now are removed.
            for (int i = replayCache.Count - 1; i >= 0; i--)
            {
                if (DateTime.Compare(ServerTimeStamp, (DateTime)replayCache.GetByIndex(i)) > 0)
                {
                    replayCache.RemoveAt(i);
                }
            }
        }
    }
}
