/*
 * Carries out user and user-group administration for one session: creating, renaming and deleting
 * accounts and groups, hashing and changing passwords, group membership, security keywords,
 * enabling and disabling, named licenses and ending active sessions. Every operation works through
 * _session, whose cache holds one CacheMap with the "users" and "usergroups" lists. Users and
 * UserGroups load those lists lazily, and mutating methods refill them after a database write.
 * Rights checks are skipped wherever the session reports the default administration security as
 * overridden; otherwise the constructor first demands a session user and a matching
 * reauthentication token. Writes that need exclusion take a LockManager lock, check for
 * duplicates, save, and release the lock in a finally block.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Text;

using Meldanix.Common;
using Meldanix.Common.Core;
using static Meldanix.Common.Core.Utility.HashingUtility;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogConfigItem;
using static Meldanix.Core.Audit.LogSecurityItem;
using Meldanix.Core.Data;
using Meldanix.Core.Security;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.AdministrationServices
{
    /// <summary>
    /// This is the default implementation of the administration service. This is the administration service for most Core customers, such as Full Imaging and Perceptive (Obdefen Web).
    /// This implementation checks for institutional security and Core security, and performs the appropriate ones. If this is an institutional system, and the session is not
    /// institutional security, it will check for rights to administer users in their institution. If the session has Core security, it will check those privileges.
    /// </summary>
    public class AdministrationServiceDefault : IAdministrationService
    {
        #region Member Variables

        /// <summary>
        /// The one session every operation acts through: its User is the administering account, its
        /// Cache holds the shared CacheMap and its DataSourceName picks the database for every
        /// load, lock and save. The constructor sets it once and guards it against null.
        /// </summary>
        protected Session _session;

        // Nullable bool because we will lazily calculate this once
        protected bool? _systemInstiutional = null;

        /// <summary>
        /// Reads the session's user on every access rather than keeping a copy. It can be null only
        /// when the security override was active at construction, because the constructor otherwise
        /// throws for a missing session user.
        /// </summary>
        protected User AdminUser
        {
            get { return _session.User; }
        }

        /// <summary>
        /// Reads the system properties once, on first access, and keeps the answer in
        /// _systemInstiutional for the life of this instance. Any InstitutionLevel other than
        /// OneInstitution counts as institutional, so institutional checks elsewhere pass
        /// automatically on a single-institution system.
        /// </summary>
        private bool IsSystemInstitutional
        {
            get
            {
                if (_systemInstiutional == null)
                {
                    _systemInstiutional = SystemProperties.GetSystemProperties(_session.DataSourceName)
                        .InstitutionLevel != InstitutionLevel.OneInstitution;
                }

                return (bool)_systemInstiutional;
            }
        }

        /// <summary>
        /// Indicates whether the cached CacheMap contains a key to UserList 'users' and the value is not empty.
        /// We can eventually update this to a DataLoadState enum rather than a boolean to indicate the state
        /// of the users cache, but a boolean is sufficient for this obsolete implementation.
        /// </summary>
        private bool IsUserCacheLoaded
        {
            get
            {
                // Unlike Users, this never loads anything and never runs the rights check in
                // getUsers. It is true only when the cache map exists, holds the "users" entry
                // (nameof(users) yields that literal key) and the list is non-empty, so UpdateUser
                // can test for a cached list without triggering a database read.
                bool isCacheLoaded = false;
                CacheMap cacheMap;
                UserList users;
                if (_session.Cache.TryGetItem<CacheMap>(CacheKey.AdministrationServices, out cacheMap) &&
                    cacheMap.TryGetValue<UserList>(nameof(users), out users))
                    isCacheLoaded = !users.IsEmpty;
                return isCacheLoaded;
            }
        }

        /// <inheritdoc />
        public UserList Users
        {
            get
            {
                // Get the administration services cache from the session cache.
                CacheMap cacheMap;
                // The lookup key nameof(users) is the string "users" and must match the key used
                // by IsUserCacheLoaded. There are three paths: a map holding the list returns it;
                // a map without it loads and adds it; no map loads the list, creates the map and
                // registers it in the session cache. Loading goes through getUsers, which throws
                // InvalidOperationException when the session user lacks viewing rights, so merely
                // reading this property can throw.
                if (_session.Cache.TryGetItem(CacheKey.AdministrationServices, out cacheMap))
                {
                    // If the cache map had an AdministrationServices key, get/load the users value.
                    UserList users;
                    if (!cacheMap.TryGetValue(nameof(users), out users))
                    {
                        users = AdministrationServiceDefault.getUsers(_session);
                        cacheMap.Add(nameof(users), users);
                    }
                    // The returned list is the cached instance itself, which is why the mutating
                    // methods build a copy and push it back through Update inside WritableContext
                    // instead of assigning a new list.
                    return users;
                }
                else
                {
                    // Load the user cache, and then create a new cache map and count of items in the cache.
                    UserList users = AdministrationServiceDefault.getUsers(_session);
                    cacheMap = new CacheMap();
                    cacheMap.Add(nameof(users), users);
                    _session.Cache.AddItem(CacheKey.AdministrationServices, cacheMap); // Also AddOrUpdate the cache
                    return users;
                }
            }
        }

        /// <inheritdoc />
        public UserGroupList UserGroups
        {
            get
            {
                // Get the administration services cache from the session cache.
                CacheMap cacheMap;
                // Same three-path lazy load as Users, keyed by "usergroups". Both lists live in
                // the same CacheMap, so whichever property is read first creates the map and the
                // second only adds its own entry.
                if (_session.Cache.TryGetItem(CacheKey.AdministrationServices, out cacheMap))
                {
                    // If the cache map had an AdministrationServices key, get/load the usergroups value.
                    UserGroupList usergroups;
                    if (!cacheMap.TryGetValue(nameof(usergroups), out usergroups))
                    {
                        usergroups = AdministrationServiceDefault.getUserGroups(_session);
                        cacheMap.Add(nameof(usergroups), usergroups);
                    }
                    return usergroups;
                }
                else
                {
                    // Load the usergroup cache, and then create a new cache map and count of items in the cache.
                    UserGroupList usergroups = AdministrationServiceDefault.getUserGroups(_session);
                    cacheMap = new CacheMap();
                    cacheMap.Add(nameof(usergroups), usergroups);
                    _session.Cache.AddItem(CacheKey.AdministrationServices, cacheMap); // Also AddOrUpdate the cache
                    return usergroups;
                }
            }
        }

        /// <inheritdoc />
        public Meldanix.Common.Core.Keywords.KeywordTypeList PossibleSecurityKeywordTypes
        {
            get
            {
                // A new SecurityManager is built on each read, so the returned list is not cached
                // by this class.
                SecurityManager secManager = new SecurityManager(_session);
                return secManager.PossibleSecurityKeywordTypes;
            }
        }

        /// <summary>
        /// Returns a dictionary of lengths for the UserProperties that can be updated. This lazy grabs the values from the database on first request and then stores the
        /// data since it won't ever be changed.
        /// </summary>
        private System.Collections.Generic.Dictionary<AdministrationServices.UpdateableUserProperties, LongRange> UpdateableUserPropertyLengthRanges
        {
            get
            {
                // Built on the first call and then reused, because column lengths come from the
                // useraccount table definition. Each range runs from 0 to the column length, so
                // with a USERNAME column of 32 a new name is judged by LongRange(0,
                // 32).IsValueInRange(length). Only UserName, EmailAddress and RealName are added;
                // looking up any other UpdateableUserProperties value in verifyLengthOnNewProperty
                // would throw KeyNotFoundException from the dictionary indexer.
                if (_userPropRanges == null)
                {
                    _userPropRanges = new System.Collections.Generic.Dictionary<UpdateableUserProperties, LongRange>();

                    TableDefinition tableDef = TableDefinitionManager.GetTableDefinition<useraccount>(false);
                    long usernameColumnLength = tableDef.GetColumnDefinition(useraccount.Columns.USERNAME).ColumnLength;
                    long emailAddressColumnLength = tableDef.GetColumnDefinition(useraccount.Columns.EMAILADDRESS).ColumnLength;
                    long realNameColumnLength = tableDef.GetColumnDefinition(useraccount.Columns.REALNAME).ColumnLength;

                    _userPropRanges.Add(UpdateableUserProperties.UserName, new LongRange(0, usernameColumnLength));
                    _userPropRanges.Add(UpdateableUserProperties.EmailAddress, new LongRange(0, emailAddressColumnLength));
                    _userPropRanges.Add(UpdateableUserProperties.RealName, new LongRange(0, realNameColumnLength));
                }

                return _userPropRanges;
            }
        }

        /// <summary>
        /// Dictionary of valid ranges for User Properties.
        /// </summary>
        protected System.Collections.Generic.Dictionary<UpdateableUserProperties, LongRange> _userPropRanges;

        #endregion

        #region Constructors

        internal AdministrationServiceDefault(Session session, Security.CoreAccessToken token)
        {
            // The null guard must come before any use of _session, because the override test below
            // dereferences _session.Security.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            this._session = session;

            // With the override active, both the session-user requirement and token validation are
            // skipped, so a caller in that mode may pass a null token and a session without a
            // user.
            if (!this._session.Security.IsAdministrationServiceDefaultSecurityOverriden())
            {
                if (this._session.User == null)
                {
                    throw new InvalidOperationException(
                        "The Session instance must have a User associated with it in order to retrieve an IAdministrationService interface");
                }

                // Runs only after a non-null session user is confirmed, because the token check
                // compares the token's user ID with _session.User.ID.
                ValidateAdministrationAuthenticationContextDataToken(token);
            }
        }
        #endregion

        #region Interface Methods

        #region User Methods

        #region Create
        /// <inheritdoc />
        public void SetAllowableInstitutions(InstitutionList institutions, User user)
        {
            Guard.VerifyArgumentNotNull(institutions, nameof(institutions));
            Guard.VerifyArgumentNotNull(user, nameof(user));

            // Allowed only on a multi-institution system and only for a session super user; the
            // security override flag is not consulted here. On a single-institution system even a
            // super user takes the else branch and gets SessionNotInstitutionalSuperUserException.
            if (IsSystemInstitutional && _session.User.IsSuperUser)
            {
                // The data access object comes from the institution registry rather than being
                // constructed here. The update writes the full list for user.ID, and the audit
                // entry is written only after that update returns.
                var dataAccessInstance = InstitutionDataAccessRegistry.Instance.GetService().Create(_session);
                dataAccessInstance.UpdateInstitutionsForUser(institutions, user.ID);
                user.LogSetAllowableInstitutions(_session);
            }
            else
            {
                string errorMessage = $"User '{_session.User.Name}' ({_session.User.ID.ToString()}) is not a Super User and cannot perform the operation to update institutions for specified userID ({user.ID.ToString()}).";
                // The message is written to the error viewer before the exception is thrown, so a
                // caller that catches the exception still leaves a logged record naming both user
                // IDs.
                ErrorViewerWriter.Write(0,errorMessage,Microsoft.Extensions.Logging.LogLevel.Error);
                throw new SessionNotInstitutionalSuperUserException(errorMessage);
            }
        }

        /// <inheritdoc />
        public virtual Meldanix.Core.User CreateUserUsingAlreadyHashedPassword(INewUserProperties newUserProperties, out System.Collections.Generic.Dictionary<User.NamedLicense, Result> namedLicenseResults)
        {
            // Requires a non-empty HashedPassword; createUser then sees hashingNeeded as false and
            // stores the given hash, unique ID and algorithm without any policy check.
            Guard.StringIsNotNullOrEmpty(newUserProperties.HashedPassword, $"{nameof(newUserProperties)}.{nameof(newUserProperties.HashedPassword)}");
            return createUser(newUserProperties, out namedLicenseResults);
        }

        /// <inheritdoc />
        public virtual Meldanix.Core.User CreateUser(INewUserProperties newUserProperties, out System.Collections.Generic.Dictionary<User.NamedLicense, Result> namedLicenseResults)
        {
            // Only Password is required here. If the properties also carry a HashedPassword,
            // createUser still takes the pre-hashed branch, ignores this password and logs a
            // warning.
            Guard.VerifyArgumentNotNull(newUserProperties.Password, "newUserPropertiesDefault.Password");

            return createUser(newUserProperties, out namedLicenseResults);
        }

        /// <summary>
        /// Applies new user properties [from an external implementation of INewUserProperties] to a new User instance [in this solution].
        /// </summary>
        private Meldanix.Core.User createUser(INewUserProperties newUserProperties, out System.Collections.Generic.Dictionary<User.NamedLicense, Result> namedLicenseResults)
        {
            // Assigned up front so the out parameter has a defined value on every path; it stays
            // null when the lock is not obtained and the method returns a null user without
            // throwing.
            namedLicenseResults = null;

            // This is the specific implementation that Core and Obdefen expect.
            NewUserPropertiesDefault newUserPropertiesDefault = newUserProperties as NewUserPropertiesDefault;
            // Only the concrete NewUserPropertiesDefault type is accepted, because Username,
            // Password and AutoCreatedOnFirstLogin are read from it; any other INewUserProperties
            // implementation throws ArgumentException.
            if (newUserPropertiesDefault == null)
            {
                throw new ArgumentException($"Invalid Object Type passed to {nameof(AdministrationServiceDefault)}.{nameof(CreateUser)}()");
            }

            Guard.StringIsNotNullOrEmpty(newUserPropertiesDefault.Username, $"{nameof(newUserPropertiesDefault)}.{nameof(newUserPropertiesDefault.Username)}");
            string username = newUserPropertiesDefault.Username;

            // The length is measured before ToUpper and Trim, so surrounding spaces count: with a
            // maximum of 32, a 30-character name padded with four spaces is rejected even though
            // the trimmed name would be 30.
            if (username.Length > User.UsernameMaxLength)
            {
                throw new UserNameTooLargeException($"Usernames must be {User.UsernameMaxLength} characters or less");
            }

            // IMPORTANT:   Normally, we'd call the strict Trim(" ") overload here, but Legacy_Sanitization relies on
            // this version of Trim() trimming multiple occurences of the same whitespace character [e.g. "   {my string} " -> "{my string}"]. Thus, this
            // must remain using the generic TrimStart()/TrimEnd() behavior.
            username = username.ToUpper();
            // The upper-cased, trimmed name is what the duplicate check compares and what is
            // stored, so "bob" and " BOB " both become "BOB".
            username = username.Trim();

            UserDataAccess userAccess = new UserDataAccess(_session);
            User user = null;

            LockableItem lockObtained = null;
            LockContext lockContext = new LockContext(_session.DataSourceName);
            // A session without a user gets a LockManager built from a bare LockContext; otherwise
            // the session-based manager is used. The lockable item wraps a freshly constructed
            // User, not the account being created, so the lock does not depend on the new name.
            LockManager lockingManager = _session.User == null ? new LockManager(lockContext) : new LockManager(_session);
            try
            {
                LockableItem lockableItem = new LockableItem(lockContext, new User(_session.DataSourceName));
                // If TryLock fails or the lock is not held by this process, the whole body is
                // skipped and the method returns a null user with null license results instead of
                // throwing.
                if (lockingManager.TryLock(lockableItem, out lockObtained) && AdministrationServiceDefault.lockObtained(lockObtained))
                {
                    // The existence check runs while the lock is held, before processNewUser saves
                    // the account, so it considers type and institution as well as the name.
                    if (userAccess.DoesUserExist(username, newUserProperties.UserType, newUserProperties.InstitutionID))
                    {
                        throw new UserNameAlreadyExistsException("User '" + username + "' of type '" + newUserProperties.UserType.ToString() + "' already exists as a User.");
                    }

                    user = new User(_session.DataSourceName);
                    user.Name = username;

                    string password = newUserPropertiesDefault.Password;
                    // The branch is chosen by HashedPassword alone: a non-empty hash always wins,
                    // whatever Password contains.
                    bool hashingNeeded = string.IsNullOrEmpty(newUserProperties.HashedPassword);

                    if (hashingNeeded)
                    {
                        // Users auto-created on first login skip the default policy check but
                        // still have their password hashed through UpdateUserWithNewPassword.
                        if (!newUserPropertiesDefault.AutoCreatedOnFirstLogin)
                        {
                            validatePasswordAgainstDefaultPasswordPolicy(user, password);
                        }

                        user.UpdateUserWithNewPassword(password);
                    }
                    else
                    {
                        // Ignore Password (if supplied) when utilizing HashedPassword (e.g. Perceptive Fast Password strategy).
                        if (!String.IsNullOrEmpty(password))
                        {
                            WarningLogWriter.Write($"HashedPassword value found; Password property ignored for user: '{newUserPropertiesDefault.Username}'.");
                        }

                        // Set the properties that we can explicitly from HashedPassword-based property set. These properties are similar to the properties
                        // on the PasswordChangeTransactionalDataObject class; however, we do not want to conflate the two [one roles in specific situations
                        // and the other is for general situations by comparison].
                        user.HashedPassword = newUserProperties.HashedPassword;
                        // The unique ID and algorithm travel with the hash exactly as supplied;
                        // they are the same three values HashAndValidateUserPassword returns, so
                        // its results can be fed straight into this path.
                        user.UniqueID = newUserProperties.HashedPasswordUniqueID;
                        user.EncryptionAlgorithm = newUserProperties.HashedPasswordEncryptionAlgorithm;
                    }

                    // processNewUser saves the user only if licensing succeeds; this second call
                    // to the static check reaches the same verdict on the same results, so a
                    // cancelled creation returns null to the caller while the results still report
                    // which license was unavailable.
                    namedLicenseResults = processNewUser(user, newUserProperties);
                    if (!VerifyAllNamedLicensesSetAndWhetherToCancelUserCreation(newUserProperties, namedLicenseResults))
                    {
                        user = null;
                    }
                    else if (!newUserPropertiesDefault.AutoCreatedOnFirstLogin && hashingNeeded)
                    {
                        // If password value was set, add the password to the history.
                        user.LogPasswordHistory(password);
                    }
                }
			}
            finally
            {
                // Releases the lock only if this process holds it, so a failed or skipped lock
                // never triggers an unlock, and the release runs even when a duplicate name or
                // policy failure throws.
                if (AdministrationServiceDefault.lockObtained(lockObtained))
                {
                    lockingManager.TryUnlock(lockObtained);
                }
            }

            return user;
		}

        /// <inheritdoc />
        public HashPasswordResults HashAndValidateUserPassword(string userName, string newPassword)
        {
            HashPasswordResults results = new HashPasswordResults();

            User user = new User(_session.DataSourceName);
            // A transient, unsaved User carries the name so that policy rules comparing the
            // password with the username have a subject; a null name becomes an empty string
            // rather than failing.
            user.Name = (userName ?? string.Empty);

            // will throw exception if password doesn't pass validation
            validatePasswordAgainstDefaultPasswordPolicy(user, newPassword);

            // use default provider; this will use any "modern" password algorithm currently supported
            CryptoHelper helper = CryptoHelper.CreateCryptoHelper(_session.DataSourceName, CryptoContext.Default);
            // The default crypto context is used, so the algorithm is whatever that helper
            // currently selects; AlgorithmID.Value throws InvalidOperationException if the helper
            // left it unset, because it is a nullable value.
            CryptoProperties properties = helper.Encrypt(newPassword);

            results.UniqueID = properties.NumericEntropy;
            results.EncryptionAlgorithm = (PasswordEncryptionAlgorithm)properties.AlgorithmID.Value;
            results.HashedPassword = properties.EncryptedValue;

            return results;
        }

        private void validatePasswordAgainstDefaultPasswordPolicy(User user, string newPassword)
        {
            // Always loads the default password policy, not the user's own policy as
            // ChangePassword does, since a new or transient user has no assigned policy yet.
            var policyLoader = new PasswordPolicy.PolicyLoader(_session.DataSourceName);
            var policy = policyLoader.LoadDefaultPasswordPolicy();
            PasswordPolicy.PolicyEvaluator evaluator;
            // Both callers in this class pass a non-null user, so the NullPolicySubject branch
            // only serves callers that have no user object.
            if (user == null)
            {
                PasswordPolicy.NullPolicySubject subject = new PasswordPolicy.NullPolicySubject(_session.DataSourceName);
                evaluator = new PasswordPolicy.PolicyEvaluator(policy, _session.DataSourceName, subject);
            }
            else
            {
                PasswordPolicy.UserPswdPolicySubject userSubject = new PasswordPolicy.UserPswdPolicySubject(
                    _session.DataSourceName, user);
                evaluator = new PasswordPolicy.PolicyEvaluator(policy, _session.DataSourceName, userSubject);
            }

            evaluator.AdminCheckNewPassword(newPassword);
            // The fixed literal is rejected after the policy check, with an ordinal comparison, so
            // only that exact casing is refused; ChangePassword applies the same literal check
            // separately.
            if (newPassword.Equals("ntpassword", StringComparison.Ordinal))
            {
                throw new PasswordPolicy.PolicyException(PasswordPolicy.PolicyErrorCode.INVALIDPASSWORD,
                    Strings.GetString("STR_RC_INVALIDPASSWORD_SELECTANOTHER"));
            }
        }

        /// <inheritdoc />
        public bool DoesUserGroupExist(string userGroupName, out UserGroup userGroup)
        {
            Guard.StringIsNotNullOrEmpty(userGroupName, nameof(userGroupName));

            // Queries the data source directly rather than the cached UserGroups list, which is
            // why CreateUserGroup and RenameUserGroup call it as a second check: it can find a
            // group the cached list does not yet contain.
            UserGroupDataAccess userGroupAccess = new UserGroupDataAccess(_session.DataSourceName);
            return userGroupAccess.DoesUserGroupExist(userGroupName, out userGroup);
        }

        private static UserGroupList getUserGroups(Session session)
        {
            UserGroupList userGroups;
            // Any one of manager or administrator status, group administration, account
            // administration or account update rights is enough to list groups. The load then runs
            // inside an override of the group-admin right check, so a session holding only account
            // rights can still read every group.
            if (session.User.IsManagerOrAdministrator ||
                User.AccessPermissions(session, ConfigurationRight.CONFIGRIGHT_USERGROUPADMIN) ||
                User.AccessPermissions(session, ConfigurationRight.CONFIGRIGHT_USERACCOUNTADMIN) ||
                User.AccessPermissions(session, ConfigurationRight.CONFIGRIGHT_USERACCOUNTADMIN_UPDATE))
            {
                using (session.Security.OverrideConfigurationRightChecks(ConfigurationRight.CONFIGRIGHT_USERGROUPADMIN))
                {
                    userGroups = UserGroup.GetUserGroups(session);
                }
            }
            else
            {
                throw new InvalidOperationException(
                    $"User: {session.User.Name} (ID: {session.User.ID}), does not have proper rights to view user groups");
            }

            return userGroups;
		}

        private static UserList getUsers(Session session)
        {
            UserList users;
            if (session.User.IsManagerOrAdministrator ||
                User.AccessPermissions(session, ConfigurationRight.CONFIGRIGHT_USERACCOUNTADMIN) ||
                User.AccessPermissions(session, ConfigurationRight.CONFIGRIGHT_USERACCOUNTADMIN_UPDATE) ||
                User.AccessPermissions(session, ConfigurationRight.CONFIGRIGHT_USERACCOUNTVIEW))
            {
                // Service accounts count as administrators for choosing the list but still need
                // one of the rights above to get past the first check.
                bool isAdmin = (session.User.IsManagerOrAdministrator || session.User.IsServiceAccount);
                bool isUserGroupAdmin = session.User.ExplicitUserGroupAdministrator;
                UserDataAccess da = new UserDataAccess(session);
                // Three outcomes: administrators, and group administrators when group
                // administrators may access all groups, get every user for the data source; other
                // group administrators get only users they can reach through their groups,
                // filtered to active users; everyone else gets the session-scoped
                // User.GetUsers(session) list.
                if (isAdmin || (isUserGroupAdmin && da.UserGroupAdminCanAccessAllGroups()))
                {
                    users = User.GetUsers(session.DataSourceName);
                }
                else if (isUserGroupAdmin)
                {
                    users = da.GetUGAAccessibleUsers(session.User.ID).ActiveUsers(true);
                }
                else
                {
                    users = User.GetUsers(session);
                }
            }
            else
            {
                throw new InvalidOperationException(
                    $"User: {session.User.Name} (ID: {session.User.ID}), does not have proper rights to view users");
            }

            return users;
        }

        /// <inheritdoc />
        public bool RenameUserGroup(UserGroup group, string newUserGroupName)
        {
            Guard.StringIsNotNullOrEmpty(newUserGroupName, nameof(newUserGroupName));
            Guard.VerifyArgumentNotNull(group, nameof(group));

            // Failures in this method are reported by writing an exception to the error viewer and
            // returning false rather than throwing. The rights test accepts the override, the
            // session user's UserGroupAdministrator flag or the group-admin configuration right.
            if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden() && !_session.User.UserGroupAdministrator &&
                 !User.AccessPermissions(_session, ConfigurationRight.CONFIGRIGHT_USERGROUPADMIN))
            {
                ErrorViewerWriter.Write(
                    new SessionDoesNotHaveUserGroupAdminRightsException("Insufficient rights to create user group"), null, Microsoft.Extensions.Logging.LogLevel.Error);
                return false;
            }

            // Checked before taking any lock, on the untrimmed name.
            if (newUserGroupName.Length > UserGroup.UserGroupNameMaxLength)
            {
                ErrorViewerWriter.Write(new UserGroupNameTooLargeException(
                    $"UserGroup names must be {UserGroup.UserGroupNameMaxLength} characters or less."), null, Microsoft.Extensions.Logging.LogLevel.Error);
                return false;
            }

            LockableItem lockToThisProcess = null;
            LockManager lockingManager = new LockManager(_session);
            try
            {
                // The lockable item wraps a blank UserGroup, and the lock must be both returned
                // and held by this process; otherwise the body is skipped and the method falls
                // through to return false.
                if (lockingManager.TryLock(
                    new LockableItem(_session, new UserGroup(_session.DataSourceName)), out lockToThisProcess) &&
                    lockToThisProcess != null && LockStatus.LockedByMe == lockToThisProcess.LockStatus)
                {
                    // First duplicate check, against the cached list; the second check below asks
                    // the database directly.
                    if (UserGroups.Find(newUserGroupName) != null)
                    {
                        // There is an existing usergroup with the same name.
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine($"{nameof(AdministrationServiceDefault)}.Rename(session, newUserGroupName) failed.");
                        sb.AppendLine($"The user group: '{newUserGroupName}' already exists in the database.");

                        ErrorViewerWriter.Write(new UserGroupNameAlreadyExistsException(sb.ToString()), null, Microsoft.Extensions.Logging.LogLevel.Error);
                        return false;
                    }

                    UserGroup replaceGroup;
                    // When the database has a group with this name that the cached list lacks,
                    // that group is appended to the cached list before returning false, so later
                    // lookups find it in the cache.
                    if (DoesUserGroupExist(newUserGroupName, out replaceGroup))
                    {
                        UserGroupList newGroups = new UserGroupList();
                        newGroups.AddRange(UserGroups);
                        newGroups.Add(replaceGroup);

                        // The copy takes on the cached list's read-only state so the list stays
                        // read-only after Update; WritableContext opens the cached list for
                        // writing only for the duration of that one Update call.
                        if (UserGroups.IsReadOnly)
                        {
                            newGroups.MakeReadOnly();
                        }
                        using (UserGroups.WritableContext())
                        {
                            UserGroups.Update(newGroups);
                        }

                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine($"{nameof(AdministrationServiceDefault)}.Rename(session, newUserGroupName) failed.");
                        sb.AppendLine($"The user group: '{newUserGroupName}' already exists in the database.");

                        ErrorViewerWriter.Write(new UserGroupNameAlreadyExistsException(sb.ToString()), null, Microsoft.Extensions.Logging.LogLevel.Error);
                        return false;
                    }

                    // Remove the group - we want to change the name to update to kernel
                    UserGroupList groupList = new UserGroupList();
                    groupList.AddRange(UserGroups);
                    // The copy drops the passed group before the rename and gets it back
                    // afterwards, so the refreshed cache holds the renamed instance.
                    groupList.Remove(group);

                    // Update the name
                    group.Name = newUserGroupName;
                    // Save the group
                    group.Save();

                    // Add the group back
                    groupList.Add(group);

                    if (UserGroups.IsReadOnly)
                    {
                        groupList.MakeReadOnly();
                    }

                    using (UserGroups.WritableContext())
                    {
                        UserGroups.Update(groupList);
                    }

                    return true;
                }
            }
            finally
            {
                // Same held-by-me test as lockObtained, written inline; the lock is released
                // through Unlock rather than TryUnlock.
                if (lockToThisProcess != null && LockStatus.LockedByMe == lockToThisProcess.LockStatus)
                {
                    lockingManager.Unlock(lockToThisProcess);
                }
            }

            return false;
        }

        /// <inheritdoc />
        public virtual UserGroup CreateUserGroup(UserGroup templateUserGroup, string newUserGroupName)
        {
            Guard.StringIsNotNullOrEmpty(newUserGroupName, nameof(newUserGroupName));

            // Unlike RenameUserGroup, this accepts manager or administrator status instead of the
            // UserGroupAdministrator flag, and every failure below throws instead of returning
            // false.
            if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden() && !AdminUser.IsManagerOrAdministrator &&
                !User.AccessPermissions(_session, ConfigurationRight.CONFIGRIGHT_USERGROUPADMIN))
            {
                throw new SessionDoesNotHaveUserGroupAdminRightsException("Insufficient rights to create user group");
            }

            if (newUserGroupName.Length > UserGroup.UserGroupNameMaxLength)
            {
                throw new UserGroupNameTooLargeException(
                    $"UserGroup names must be {UserGroup.UserGroupNameMaxLength} characters or less.");
            }

            LockManager lockingManager = new LockManager(_session);
            UserGroup newUserGroup = null;
            LockableItem lockObtainedOnTemplate = null;
            LockableItem lockObtainedOnUserGroup = null;
            try
            {
                lockObtainedOnUserGroup = new LockableItem(_session, new UserGroup(_session.DataSourceName));
                // Lock is called rather than TryLock; if it returns without this process holding
                // the lock, the body is skipped and the method returns null.
                lockingManager.Lock(lockObtainedOnUserGroup);
                if (AdministrationServiceDefault.lockObtained(lockObtainedOnUserGroup))
                {
                    if (UserGroups.Find(newUserGroupName) != null)
                    {
                        // There is an existing usergroup with the same name.
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine($"{nameof(AdministrationServiceDefault)}.{nameof(CreateUserGroup)}(templateUserGroup, newUserGroupName) failed.");
                        sb.AppendLine($"The user group: '{newUserGroupName}' already exists in the database.");
                        throw new UserGroupNameAlreadyExistsException(sb.ToString());
                    }

                    UserGroup replaceGroup;
                    // A group found in the database but missing from the cache is added to the
                    // cached list, and creation still fails with
                    // UserGroupNameAlreadyExistsException.
                    if (DoesUserGroupExist(newUserGroupName, out replaceGroup))
                    {
                        UserGroupList updatedGroups = new UserGroupList();
                        updatedGroups.AddRange(UserGroups);
                        updatedGroups.Add(replaceGroup);

                        if (UserGroups.IsReadOnly)
                        {
                            updatedGroups.MakeReadOnly();
                        }
                        using (UserGroups.WritableContext())
                        {
                            UserGroups.Update(updatedGroups);
                        }

                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine($"{nameof(AdministrationServiceDefault)}.{nameof(CreateUserGroup)}(templateUserGroup, newUserGroupName) failed.");
                        sb.AppendLine($"The user group: '{newUserGroupName}' already exists in the database.");
                        throw new UserGroupNameAlreadyExistsException(sb.ToString());
                    }

                    newUserGroup = new UserGroup(_session.DataSourceName);
                    newUserGroup.Name = newUserGroupName;
                    // With a template, the template is locked too so it cannot be changed while
                    // its properties are copied; failing to get that lock throws, and the finally
                    // block still releases the group lock taken earlier.
                    if (templateUserGroup != null)
                    {
                        // lock the template user group to prevent write
                        lockObtainedOnTemplate = new LockableItem(_session, templateUserGroup);
                        lockingManager.Lock(lockObtainedOnTemplate);
                        if (!AdministrationServiceDefault.lockObtained(lockObtainedOnTemplate))
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.AppendLine($"Copy UserGroup action failed.");
                            sb.AppendLine($"Unable to obtain lock on Template UserGroup '{templateUserGroup.Name}'");
                            throw new UnableToObtainLockException(sb.ToString());
                        }

                        UserGroup.SetDefaultPropertiesOnUserGroup(_session, newUserGroup, templateUserGroup);
                    }
                    else
                    {
                        // Without a template, the new group starts with only the search client
                        // privilege flag set in UserPrivilege1.
                        newUserGroup.UserPrivilege1 =
                            FlagUtility.SetFlag(newUserGroup.UserPrivilege1, (long)User.ClientPrivilegeDictionary[ClientPrivilege.HYCLIENTPRIVILEGE_SEARCH].value, true);
                    }
                    // The save happens before the cached list is refreshed, so the cache only ever
                    // gains a group that was written successfully.
                    newUserGroup.Save();

                    // Because there's no event in UserGroup anymore (see simplify UserGroupChanges 2010.73.013), just refresh the entire cache
                    // This could be a bit more efficient, but is easier and less error prone to code right now - we can come back to make this update more intelligently if necessary
                    UserGroupList newGroups = new UserGroupList();
                    newGroups.AddRange(UserGroups);
                    newGroups.Add(newUserGroup);

                    if (UserGroups.IsReadOnly)
                    {
                        newGroups.MakeReadOnly();
                    }
                    using (UserGroups.WritableContext())
                    {
                        UserGroups.Update(newGroups);
                    }
                }
            }
            finally
            {
                // Both locks are released independently, so the group lock is freed even when no
                // template lock was ever taken.
                if (lockObtainedOnUserGroup != null && AdministrationServiceDefault.lockObtained(lockObtainedOnUserGroup))
                {
                    lockingManager.Unlock(lockObtainedOnUserGroup);
                }
                if (lockObtainedOnTemplate != null && AdministrationServiceDefault.lockObtained(lockObtainedOnTemplate))
                {
                    lockingManager.Unlock(lockObtainedOnTemplate);
                }
            }

            // Runs after the locks are released and only when a group was built, which requires
            // the group lock and a completed save; cross-table rows are copied from the template
            // and a UserGroupCreated audit entry is written.
            if (newUserGroup != null)
            {
                UserGroupDataAccess uga = new UserGroupDataAccess(_session.DataSourceName);
                if (templateUserGroup != null)
                {
                    uga.CopyCrossTableRowForNewGroup(templateUserGroup, newUserGroup);
                }

                UserGroupCreated entry = AuditEntry.NewEntry<UserGroupCreated>(_session);
                entry.GroupChanged = newUserGroup;
                entry.Save();
            }

            return newUserGroup;
        }

        /// <inheritdoc />
        public virtual UserGroup CreateUserGroup(string userGroupName)
        {
            // The same as the two-argument overload with no template, so the new group gets only
            // the search privilege.
            return this.CreateUserGroup(null, userGroupName);
        }


        protected System.Collections.Generic.Dictionary<User.NamedLicense, Result> processNewUser(User newUser, INewUserProperties newUserProps)
        {
            // Handle all of the System User options:
            #region System user options

            // Note: do not handle the password here as there are different ways to handle this for Core (encoding) and ObdefenWeb (no encoding) Administraton Services.

            // Set Type
            newUser.UserType = newUserProps.UserType;

            // Set Properties
            if (!string.IsNullOrEmpty(newUserProps.RealName))
            {
                // Length checks apply only to non-empty values; an empty or null RealName or
                // EmailAddress leaves the template's value in place. SecurityID below gets no
                // length check.
                verifyLengthOnNewProperty(newUserProps.RealName, UpdateableUserProperties.RealName);
                newUser.RealName = newUserProps.RealName;
            }

            if (!string.IsNullOrEmpty(newUserProps.EmailAddress))
            {
                verifyLengthOnNewProperty(newUserProps.EmailAddress, UpdateableUserProperties.EmailAddress);
                newUser.EmailAddress = newUserProps.EmailAddress;
            }

            if (!string.IsNullOrEmpty(newUserProps.SecurityID))
            {
                newUser.SecurityID = newUserProps.SecurityID;
            }

            // Set System User Settings
            if (newUserProps.AutoDisplayNumber.HasValue)
            {
                newUser.AutoDisplayNumber = newUserProps.AutoDisplayNumber.Value;
            }
            if (newUserProps.PrimaryUserGroupID.HasValue)
            {
                newUser.PrimaryUserGroupID = newUserProps.PrimaryUserGroupID.Value;
            }

            // Validate Session can administer user accounts if Security is NOT overriden
            if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden() && !AdminUser.IsManagerOrAdministrator &&
                !User.AccessPermissions(_session, ConfigurationRight.CONFIGRIGHT_USERACCOUNTADMIN))
            {
                throw new SessionDoesNotHaveUserConfigRightsException("Insufficient rights to create user");
            }

            // Determine Template and Institutional settings
            long templateUserID = 0;
            // A missing InstitutionID is treated as institution 0.
            long instID = (newUserProps.InstitutionID != null) ? (long)newUserProps.InstitutionID : 0;

            // Validate the Institution IDs
            SystemProperties systemProperties = SystemProperties.GetSystemProperties(_session.DataSourceName);

            // Institution specific settings:
            if (IsSystemInstitutional)
            {
                // If security is NOT overridden and Current user does not match the institution AND the current user is not an ISP, bail.
                if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden() && instID != AdminUser.InstitutionID &&
                    !AdminUser.Settings.InstitutionalSuperUser)
                {
                    throw new InvalidInstitutionException("The current session can only create new users in their institution");
                }

                var institutionLevel = systemProperties.InstitutionLevel;


                InstitutionList institutions = Institution.GetInstitutions(_session.DataSourceName);
                bool isCorrectInstitution = false;
                // Besides confirming the institution exists, the match supplies that institution's
                // TemplateUserID as the first template candidate.
                foreach (Institution eachInst in institutions)
                {
                    if (eachInst.ID == instID)
                    {
                        isCorrectInstitution = true;
                        templateUserID = eachInst.TemplateUserID;
                        break;
                    }
                }

                if (!isCorrectInstitution)
                {
                    // A missing institution is tolerated only when the system level is Global and
                    // the requested ID is 99; every other unknown ID throws
                    // InstitutionNotFoundException.
                    if (!(institutionLevel == InstitutionLevel.Global &&
                          instID == 99))
                    {
                        throw new InstitutionNotFoundException("Could not create new user, Institution: " + instID + " could not be found.");
                    }
                }
            }

            // Check the template after the institution so we're picking from the correct set.
            if (newUserProps.TemplateUserID != 0)
            {
                // The template is chosen in this order: an explicit TemplateUserID from the
                // properties, then the institution's template, then the system template, then the
                // hard-coded defaults below. For example, on an institutional system where
                // institution 5 has template 40, a request with TemplateUserID 0 uses 40 and one
                // with 12 uses 12.
                templateUserID = newUserProps.TemplateUserID;
            }

            // Default Template is System properties template, if no Institution template and bad template passed in
            if (templateUserID == 0)
            {
                templateUserID = systemProperties.TemplateUserID;
            }

            // Actual template user object, this may be null.
            User templateUser = null;
            if (templateUserID != 0)
            {
                // FromID may return null when the ID does not resolve, which sends creation to the
                // hard-coded defaults just as an ID of 0 does.
                templateUser = User.FromID(_session.DataSourceName, templateUserID);
            }

            // Hard Coded Core Values
            if (templateUser == null)
            {
                useraccount dbUser = new useraccount();

                // These values were pulled from Core's XITcor when a new user is created.
                dbUser.userpref1 = ((System.Convert.ToInt64(User.ClientPreferences.MainToolBar) | System.Convert.ToInt64(User.ClientPreferences.RetrieveDisplay)) &
                                    ~System.Convert.ToInt64(User.ClientMasks.ClientMask1));
                dbUser.userpref2 = ((System.Convert.ToInt64(User.ClientPreferences.ShowThumbNails) |
                                    System.Convert.ToInt64(User.ClientPreferences.GreenBar) |
                                    System.Convert.ToInt64(User.ClientPreferences.PrintLocal) |
                                    System.Convert.ToInt64(User.ClientPreferences.SearchLocal) |
                                    System.Convert.ToInt64(User.ClientPreferences.OcrLocal) |
                                    System.Convert.ToInt64(User.ClientPreferences.KeywordSelect) |
                                    System.Convert.ToInt64(User.ClientPreferences.Operators)) & ~System.Convert.ToInt64(User.ClientMasks.ClientMask2));
                dbUser.userpref3 = (System.Convert.ToInt64(User.ClientPreferences.DisableAutoRefresh) & ~System.Convert.ToInt64(User.ClientMasks.ClientMask3));

                dbUser.obrefresh = systemProperties.MinimumRefreshRate;

                // These are all Core `Default` values pulled directly from Core's XitCor when a new user is created.
                dbUser.defprintformatnum = 0L;
                dbUser.defaultdate = 0L;
                dbUser.autodisplaywin = 1L;
                dbUser.defprocessdate = 0L;
                dbUser.qapercent = -1L;

                // The built record is wrapped as an unsaved template User so that
                // SetDefaultPropertiesOnUser can treat it like a real template.
                templateUser = new User(_session.DataSourceName, dbUser);
            }

            User.SetDefaultPropertiesOnUser(_session, newUser, templateUser, instID);

            // Initially the Id and DirtyFlag are both set to 0.
            // In case of non-interactive session (if Session.User is null), User.Save() update the row instead of INSERT the row in database.
            if (newUser.ID < 1)
            {
                // A positive ID already on the user is kept; otherwise a key is drawn from the
                // legacy USER_KEY sequence before licenses are assigned.
                newUser.ID = KeyGenerator.GenerateLegacyKey(_session.DataSourceName, LegacyKeys.USER_KEY);
            }

            // Named License
            // Transfer any Named Licenses if needed.
            var namedLicenseResults = User.AssignNamedClientLicensesForNewUser(_session, templateUser, newUser, newUserProps);
            // When cancellation is requested and a license was unavailable, any licenses already
            // given are taken back and the user is never saved; the results are still returned so
            // createUser can reach the same verdict.
            if (!VerifyAllNamedLicensesSetAndWhetherToCancelUserCreation(newUserProps, namedLicenseResults))
            {
                // unassigns the licenses already assigned to the user
                User.LicenseSettings.UnassignAllNamedProductsFromUser(_session.DataSourceName, newUser);
            }
            else
            {
                #endregion

                newUser.Save();

                NewUserPropertiesDefault newUserPropertiesDefault = newUserProps as NewUserPropertiesDefault;

                // ADD user to all users list in their institution
                if (_session.User != null && newUserPropertiesDefault != null && !newUserPropertiesDefault.AutoCreatedOnFirstLogin)
                {
                    // Add user to cache
                    UserList users = new UserList();
                    // If the users cache was not loaded yet, reading Users here loads it from the
                    // database after the save, and that list can already contain the new account,
                    // which the ContainsID test then skips.
                    users.AddRange(Users);

                    if (!users.ContainsID(newUser.ID)) // Should be unnecessary since we know the user is new.
                    {
                        users.Add(newUser);
                    }
                    if (Users.IsReadOnly)
                    {
                        users.MakeReadOnly();
                    }
                    using (Users.WritableContext())
                    {
                        Users.Update(users);
                    }

                    // Add to UserInfo collection cache
                    UserDataAccess ua = new UserDataAccess(_session);
                    UserInfo newUserInfo = ua.GetUserInfo(newUser.ID);

                    // The shared UserInfo cache gets the saved user's info only if it is not
                    // already present.
                    UserInfoList allUserInfo = UserInfoList.GetCachedUserInfo(_session.DataSourceName).AllUsers;
                    if (!allUserInfo.Contains(newUserInfo))
                    {
                        allUserInfo.Add(newUserInfo);
                    }
                }
                // Written for every saved user, whether or not the caches were updated.
                newUser.LogUserAccountCreated(_session);
            }


            // Do not add the User to any Usergroups. UserGroups should be done via AdminService.AddUsersToUserGroup(). Security Issues.
            return namedLicenseResults;
        }

        /// <inheritdoc />
        public static bool VerifyAllNamedLicensesSetAndWhetherToCancelUserCreation(INewUserProperties props, System.Collections.Generic.Dictionary<User.NamedLicense, Result> licenseResults)
        {
            // Returns false only when the caller asked to cancel on a missing license and at least
            // one result is NoLicenseAvailable. For {A: Assigned, B: NoLicenseAvailable} it
            // returns false with the flag set and true without it.
            if (props.CancelCreationOnNamedLicenseUnavailable)
            {
                foreach (KeyValuePair<User.NamedLicense, Result> result in licenseResults)
                {
                    // if we didn't set a license because one wasn't available, we should unroll the creation of this new user.
                    if (result.Value == Result.NoLicenseAvailable)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion

        /// <inheritdoc />
        public System.Collections.Generic.IEnumerable<UserGroup> AddToUserGroups(User user, System.Collections.Generic.IEnumerable<UserGroup> userGroups)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));
            Guard.VerifyArgumentNotNull(userGroups, nameof(userGroups));

            if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden())
            {
                // Institution rules are enforced once for the target user before any group is
                // considered.
                institutionalSecurityCheck(user);
            }

            // Groups are matched by ID against the user's current membership, so passing a group
            // the user already belongs to adds nothing and is not returned.
            UserGroupList existingMembership = user.GetUserGroups();
            UserGroupList newMembership = new UserGroupList();
            foreach (UserGroup userGroup in userGroups)
            {
                // Only Attempt add if user is not already a member
                if (existingMembership.Find(userGroup.ID) == null)
                {
                    User.RightsForGroup rights;
                    // When rights are denied, only a DoesNotHaveRights result throws; any other
                    // denial silently drops that group and the loop continues. With the override
                    // active, every non-member group is added.
                    if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden() && !AdminUser.getUserGroupRights(_session, userGroup, out rights))
                    {
                        if (rights == User.RightsForGroup.DoesNotHaveRights)
                        {
                            throw new SessionDoesNotHaveUserConfigRightsException("Session needs User or User Group configuration rights to assign Users to groups");
                        }

                        // If it was a deleted group or the session was not the manager then ignore this usergroup and continue
                    }
                    else
                    {
                        newMembership.Add(userGroup);
                    }
                }
            }

            user.AddToUserGroups(_session, newMembership); // Don't pass skipSecurity flag in Admin service; we do it ourselves
            return newMembership; // Just return the groups that we added
        }

        /// <inheritdoc />
        public System.Collections.Generic.IEnumerable<UserGroup> RemoveFromUserGroups(User user, System.Collections.Generic.IEnumerable<UserGroup> userGroups)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));
            Guard.VerifyArgumentNotNull(userGroups, nameof(userGroups));

            if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden())
            {
                institutionalSecurityCheck(user);
            }

            UserGroupList existingMembership = user.GetUserGroups();
            UserGroupList removeMembership = new UserGroupList();
            foreach (UserGroup userGroup in userGroups)
            {
                if (existingMembership.Find(userGroup.ID) != null)
                {
                    // This special pair is refused before any rights check and even when security
                    // is overridden.
                    if (user.ID == Convert.ToInt64(Meldanix.Common.Core.Enumerations.SpecialUserID.UnLoggedUserID) &&
                        userGroup.ID == Convert.ToInt64(UserGroup.SpecialUserGroupIDs.Manager))
                    {
                        throw new ManagerCannotBeRemovedFromManagerGroupException("Manager cannot be removed form the Manager UserGroup");
                    }

                    User.RightsForGroup rights;
                    // As in AddToUserGroups, a denial throws only for DoesNotHaveRights; other
                    // denials skip the group, and the returned list holds only groups actually
                    // removed.
                    if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden() && !AdminUser.getUserGroupRights(_session, userGroup, out rights))
                    {
                        if (rights == User.RightsForGroup.DoesNotHaveRights)
                        {
                            throw new SessionDoesNotHaveUserConfigRightsException("Session needs User or User Group configuration rights to delete Users from groups");
                        }

                        // If it was a deleted group or the session was not the manager then ignore this usergroup and continue
                    }
                    else
                    {
                        removeMembership.Add(userGroup);
                    }
                }
            }

            user.RemoveFromUserGroups(_session, removeMembership); // Don't pass skipSecurity flag in Admin service; we do it ourselves
            return removeMembership; // Just return the groups that we removed
        }

        #region Update

        /// <inheritdoc />
        public void DeleteUser(User user)
        {
            Guard.VerifyArgumentNotNull(user, nameof(User));

            // Runs before the override test, so manager and administrator accounts can never be
            // deleted here, even with security overridden.
            verifyUserBeingAdministeredIsNotManagerOrAdministrator(user);

            if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden())
            {
                // Without the override, the session needs manager or administrator status or
                // account-admin rights, cannot delete itself, and must pass the institution and
                // group-rights checks.
                if (!AdminUser.IsManagerOrAdministrator && !User.AccessPermissions(_session, ConfigurationRight.CONFIGRIGHT_USERACCOUNTADMIN))
                {
                    throw new SessionDoesNotHaveUserConfigRightsException("Insufficient rights to delete user");
                }

                if (user.ID == AdminUser.ID)
                {
                    throw new CannotDeleteCurrentSessionUserException("Cannot delete the current user");
                }

                institutionalSecurityCheck(user);
                user.verifyGroupRights(_session, FailureOptions.Exception);
            }

            LockableItem lockForThisProcess = null;
            LockManager lockManger = new LockManager(_session);
            try
            {
                // If the lock cannot be obtained, the method returns without deleting anything and
                // without throwing.
                if (lockManger.TryLock(new LockableItem(_session, new User(_session.DataSourceName)), out lockForThisProcess) && AdministrationServiceDefault.lockObtained(lockForThisProcess))
                {
                    UserDataAccess checkForOutstandingRelationshipsDA = new UserDataAccess(_session);

                    // Check for outstanding relationships
                    if (checkForOutstandingRelationshipsDA.IsUserDeleted(user.ID))
                    {
                        throw new UserAlreadyDeletedException("This User: " + user.ID + ", is already deleted");
                    }

                    if (checkForOutstandingRelationshipsDA.DoesUserHaveMRwork(user.ID))
                    {
                        throw new MedRecordsOutstandingWorkException(
                            $"This User: {user.ID}, has outstanding Medical Records/Medical Services work and cannot be deleted");
                    }

                    if (checkForOutstandingRelationshipsDA.IsUserinOrgChart(user.ID))
                    {
                        throw new UserIsInOrgChartException("This User: " + user.ID + ", is affiliated with an Org Chart and cannot be deleted");
                    }

                    string disableStr = "-" + user.ID.ToString() + " (deactivated)";
                    string tmpName = user.Name;
                    // The name is shortened so that name plus suffix fits UsernameMaxLength. For
                    // user 57 named "JSMITH" the suffix "-57 (deactivated)" is 17 characters; with
                    // a maximum of 20 the margin is 20 - (6 + 17) = -3, so the name is cut to
                    // "JSM" and becomes "JSM-57 (deactivated)", exactly 20 characters.
                    int usernameMaxNoDeleteMarker = Convert.ToInt32(User.UsernameMaxLength - (tmpName.Length + disableStr.Length));
                    if (usernameMaxNoDeleteMarker < 0)
                    {
                        user.Name = tmpName.Substring(0, tmpName.Length + usernameMaxNoDeleteMarker); // Trim off not to exceed the UserName Max Length
                    }
                    user.Name = user.Name + disableStr;

                    // The rename is applied to the passed object before the data-access delete, so
                    // the deactivated name is what that call receives.
                    checkForOutstandingRelationshipsDA.DeleteUser(user);

                    UserList newUsers = new UserList();
                    // The cached users list is rebuilt without the account, and the account is
                    // then removed from the shared active UserInfo list if present there.
                    newUsers.AddRange(Users);
                    newUsers.Remove(user);

                    if (Users.IsReadOnly)
                    {
                        newUsers.MakeReadOnly();
                    }
                    using (Users.WritableContext())
                    {
                        Users.Update(newUsers);
                    }

                    UserInfoList allActiveUserInfo = UserInfoList.GetCachedUserInfo(_session.DataSourceName).ActiveUsers;
                    UserInfo removedUserInfo = allActiveUserInfo.Find(user.ID);
                    if (removedUserInfo != null)
                    {
                        allActiveUserInfo.Remove(removedUserInfo);
                    }

                    EventManager.AdminEventProperties adminProperties = new EventManager.AdminEventProperties();
                    adminProperties.UserID = user.ID;

                    // The deactivation event and the audit entry are raised only after the
                    // database delete and the cache updates have completed.
                    EventManager.OnAdminEvent(_session, EventManager.AdminEventType.UserDeactivated, adminProperties);

                    #region Log
                    ConfigActionDeletedUser entry = AuditEntry.NewEntry<ConfigActionDeletedUser>(_session);
                    entry.User = user;
                    entry.Save();
                    #endregion
                }
            }
            finally
            {
                if (AdministrationServiceDefault.lockObtained(lockForThisProcess))
                {
                    lockManger.TryUnlock(lockForThisProcess);
                }
            }
        }

        /// <inheritdoc />
        public void ChangePassword(User user, string newPassword)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));
            Guard.VerifyArgumentNotNull(newPassword, "Password");

            // As with deletion, manager and administrator accounts are refused even when security
            // is overridden; the session's own password rights are checked only without the
            // override.
            verifyUserBeingAdministeredIsNotManagerOrAdministrator(user);

            if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden())
            {
                AdminUser.verifySessionPasswordRights(_session, FailureOptions.Exception);
            }

            if (("ntpassword").Equals(newPassword, StringComparison.Ordinal))
            {
                throw new PasswordPolicy.PolicyException(PasswordPolicy.PolicyErrorCode.INVALIDPASSWORD,
                    Strings.GetString("STR_RC_INVALIDPASSWORD_SELECTANOTHER"));
            }

            // The user is reloaded from the database so the policy check and the save work on
            // stored data rather than on the caller's possibly edited object.
            User dbUser = User.FromID(_session.DataSourceName, user.ID);
            if (dbUser == null)
            {
                throw new UserNotFoundException(user.ID);
            }

            // Unlike user creation, this uses the target user's own policy rather than the default
            // one.
            var policy = dbUser.GetPasswordPolicy();
            PasswordPolicy.UserPswdPolicySubject userSubject = new PasswordPolicy.UserPswdPolicySubject(_session.DataSourceName, dbUser);
            PasswordPolicy.PolicyEvaluator evaluator =
                new PasswordPolicy.PolicyEvaluator(policy, _session.DataSourceName, userSubject);

            // The test is on the runtime type name of the session user's OemUser, compared without
            // regard to case, not on the account being changed. A match calls CheckNewPassword
            // with an empty old password; everything else goes through AdminCheckNewPassword.
            if (String.Equals(_session.User.OemUser.GetType().Name, "TorsavelUser", StringComparison.OrdinalIgnoreCase))
            {
                //If this is being called from that API, then we'll call the normal CheckNewPassword method to allow users to reset the password again to the same one.
                evaluator.CheckNewPassword(string.Empty, newPassword);
            }
            else
            {
                evaluator.AdminCheckNewPassword(newPassword);
            }

            LockableItem lockObtained = null;
            LockManager lockMgr = new LockManager(_session);
            try
            {
                // A failed TryLock throws UserAccountLockedException naming the session user,
                // while a lock that is returned but not held by this process makes the method end
                // silently without changing anything.
                if (lockMgr.TryLock(new LockableItem(_session, new User(_session.DataSourceName)), out lockObtained))
                {
                    if (AdministrationServiceDefault.lockObtained(lockObtained))
                    {
                        dbUser.OemUser.SetPassword(dbUser, newPassword);
                        // The change time is taken from the data source clock and written to both
                        // the caller's object and the reloaded one, so the caller sees the new
                        // time without reloading.
                        user.LastPasswordChangeTime = DataSource.GetDataSourceTime(_session.DataSourceName);
                        dbUser.LastPasswordChangeTime = user.LastPasswordChangeTime;

                        dbUser.LogPasswordHistory(newPassword);
                        dbUser.LogPasswordChange(_session);

                        // Be sure to apply the user ChangePassword flag. This is required so it is saved to the database.
                        dbUser.ChangePasswordAtLogin = user.ChangePasswordAtLogin;

                        // Save the User
                        dbUser.Save();
                    }
                }
                else
                {
                    throw new UserAccountLockedException(_session.User.Name);
                }
            }
            finally
            {
                if (AdministrationServiceDefault.lockObtained(lockObtained))
                {
                    lockMgr.TryUnlock(lockObtained);
                }
            }
        }

        /// <inheritdoc />
        public virtual void ChangePassword(User user, string password, string userCode)
        {
            // Always throws in this class; the method is virtual so a derived service can supply
            // it.
            throw new NotImplementedException(
                "This method is only available in ITI systems. If this is an ITI System, there was a problem initializing the correct ITI Administration Service object.");
        }

        /// <inheritdoc />
        public virtual User FindUser(string userCode, long institutionID)
        {
            // Always throws here as well, and is likewise left virtual for a derived service.
            throw new NotImplementedException("This method is only available in ITI systems. If this is an ITI System, there was a problem initializing the correct ITI Administration Service object.");
        }

        #endregion

        #endregion

        #region Security Keyword Methods

        /// <inheritdoc />
        public SecurityKeywordList GetSecurityKeywords(User user, SecurityKeywordType type)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));

            SecurityManager secManager = new SecurityManager(_session);

            SecurityKeywordList securityKeywords = new SecurityKeywordList();
            // The third argument asks the manager to enforce security unless the override is
            // active, the same inversion used by every keyword method below.
            bool overrideSecurity = _session.Security.IsAdministrationServiceDefaultSecurityOverriden();
            foreach (SecurityKeyword securityKeyword in secManager.GetSecurityKeywordsForAdministration(user, type, !overrideSecurity))
            {
                // Only keywords whose Principal is 0 are kept from the manager's result; the group
                // overload below returns the manager's list without this filter.
                if (securityKeyword.Principal == 0)
                {
                    securityKeywords.Add(securityKeyword);
                }
            }
            return securityKeywords;
        }

        /// <inheritdoc />
        public SecurityKeywordList GetSecurityKeywords(UserGroup userGroup, SecurityKeywordType type)
        {
            Guard.VerifyArgumentNotNull(userGroup, nameof(userGroup));

            SecurityManager secManager = new SecurityManager(_session);
            return secManager.GetSecurityKeywords(userGroup, type, !_session.Security.IsAdministrationServiceDefaultSecurityOverriden());
        }

        /// <inheritdoc />
        public void AddSecurityKeyword(User user, Meldanix.Common.Core.Keywords.Keyword keyword, SecurityKeywordOperator op, SecurityKeywordType type)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));
            Guard.VerifyArgumentNotNull(keyword, nameof(keyword));

            // The four convenience overloads build a SecurityKeyword through a factory and funnel
            // into AddSecurityKeyword(SecurityKeyword), so the security flag is applied in one
            // place.
            AddSecurityKeyword(SecurityKeyword.CreateSecurityKeyword(_session, user, keyword, type, op));
        }

        /// <inheritdoc />
        public void AddSecurityKeyword(UserGroup userGroup, Meldanix.Common.Core.Keywords.Keyword keyword, SecurityKeywordOperator op, SecurityKeywordType type)
        {
            Guard.VerifyArgumentNotNull(userGroup, nameof(userGroup));
            Guard.VerifyArgumentNotNull(keyword, nameof(keyword));

            AddSecurityKeyword(SecurityKeyword.CreateSecurityKeyword(_session, userGroup, keyword, type, op));
        }

        /// <inheritdoc />
        public void AddUsernameSecurityKeyword(User user, KeywordType keywordType, SecurityKeywordOperator op, SecurityKeywordType type)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));
            Guard.VerifyArgumentNotNull(keywordType, nameof(keywordType));

            AddSecurityKeyword(SecurityKeyword.CreateUsernameSecurityKeyword(_session, user, keywordType, type, op));
        }

        /// <inheritdoc />
        public void AddUsernameSecurityKeyword(UserGroup userGroup, KeywordType keywordType, SecurityKeywordOperator op, SecurityKeywordType type)
        {
            Guard.VerifyArgumentNotNull(userGroup, nameof(userGroup));
            Guard.VerifyArgumentNotNull(keywordType, nameof(keywordType));

            AddSecurityKeyword(SecurityKeyword.CreateUsernameSecurityKeyword(_session, userGroup, keywordType, type, op));
        }

        /// <inheritdoc />
        public void AddSecurityKeyword(SecurityKeyword secKey)
        {
            Guard.VerifyArgumentNotNull(secKey, "keyword");

            SecurityManager secManager = new SecurityManager(_session);
            // Enforcement is requested unless the override is active; the trailing true is passed
            // to the manager unchanged.
            secManager.AddSecurityKeyword(secKey, !_session.Security.IsAdministrationServiceDefaultSecurityOverriden(), true);
        }

        /// <inheritdoc />
        public void ApplySecurityKeywords(User user, SecurityKeywordList secKeyList)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));
            Guard.VerifyArgumentNotNull(secKeyList, "security keyword list");

            SecurityManager secManager = new SecurityManager(_session);
            secManager.ApplySecurityKeywords(user, secKeyList, !_session.Security.IsAdministrationServiceDefaultSecurityOverriden());
        }

        /// <inheritdoc />
        public void ApplySecurityKeywords(UserGroup userGroup, SecurityKeywordList secKeyList)
        {
            Guard.VerifyArgumentNotNull(userGroup, nameof(userGroup));
            Guard.VerifyArgumentNotNull(secKeyList, "security keyword list");

            SecurityManager secManager = new SecurityManager(_session);
            secManager.ApplySecurityKeywords(userGroup, secKeyList, !_session.Security.IsAdministrationServiceDefaultSecurityOverriden());
        }

        /// <inheritdoc />
        public void RemoveSecurityKeyword(SecurityKeyword securityKeyword)
        {
            Guard.VerifyArgumentNotNull(securityKeyword, nameof(securityKeyword));

            SecurityManager secManager = new SecurityManager(_session);
            secManager.RemoveSecurityKeyword(securityKeyword, !_session.Security.IsAdministrationServiceDefaultSecurityOverriden());
        }

        /// <inheritdoc />
        public void DeleteSecurityKeywordsForUser(User user, SecurityKeywordType type)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));

            SecurityManager secManager = new SecurityManager(_session);
            secManager.DeleteSecurityKeywordsForUser(user, type, !_session.Security.IsAdministrationServiceDefaultSecurityOverriden());
        }

        #endregion

        #region Terminate Active Session Methods

        /// <inheritdoc />
        public void EnableUser(User user)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));
            // Enable and disable both pass enforcement as the inverse of the override flag, so the
            // rights checks live in SetDisabled rather than in this class.
            user.SetDisabled(_session, false, !_session.Security.IsAdministrationServiceDefaultSecurityOverriden());
        }

        /// <inheritdoc />
        public void DisableUser(User user)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));
            user.SetDisabled(_session, true, !_session.Security.IsAdministrationServiceDefaultSecurityOverriden());
        }

        /// <inheritdoc />
        public void TerminateActiveSession(User user)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));
            // Validation happens before the authentication data is deleted, and the audit entry is
            // written only after the deletion returns.
            validateCanTerminateSession(user);

            UserDataAccess da = new UserDataAccess(_session);
            da.DeleteActiveAuthenticationData(user);

            DeletedActiveSessionTrackingForUser entry = AuditEntry.NewEntry<DeletedActiveSessionTrackingForUser>(_session);
            entry.User = user;
            entry.Save();
        }

        /// <inheritdoc />
        public void TerminateActiveSessions(UserGroup groupOfUsers)
        {
            Guard.VerifyArgumentNotNull(groupOfUsers, nameof(groupOfUsers));
            validateCanTerminateSession(groupOfUsers);

            UserDataAccess da = new UserDataAccess(_session);
            // The ID array differs by caller. A service account takes the else branch even though
            // validateCanTerminateSession let it through without group checks.
            if (AdminUser.IsManagerOrAdministrator)
            {
                da.DeleteActiveAuthenticationData(groupOfUsers, new long[] { 0L });
            }
            else
            {
                // Don't allow non-managers or service accounts to delete the admin and unlogged in sessions.
                da.DeleteActiveAuthenticationData(groupOfUsers, new long[] { 1L, 2L });
                DiagnosticsLogger.WriteWarning("Session termination bypassed for default system admin accounts.");
            }

            DeletedActiveSessionTrackingForUserGroupMembers entry = AuditEntry.NewEntry<DeletedActiveSessionTrackingForUserGroupMembers>(_session);
            entry.UserGroup = groupOfUsers;
            entry.Save();
        }

        #endregion

        #region Validation / Helper Methods

        /// <inheritdoc />
        public void UpdateUser(User user)
        {
            // Updates only the account properties, with no settings to toggle and no results
            // returned.
            UpdateUser(user, null);
        }

        /// <inheritdoc />
        public System.Collections.Generic.Dictionary<User.NamedLicense, Result> UpdateNamedLicenses(User user, System.Collections.Generic.Dictionary<User.NamedLicense, Toggle> licenses)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));
            // Permissions are checked even when the license map is null or empty, in which case an
            // empty result dictionary is returned.
            validateGeneralUserUpdatePermissions(user);

            // Handle Client Licenses
            System.Collections.Generic.Dictionary<User.NamedLicense, Result> licenseResults = new System.Collections.Generic.Dictionary<User.NamedLicense, Result>();
            if (licenses != null && licenses.Count > 0)
            {
                foreach (KeyValuePair<User.NamedLicense, Toggle> entry in licenses)
                {
                    // Any Toggle other than Assign turns the license off. Each license result is
                    // recorded under its key, including NotApplicable.
                    bool turnOn = (entry.Value == Toggle.Assign);
                    Result result = user.UpdateNamedLicense(_session, entry.Key, turnOn, false);
                    if (result == Result.NotApplicable)
                    {
                        licenseResults.Add(entry.Key, Result.NotApplicable);
                    }
                    else
                    {
                        licenseResults.Add(entry.Key, result);
                    }
                }
                // The refresh targets the instance held in the cached Users list, found by ID,
                // which may be a different object from the user passed in.
                User freshUser = Users.Find(user.ID);
                freshUser.RefreshNamedProperties();
            }
            return licenseResults;
        }

        /// <inheritdoc />
        public System.Collections.Generic.Dictionary<User.UserSetting, Result> UpdateUser(User user, System.Collections.Generic.Dictionary<User.UserSetting, Toggle> settings)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));

            // The caller's User is treated as the edited copy and dbUser, freshly loaded, as the
            // object that is changed and saved; a missing account throws ArgumentException.
            User dbUser = User.FromID(_session.DataSourceName, user.ID);
            if (dbUser == null)
            {
                throw new ArgumentException($"Could not find the user to administrate in the system.");
            }

            // The deleted-user flag is read from the caller's object, while the message uses the
            // stored name.
            if (User.UserSettings.IsSet(user.dataObject, User.UserSetting.DeletedUser))
            {
                throw new UserIsDisabledException($"Updates cannot be performed because the user '{dbUser.Name}' is disabled.");
            }

            // These stored values are captured before any change so the finally block can put them
            // back on the cached instance if nothing is saved.
            string previousName = dbUser.Name;
            string previousEmail = dbUser.EmailAddress;
            string previousRealName = dbUser.RealName;
            long previousPrimaryGroup = dbUser.PrimaryUserGroupID;

            bool objChanged = false;
            bool nameChanged = false;
            bool settingsChanged = false;

            LockableItem lockObtainedOnUser = null;
            LockManager lockMgr = new LockManager(_session);

            System.Collections.Generic.Dictionary<User.UserSetting, Result> results = new System.Collections.Generic.Dictionary<User.UserSetting, Result>();

            // Validation runs before the try block, so a rights failure throws without any save,
            // rollback or unlock work.
            validatePermissionsAndRightsToUpateUser(dbUser, settings);

            try
            {
                // The non-short-circuit | makes both handlers run; with || a changed email or real
                // name would stop the primary group change from being applied.
                objChanged = handleGenericUserProperties(user, dbUser) | handlePrimaryUsergroupID(user, dbUser);

                #region Change UserName

                // Compared trimmed and without regard to case, so stored "JSMITH" with input "
                // jsmith " counts as unchanged, while "jsmith2" is changed and stored as
                // "JSMITH2". The length check that follows measures the untrimmed input.
                nameChanged = !user.Name.Trim().Equals(dbUser.Name, StringComparison.OrdinalIgnoreCase);
                if (nameChanged)
                {
                    verifyLengthOnNewProperty(user.Name, UpdateableUserProperties.UserName);

                    dbUser.Name = user.Name.Trim().ToUpper();
                    objChanged |= nameChanged;

                    // A lock is taken only for a name change, and the duplicate-name check below
                    // runs while it is held.
                    lockObtainedOnUser = new LockableItem(_session, new User(_session.DataSourceName));
                    lockMgr.Lock(lockObtainedOnUser);
                    if (!AdministrationServiceDefault.lockObtained(lockObtainedOnUser))
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine($"Update User action failed.");
                        sb.AppendLine($"Unable to obtain lock for User '{user.Name}'");
                        throw new UnableToObtainLockException(sb.ToString());
                    }

                    // Check to see whether the new user name already exists.
                    UserDataAccess da = new UserDataAccess(_session);
                    if (da.DoesUserExist(dbUser.Name, user.UserType, user.InstitutionID))
                    {
                        // Clearing objChanged before throwing keeps the finally block from saving,
                        // which also discards any email, real name or primary group changes made
                        // earlier in this call.
                        objChanged = false; // Don't save if the user name wasn't able to change.
                        throw new UserNameAlreadyExistsException($"Couldn't change user name '{previousName}' to '{user.Name}' - name already exists.");
                    }
                }

                #endregion

                settingsChanged = toggleUserSettings(dbUser, settings, ref results);
            }
            catch (Exception)
            {
                // An exception is swallowed only when some settings already produced results; the
                // method then returns those partial results and the finally block may still save.
                // With no results the exception is rethrown, and a pending name change is not
                // saved.
                if (results.Count == 0)
                {
                    if (nameChanged)
                    {
                        objChanged = false;
                    }

                    throw;
                }
            }
            finally
            {
                bool saved = false;
                // A save needs a property or setting change and, if a name lock was taken, that
                // lock still held.
                if (objChanged || settingsChanged)
                {
                    // If lockObtainedOnUser is null, the user name was not changed and no lock was needed.
                    if (lockObtainedOnUser == null || AdministrationServiceDefault.lockObtained(lockObtainedOnUser))
                    {
                        dbUser.Save();

                        // lockObtained returns false for a null lock, so no unlock is attempted
                        // when the name was unchanged.
                        if (AdministrationServiceDefault.lockObtained(lockObtainedOnUser))
                        {
                            lockMgr.TryUnlock(lockObtainedOnUser);
                        }

                        if (nameChanged)
                        {
                            dbUser.LogUsernameChange(_session, previousName);
                        }
                        if (settingsChanged)
                        {
                            UserSettingsUpdated entry = AuditEntry.NewEntry<UserSettingsUpdated>(_session);
                            entry.UpdatedUser = dbUser;
                            entry.Save();
                        }

                        // The cache refresh comes after the save so that updateUserCache reloads
                        // the saved values into the UserInfo list.
                        updateUserCache(user, dbUser);
                        saved = true;
                    }
                }

                if (!saved)
                {
                    if (IsUserCacheLoaded)
                    {
                        // The cached user could have been changed, so we have to put the old properties back
                        User cachedUser = Users.Find(user.ID);
                        // The cached entry is restored only when it is the object the caller
                        // passed, as compared by ==, because that object may already carry the
                        // unsaved edits.
                        if (cachedUser != null && user == cachedUser)
                        {
                            cachedUser.Name = previousName;
                            cachedUser.EmailAddress = previousEmail;
                            cachedUser.RealName = previousRealName;
                            cachedUser.PrimaryUserGroupID = previousPrimaryGroup;
                        }
                    }

                    if (AdministrationServiceDefault.lockObtained(lockObtainedOnUser))
                    {
                        lockMgr.TryUnlock(lockObtainedOnUser);
                    }
                }
            }

            return results;
		}

        /// <summary>
        /// Indicates whether the provided lock is held by this process.
        /// </summary>
        protected static bool lockObtained(LockableItem currentLock)
        {
            // Null-safe, so callers can pass a lock variable that was never assigned.
            return (currentLock != null && LockStatus.LockedByMe == currentLock.LockStatus);
        }

        /// <summary>
        /// Retrieves a CoreAccessToken which allows users and user groups to be modified by a session.
        /// This token requires the user to authenticate using the plain text password.
        /// </summary>
        /// <param name="session">The logged in session.</param>
        /// <param name="plainTextPassword">The plain text password of the logged in session.</param>
        /// <returns>The serialized token.</returns>
        /// <exception cref="ArgumentNullException">Thrown if property <paramref name="session"/> is null.</exception>
        /// <exception cref="AuthenticationException">Thrown if password is incorrect.</exception>
        public static string GetAccessTokenForUserAndUserGroupChanges(Session session, string plainTextPassword)
        {
            // The password is verified against the session before a token is made; a wrong
            // password throws AuthenticationException.
            Guard.VerifyArgumentNotNull(session, nameof(session));

            if (!User.VerifyPassword(session, plainTextPassword))
            {
                throw new AuthenticationException(Meldanix.Common.Core.MeldanixErrorCodes.GetHRESULT(Meldanix.Common.Core.MeldanixErrorCodeIndexes.kLoginFailed), Strings.GetString("STR_RC_GLOBAL_LOGIN_FAILED"));
            }

            // The context carries only the session user's ID;
            // ValidateAdministrationAuthenticationContextDataToken later compares it with the
            // session the service is built for. The token is created with a 30-minute lifetime.
            AdministrationAuthenticationContextData context = new AdministrationAuthenticationContextData(null);
            context.ID = session.User.ID;

            return CoreAccessTokenManager.CreateToken(session, TimeSpan.FromMinutes(30), CoreAccessTokenProduct.Administration, CoreAccessTokenType.Authentication, CoreAccessTokenFlags.None, context);
        }

        /// <summary>
        /// Validates the <see cref="CoreAccessToken"/> object provided with the user of the <see cref="_session"/>.
        /// </summary>
        /// <param name="token">The <see cref="CoreAccessToken"/> object to validate.</param>
        /// <exception cref="AuthenticationException">Thrown if <paramref name="token"/> is null.</exception>
        /// <exception cref="AuthenticationException">Thrown if the token's user ID doesn't match the <see cref="Session"/> user's ID.</exception>
        private void ValidateAdministrationAuthenticationContextDataToken(CoreAccessToken token)
        {
            // Checking is required only when the system property demands reauthentication and the
            // session has not overridden it; otherwise any token, including null, is accepted.
            if (SystemProperties.GetSystemProperties(_session.DataSourceName).RequireReauthenticationForUserAndUserGroupChanges &&
                !_session.Security.IsReauthenticationForUserAndUserGroupChangesOverridden())
            {
                if (token == null)
                {
                    throw new AuthenticationException(Meldanix.Common.Core.MeldanixErrorCodes.GetHRESULT(Meldanix.Common.Core.MeldanixErrorCodeIndexes.kReAuthenTokenMismatch), "Context token cannot be null.");
                }

                // The context data is cast directly, so a token carrying another context type
                // throws InvalidCastException instead of AuthenticationException. This method
                // itself compares only the user ID.
                AdministrationAuthenticationContextData context = (AdministrationAuthenticationContextData)token.ContextData;

                if (_session.User.ID != context.ID)
                {
                    ErrorViewerWriter.Write(0, $"The user ID '{context.ID}' on the context token does not match the user ID '{_session.User.ID}' for the current session.", Microsoft.Extensions.Logging.LogLevel.Error);
                    throw new AuthenticationException(Meldanix.Common.Core.MeldanixErrorCodes.GetHRESULT(Meldanix.Common.Core.MeldanixErrorCodeIndexes.kReAuthenTokenMismatch), "Token user does not match session user.");
                }
            }
        }

        private void institutionalSecurityCheck(User user)
        {
            // Throws only when all four hold: no override, an institutional system, a target in a
            // different institution and a session that is not an institutional super user. An
            // admin in institution 3 acting on a user in institution 4 fails; on a
            // single-institution system the check always passes.
            if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden() &&
                 IsSystemInstitutional && user.InstitutionID != AdminUser.InstitutionID && !AdminUser.Settings.InstitutionalSuperUser)
            {
                StringBuilder excMessage = new StringBuilder(128);
                createExceptionMessage(excMessage, user);
                excMessage.Append(" The Current Session needs to be an Institutional SuperUser OR in the same Institution as the User that is being administered.");
                throw new InvalidInstitutionException(excMessage.ToString());
            }
        }

        private void userAccountAdminSecurityCheck(User user)
        {
            if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden() && !AdminUser.IsSuperUser &&
                !User.AccessPermissions(_session, ConfigurationRight.CONFIGRIGHT_USERACCOUNTADMIN))
            {
                StringBuilder excMessage = new StringBuilder(128);
                createExceptionMessage(excMessage, user);
                excMessage.Append(" The Current Session needs at least UserAccountAdmin rights to perform the operation.");
                throw new SessionDoesNotHaveUserConfigRightsException(excMessage.ToString());
            }
        }

        private void verifyUserBeingAdministeredIsNotManagerOrAdministrator(User user)
        {
            // Not gated by the override, so DeleteUser, ChangePassword, updates and single-user
            // session termination all refuse manager and administrator targets in every mode.
            if (user.IsManagerOrAdministrator)
            {
                StringBuilder excMessage = new StringBuilder(128);
                createExceptionMessage(excMessage, user);
                excMessage.Append(" The Manager nor Administrator account can be administered via the Core Interface.");
                throw new CannotAdministerManagerOrAdministratorException(excMessage.ToString());
            }
        }

        private void validateCanTerminateSession(User affectedUser)
        {
            // The override, manager or administrator status, or a service account skip every
            // further check, including institution and target-type checks.
            if (_session.Security.IsAdministrationServiceDefaultSecurityOverriden() ||
                AdminUser.IsManagerOrAdministrator ||
                AdminUser.IsServiceAccount)
            {
                // Allow service accounts and the admin to terminate the session regardless of other group/institution security
            }
            else
            {
                verifyUserBeingAdministeredIsNotManagerOrAdministrator(affectedUser);
                institutionalSecurityCheck(affectedUser);
                // Otherwise the session needs any one of three account rights and must also be
                // able to administer the specific user.
                if (!(User.AccessPermissions(_session, ConfigurationRight.CONFIGRIGHT_USERACCOUNTADMIN) ||
                      User.AccessPermissions(_session, ConfigurationRight.CONFIGRIGHT_USERACCOUNTADMIN_UPDATE) ||
                      User.AccessPermissions(_session, ConfigurationRight.CONFIGRIGHT_USERACCOUNTVIEW)) || !AdminUser.CanAdminister(affectedUser))
                {
                    throw new SessionDoesNotHaveUserConfigRightsException("Session User does not have rights terminate the Active Sessions for the User.");
                }
            }
        }

        private void validateCanTerminateSession(UserGroup affectedGroup)
        {
            if (_session.Security.IsAdministrationServiceDefaultSecurityOverriden() ||
                AdminUser.IsManagerOrAdministrator ||
                AdminUser.IsServiceAccount)
            {
                // Allow service accounts and the admin to terminate the session regardless of other group/institution security
            }
            else if (!User.AccessPermissions(_session, ConfigurationRight.CONFIGRIGHT_USERGROUPADMIN) ||
                     !AdminUser.CanAdminister(affectedGroup))
            {
                throw new SessionDoesNotHaveRightsForSpecifiedGroupException("Session User does not have rights terminate the Active Sessions for UserGroup members.");
            }
        }

        private void atleastAccountUpdateSecurityCheck(User user)
        {
            // Passes for a super user or for either account admin or account update rights;
            // account view rights alone fail.
            if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden() && !AdminUser.IsSuperUser &&
                !User.AccessPermissions(_session, ConfigurationRight.CONFIGRIGHT_USERACCOUNTADMIN) &&
                !User.AccessPermissions(_session, ConfigurationRight.CONFIGRIGHT_USERACCOUNTADMIN_UPDATE))
            {
                StringBuilder excMessage = new StringBuilder(128);
                createExceptionMessage(excMessage, user);
                excMessage.Append(" The Current Session needs atleast UserAccountUpdate rights to perform the operatrion.");
                throw new SessionDoesNotHaveUserConfigRightsException(excMessage.ToString());
            }
        }

        private void createExceptionMessage(StringBuilder builder, User user)
        {
            // Appends nothing when the session, its user or the target is missing, so the final
            // message then starts with the suffix text appended by the caller.
            if (_session != null && _session.User != null && user != null)
            {
                builder.AppendFormat("The current Session[UserID: '{0}'] has insufficient rights to administer UserID: '{1}'.",
                    AdminUser.ID.ToString(), user.ID); // Report the ID of the session User who is administering to faciliate logging of the Exception message.
            }
        }

        private void validateSuperUserPrivilegeIfNecessary(User user, System.Collections.Generic.Dictionary<User.UserSetting, Toggle> licenses)
        {
            // Validate only if Security is not overridden
            if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden())
            {
                // Only the presence of the key matters: a request to remove institutional super
                // user status needs the same super user session as a request to assign it.
                if (licenses != null && licenses.Count > 0 && licenses.ContainsKey(User.UserSetting.InstitutionalSuperUser))
                {
                    if (!(_session.User.IsSuperUser))
                    {
                        ErrorViewerWriter.Write(0,
                            $"The Session can not change User's (ID '{user.ID}') Institutional Super User status.", Microsoft.Extensions.Logging.LogLevel.Error);
                        throw new SessionDoesNotHaveUserGroupAdminRightsException(
                            "The session does not have Institutional Super User rights, which is required for this modification.");
                    }
                }
            }
        }

        private static void verifyUserGroupAdministratorPrivilegeIfNecessary(Session session, User user, System.Collections.Generic.Dictionary<User.UserSetting, Toggle> settings)
        {
            // Not gated by the override, so a request touching this setting always needs a session
            // user with the UserGroupAdministrator flag.
            if (settings != null && settings.Count > 0 && settings.ContainsKey(User.UserSetting.UserGroupAdministrator))
            {
                if (!(session.User.UserGroupAdministrator))
                {
                    throw new SessionDoesNotHaveUserGroupAdminRightsException("The session can not change User's (ID '" + user.ID.ToString() + "') User Group Administrator status. The session does not have User Group Administrator Rights, which is required for this modification.");
                }
            }
        }

        /// <summary>
        /// Validates the specified operation is supported by the settings provided. This will throw an exception if there are any configuration options for
        /// license purchase that would require a UI. The Core & Obdefen API are designed to be headless, so it isn't permissible to have licensing assignment options
        /// that would prompt the user to take a licensing action.
        /// </summary>
        private static void validateUserOptions(System.Collections.Generic.Dictionary<User.UserSetting, Toggle> settings)
        {
            if (settings != null)
            {
                foreach (User.UserSetting setting in settings.Keys)
                {
                    // Only these three settings pass; any other key throws before any rights check
                    // or change, while a null dictionary passes.
                    switch (setting)
                    {
                        case User.UserSetting.UserGroupAdministrator:
                        case User.UserSetting.InstitutionalSuperUser:
                        case User.UserSetting.WorkflowWorkViewUserEx:
                            break;

                        default:
                            throw new UserSettingsConfigurationOptionNotSupportedInCoreException(
                                "AdministrationServices does not support the configuration of license option: '" + setting.ToString() + "'.");
                    }
                }
            }
        }

        /// <summary>
        /// Validates the session rights to perform the specified updates. This takes rights for any passed in user properties (e.g. EmailAddress, Name, RealName, UserType)
        /// and/or configuration options (e.g. UserGroupAdministrator, InstitutionalSuperUser).
        /// </summary>
        private void validatePermissionsAndRightsToUpateUser(User dbUser, System.Collections.Generic.Dictionary<User.UserSetting, Toggle> settings)
        {
            Guard.VerifyArgumentNotNull(dbUser, nameof(dbUser));

            // The supported-options check runs first so an unsupported setting is rejected before
            // any rights check.
            validateUserOptions(settings);

            validateGeneralUserUpdatePermissions(dbUser);
            verifyUserGroupAdministratorPrivilegeIfNecessary(_session, dbUser, settings);
            validateSuperUserPrivilegeIfNecessary(dbUser, settings); // Apply this only if security isn't overriden
        }

        /// <summary>
        /// Validates user update operations that are part of typical user updates (i.e. excludes assignment of legacy named license).
        /// </summary>
        private void validateGeneralUserUpdatePermissions(User user)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));

            // The order is target type, then account update rights, then group rights, then
            // institution; the first failure throws.
            verifyUserBeingAdministeredIsNotManagerOrAdministrator(user);
            atleastAccountUpdateSecurityCheck(user);
            user.verifyGroupRights(_session, FailureOptions.Exception);
            institutionalSecurityCheck(user);
        }

        /// <summary>
        /// Toggles the settings on or off for the provided user, also returns whether any settings prevent clearing the user cache (for example, changing UGA status).
        /// </summary>
        private bool toggleUserSettings(User user, System.Collections.Generic.Dictionary<User.UserSetting, Toggle> settings, ref System.Collections.Generic.Dictionary<User.UserSetting, Result> result)
        {
            Guard.VerifyArgumentNotNull(user, nameof(user));

            // A null settings dictionary leaves the result dictionary empty and reports no change.
            if (settings == null)
            {
                return false;
            }

            bool settingsUpdated = false;
            foreach (KeyValuePair<User.UserSetting, Toggle> entry in settings)
            {
                bool turnOn = (entry.Value == Toggle.Assign);
                Result r = user.SetUserOption(_session, entry.Key, turnOn, false);

                // If the r value is NotApplicable, we need to return the setting and the Result to the user
                if (r == Result.NotApplicable)
                {
                    result.Add(entry.Key, Result.NotApplicable); // Let the user decide what they want to do
                }
                else
                {
                    // Only Assigned and Removed count as a change. NotApplicable and any other
                    // result are still recorded for the caller but do not trigger a save on their
                    // own.
                    if (r == Result.Assigned || r == Result.Removed)
                    {
                        settingsUpdated = true; // Only applies for specific class of settings - UserGroupAdmin, InstituationalSuperUser, WorkflowWorkViewUserEx
                    }
                    result.Add(entry.Key, r); // Return the result of trying to toggle that setting to the user.
                }
            }
            return settingsUpdated;
        }

        /// <summary>
        /// Updates the user cache; with various administration settings, it's not feasible to rely on BL to force a cache refresh.
        /// </summary>
        private void updateUserCache(User oldInstance, User newInstance)
        {
            UserList newUsers = new UserList(); // Create a new list of users
            // The old instance is swapped out for the saved one so later reads of Users see the
            // stored values.
            newUsers.AddRange(Users);
            newUsers.Remove(oldInstance);
            newUsers.Add(newInstance);

            if (Users.IsReadOnly)
            {
                newUsers.MakeReadOnly();
            }
            using (Users.WritableContext())
            {
                Users.Update(newUsers);
            }

            // The UserInfo entry is replaced by dropping the one with the same ID and reloading it
            // from the database after the save.
            UserInfoList allUserInfo = UserInfoList.GetCachedUserInfo(_session.DataSourceName).AllUsers;
            UserInfo removedUserInfo = allUserInfo.Find(newInstance.ID);
            if (removedUserInfo != null)
            {
                allUserInfo.Remove(removedUserInfo);
            }

            UserDataAccess userAccess = new UserDataAccess(_session);
            UserInfo newUserInfo = userAccess.GetUserInfo(newInstance.ID);
            allUserInfo.Add(newUserInfo);
        }

        /// <summary>
        /// Handles user properties (e.g. EmailAddress, RealName) that don't need to be specially handled in either the Core or Obdefen UI.
        /// This doesn't include the UserName, which in Core is Sensitive (arguably it's userid) and *not* in the Obdefen UI.
        /// </summary>
        private bool handleGenericUserProperties(User user, User dbUser)
        {
            bool objChanged = false;
            // The comparison is case-sensitive and culture-invariant, so a change in case alone
            // counts as a change. Length is checked before the value is copied onto dbUser.
            if (!user.EmailAddress.Equals(dbUser.EmailAddress, StringComparison.InvariantCulture))
            {
                objChanged = true;
                verifyLengthOnNewProperty(user.EmailAddress, UpdateableUserProperties.EmailAddress);
                dbUser.EmailAddress = user.EmailAddress;
            }
            if (!user.RealName.Equals(dbUser.RealName, StringComparison.InvariantCulture))
            {
                objChanged = true;
                verifyLengthOnNewProperty(user.RealName, UpdateableUserProperties.RealName);
                dbUser.RealName = user.RealName;
            }
            return objChanged;
        }

        /// <summary>
        /// Checks the length of property against the database and throws an exception if the value null is out of range of the database value.
        /// </summary>
        private void verifyLengthOnNewProperty(string newValue, UpdateableUserProperties property)
        {
            // Throws InvalidOperationException with both bounds in the message. For example, with
            // a RealName column of 50, a 60-character value produces a message stating min 0, max
            // 50 and provided 60.
            if (!UpdateableUserPropertyLengthRanges[property].IsValueInRange(newValue.Length))
            {
                StringBuilder excMessage = new StringBuilder(256);
                excMessage.Append("Unable to update User Property: '");
                excMessage.Append(property.ToString());
                excMessage.Append("' due to invalid length provided. ");
                excMessage.Append("The min length for this property is: '");
                excMessage.Append(UpdateableUserPropertyLengthRanges[property].Start.ToString());
                excMessage.Append("'. The max length is: '");
                excMessage.Append(UpdateableUserPropertyLengthRanges[property].End.ToString());
                excMessage.Append("'. The invalid length provided was: '");
                excMessage.Append(newValue.Length.ToString());
                excMessage.Append("'.");
                throw new InvalidOperationException(excMessage.ToString());
            }
        }
        /// <summary>
        /// Handles changing the primary user group ID, which requires validating whether the session has rights to administer the user.
        /// </summary>
        private bool handlePrimaryUsergroupID(User user, User dbUser)
        {
            bool objChanged = false;
            if (user.PrimaryUserGroupID != dbUser.PrimaryUserGroupID)
            {
                // Validate the new Primary Usergroup (if it's not 0).
                if (!_session.Security.IsAdministrationServiceDefaultSecurityOverriden() && user.PrimaryUserGroupID != 0)
                {
                    // The group is looked up in a list loaded by data source name, not in the
                    // cached UserGroups list.
                    UserGroup primaryUserGroup = UserGroup.GetUserGroups(AdminUser.DataSourceName).Find(user.PrimaryUserGroupID);
                    if (primaryUserGroup == null)
                    {
                        StringBuilder excMessage = new StringBuilder(256);
                        excMessage.Append("Could not change User's (ID '");
                        excMessage.Append(user.ID);
                        excMessage.Append("') primary UserGroup to UserGroup (ID '");
                        excMessage.Append(user.PrimaryUserGroupID);
                        excMessage.Append("') because that UserGroup could not be found in the system.");
                        throw new UserGroupNotFoundException(excMessage.ToString());
                    }
                    else if (user.GetUserGroups().Find(user.PrimaryUserGroupID) == null)
                    {
                        StringBuilder excMessage = new StringBuilder(256);
                        excMessage.Append("Could not change User's (ID '");
                        excMessage.Append(user.ID);
                        excMessage.Append("') primary UserGroup to UserGroup (ID '");
                        excMessage.Append(user.PrimaryUserGroupID);
                        excMessage.Append("') because the User is not a member of that UserGroup.");
                        throw new UserIsNotMemberOfGroupException(excMessage.ToString());
                    }
                    else
                    {
                        // Validate the session has rights to administer the user (e.g. batch administration service account)
                        User.RightsForGroup rights;
                        // The session must also hold rights over the new primary group itself.
                        if (!AdminUser.getUserGroupRights(_session, primaryUserGroup, out rights))
                        {
                            StringBuilder excMessage = new StringBuilder(256);
                            excMessage.Append("The session can not change User's (ID '");
                            excMessage.Append(user.ID);
                            excMessage.Append("') Primary Usergroup. ");
                            excMessage.Append("The session does not have rights to this Usergroup (ID '");
                            excMessage.Append(user.PrimaryUserGroupID);
                            excMessage.Append("').");
                            throw new SessionDoesNotHaveRightsForSpecifiedGroupException(excMessage.ToString());
                        }
                    }
                }
                // Written onto dbUser only after all checks pass; the caller saves it when this
                // returns true.
                dbUser.PrimaryUserGroupID = user.PrimaryUserGroupID;
                objChanged = true;
            }
            return objChanged;
        }

#endregion
#endregion
    }
}
