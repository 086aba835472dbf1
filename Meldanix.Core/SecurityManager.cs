using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.Keywords;
using Meldanix.Core.AdministrationServices;
using Meldanix.Core.Data;

using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// An object that manages user and user group SecurityKeywords (permissions).
    /// </summary>
    public partial class SecurityManager : Meldanix.ISecurityManager
    {
        #region private fields
        private Session _session;
        private Dictionary<User, SecurityKeywordList> _userKeywords;
        private Dictionary<UserGroup, SecurityKeywordList> _userGroupKeywords;
        private Dictionary<SecurityKeywordType, KeywordTypeList> _userSecurityKeyordTypes;
        private KeywordTypeList _possibleSecurityKeywordTypes;
        #endregion

        #region Constructor
        /// <summary>
        /// Construct the SecurityManager
        /// </summary>
        /// <param name="session">An open OnBase session.</param>
        public SecurityManager(Session session)
        {
            _session = session;
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Get the singleton security manager instance.
        /// </summary>
        /// <param name="session">The session to use for the security manager for</param>
        /// <returns>The security manager singleton.</returns>
        public static SecurityManager GetSecurityManager(Session session)
        {
            object item = null;
            // TryAddItem builds a manager only when the session cache has none under this key, so
            // every caller on one session shares one instance and its keyword caches.
            session.Cache.TryAddItem(CacheKey.SecurityManager, () => { return new SecurityManager(session); }, out item);
            return item as SecurityManager;
        }

        /// <summary>
        /// Gets the list of security keyword types for the current user.
        /// </summary>
        /// <param name="type">The type of security keyword types to be retrieved.</param>
        /// <returns>An list of security keyword types.</returns>
        ICoreObjectList<IKeywordType> ISecurityManager.GetSecurityKeywordTypes(Meldanix.Keywords.SecurityKeywordType type)
        {
            return this.GetSecurityKeywordTypes(_session.User, type);
        }

        /// <summary>
        /// Gets the list of security keyword types for the current user.
        /// </summary>
        /// <param name="user">The user whose security types should be retrieved.</param>
        /// <param name="type">The type of security keyword types to be retrieved.</param>
        /// <returns>An list of security keyword types.</returns>
        internal KeywordTypeList GetSecurityKeywordTypes(User user, SecurityKeywordType type)
        {
            // This cache is filled once, from the first user passed in, and is never keyed by
            // user, so later calls for a different user get the first user's keyword types.
            if (_userSecurityKeyordTypes == null)
            {
                _userSecurityKeyordTypes = new Dictionary<SecurityKeywordType, KeywordTypeList>();
                KeywordTypeList idxOnly = new KeywordTypeList();
                KeywordTypeList other = new KeywordTypeList();

                // Security is applied here, so a caller that is not the session user needs user
                // configuration rights.
                foreach (SecurityKeyword sk in this.GetSecurityKeywords(user, SecurityKeywordType.AllKeywords, true))
                {
                    KeywordType type1 = sk.Keyword.KeywordType;
                    // Only flags equal to exactly IndexingOnly or NonIndexingOnly are sorted; a
                    // keyword carrying any other flag value lands in neither list.
                    if (sk.TypeFlags == SecurityKeywordType.IndexingOnly)
                    {
                        // A keyword type can carry several security keywords, so Contains keeps
                        // each type listed once.
                        if (!idxOnly.Contains(type1))
                            idxOnly.Add(type1);
                    }
                    else if (sk.TypeFlags == SecurityKeywordType.NonIndexingOnly)
                    {
                        if (!other.Contains(type1))
                            other.Add(type1);
                    }
                }
                other.MakeReadOnly();
                idxOnly.MakeReadOnly();

                _userSecurityKeyordTypes.Add(SecurityKeywordType.IndexingOnly, idxOnly);
                _userSecurityKeyordTypes.Add(SecurityKeywordType.NonIndexingOnly, other);
            }

            // The combined list is built lazily on the first AllKeywords request and then cached
            // beside the two lists it was built from.
            if ((type == SecurityKeywordType.AllKeywords) && (!_userSecurityKeyordTypes.ContainsKey(SecurityKeywordType.AllKeywords)))
            {
                KeywordTypeList both = new KeywordTypeList();
                // Union drops the types present in both lists, so a type with both indexing and
                // retrieval keywords shows up once.
                both.AddRange(_userSecurityKeyordTypes[SecurityKeywordType.IndexingOnly].Union<KeywordType>(_userSecurityKeyordTypes[SecurityKeywordType.NonIndexingOnly]));
                both.MakeReadOnly();
                _userSecurityKeyordTypes.Add(SecurityKeywordType.AllKeywords, both);
            }

            // Any type value other than the three cached keys throws KeyNotFoundException.
            return _userSecurityKeyordTypes[type];
        }

        /// <summary>
        /// Gets a list of possible security keyword types for the current system.
        /// </summary>
        /// <returns>An collection of security keyword types.</returns>
        internal KeywordTypeList PossibleSecurityKeywordTypes
        {
            get
            {
                // Built once per manager and never refreshed, so keyword types added to the data
                // source later do not appear here.
                if (_possibleSecurityKeywordTypes == null)
                {
                    _possibleSecurityKeywordTypes = new KeywordTypeList();
                    foreach (KeywordType kt in KeywordType.GetKeywordTypes(_session.DataSourceName))
                    {
                        // Only numeric and alphanumeric types can hold security keywords, and
                        // synonyms are excluded here just as AddSecurityKeyword rejects them.
                        if ((kt.IsNumericKind() || kt.IsAlphanumericKind) && !kt.IsSynonym)
                        {
                            _possibleSecurityKeywordTypes.Add(kt);
                        }
                    }
                    _possibleSecurityKeywordTypes.SortByNameLocalized();
                }

                return _possibleSecurityKeywordTypes;
            }
        }

        /// <summary>
        /// Retrieve security keywords based on the user group specified.
        /// </summary>
        /// <param name="userGroup">User group for which to retrieve security keywords.</param>
        /// <param name="type">The type of security keywords to retrieve.</param>
        /// <returns>A collection of security keywords.</returns>
        internal SecurityKeywordList GetSecurityKeywords(UserGroup userGroup, SecurityKeywordType type)
        {
            return this.GetSecurityKeywords(userGroup, type, true);
        }

        /// <summary>
        /// Retrieve security keywords based on the user group specified.
        /// </summary>
        /// <param name="userGroup">User group for which to retrieve security keywords.</param>
        /// <param name="type">The type of security keywords to retrieve.</param>
        /// <param name="applySecurity">Indicates whether to apply current user's rights.</param>
        /// <returns>A collection of security keywords.</returns>
        internal SecurityKeywordList GetSecurityKeywords(UserGroup userGroup, SecurityKeywordType type, bool applySecurity)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull( userGroup, "userGroup" );

            SecurityKeywordList keywords = getAllSecurityKeywordsForUsergroup(userGroup, applySecurity);

            SecurityKeywordList filteredKeywords;
            // AllKeywords hands back the cached list itself rather than a copy, so changes made by
            // the caller reach the cache.
            if (type == SecurityKeywordType.AllKeywords)
            {
                filteredKeywords = keywords;
            }
            else
            {
                filteredKeywords = new SecurityKeywordList();
                foreach (SecurityKeyword sKey in keywords)
                {
                    // The match is exact equality on the flags, not a bit test.
                    if (sKey.TypeFlags == type)
                    {
                        filteredKeywords.Add(sKey);
                    }
                }
            }

            return filteredKeywords;
        }

        private SecurityKeywordList getAllSecurityKeywordsForUsergroup(UserGroup userGroup, bool applySecurity)
        {
            if (_userGroupKeywords == null)
            {
                _userGroupKeywords = new Dictionary<UserGroup, SecurityKeywordList>();
            }

            // Membership and rights are checked on every call, cached or not.
            if (applySecurity)
            {
                verifyUserBelongsToUserGroup(userGroup);
                verifyUserGroupPermissions();
            }

            SecurityKeywordList keywords;
            // Cached results are never invalidated, so adds and removes made through this manager
            // are not seen until a new manager exists.
            if (!_userGroupKeywords.TryGetValue(userGroup, out keywords))
            {
                UserDataAccess da = new UserDataAccess( _session );
                keywords = da.GetGroupSecurityKeywords(userGroup.ID);
                _userGroupKeywords.Add(userGroup, keywords);
            }

            return keywords;
        }

        /// <summary>
        /// Retrieve security keywords based on the user specified.
        /// </summary>
        /// <param name="user">User for which to retrieve security keywords.</param>
        /// <param name="type">The type of security keywords to retrieve.</param>
        /// <returns>A collection of security keywords.</returns>
        internal SecurityKeywordList GetSecurityKeywords(User user, SecurityKeywordType type)
        {
            return this.GetSecurityKeywords(user, type, true);
        }

        /// <summary>
        /// Retrieves institutional security keywords based on 
        /// the user specified for administration purposes only.
        /// </summary>
        /// <param name="user">User for which to retrieve 
        /// security keywords.</param>
        /// <param name="type">The type of security keywords 
        /// to retrieve.</param>
        /// <returns>A collection of security keywords.
        /// </returns>
        internal SecurityKeywordList GetSecurityKeywordsForAdministration( 
                            User user, SecurityKeywordType type, bool applySecurity)
        {
            return this.getSecurityKeywords(user, type, applySecurity, false);
        }

        internal SecurityKeywordList GetSecurityKeywords(User user, SecurityKeywordType type, bool applySecurity)
        {
            return this.getSecurityKeywords(user, type, applySecurity, true);
        }

        private SecurityKeywordList getSecurityKeywords(User user, SecurityKeywordType type, bool applySecurity, bool loadInstitutionalSecurityKeywords)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull( user, "user" );

            SecurityKeywordList keywords = getAllSecurityKeywordsForUser(user, applySecurity, loadInstitutionalSecurityKeywords);

            SecurityKeywordList filteredKeywords;
            if (type == SecurityKeywordType.AllKeywords)
            {
                // As for groups, AllKeywords returns the cached list itself.
                filteredKeywords = keywords;
            }
            else
            {
                filteredKeywords = new SecurityKeywordList();
                foreach (SecurityKeyword sKey in keywords)
                {
                    if (sKey.TypeFlags == type)
                    {
                        filteredKeywords.Add(sKey);
                    }
                }
            }
            return filteredKeywords;
        }

        private SecurityKeywordList getAllSecurityKeywordsForUser(User user, bool applySecurity, bool loadInstitutionalSecurityKeywords)
        {
            if (null == _userKeywords)
            {
                _userKeywords = new Dictionary<User, SecurityKeywordList>();
            }

            // Reading your own keywords needs no configuration right; any other user needs
            // user configuration or security administrator rights.
            if (applySecurity && !user.Equals(_session.User))
            {
                verifyUserPermissions();
            }

            SecurityKeywordList keywords;
            if ( !loadInstitutionalSecurityKeywords || !_userKeywords.TryGetValue( user, out keywords ) )
            {
                // The cache is keyed by user only, so it holds only the institutional list;
                // administration lists are loaded on each request.
                if (loadInstitutionalSecurityKeywords)
                {
                    keywords = user.LoadAndGetSecurityKeywords(_session);
                }
                else
                {
                    keywords = user.LoadAndGetSecurityKeywordsForAdministration(_session);
                }

                // Username security keywords need to be updated in case the 
                // username has changed since the user logged in
                foreach (SecurityKeyword secKeyword in keywords)
                {
                    if (secKeyword.IsUserName)
                    {
                        // The stored value of a username keyword is replaced with the user's
                        // current name before the list is cached.
                        secKeyword.WrappedKeyword.Keyword.SetNormalizedString(user.Name);
                    }
                }
                if (loadInstitutionalSecurityKeywords)
                {
                    _userKeywords.Add(user, keywords);
                }
            }

            return keywords;
        }

        /// <summary>
        /// Deletes the SecurityKeyword in the db and in the users
        /// Group of security keywords.
        /// </summary>
        /// <param name="sk">Security Keyword to remove.</param>
        /// <returns>True if successful.</returns>
        public bool RemoveSecurityKeyword(SecurityKeyword sk)
        {
            return RemoveSecurityKeyword(sk, true);
        }

        /// <summary>
        /// Deletes the SecurityKeyword in the db and in the users
        /// Group of security keywords.
        /// </summary>
        /// <param name="sk">Security Keyword to remove.</param>
        /// <param name="applySecurity">Whether or not to check security.</param>
        /// <returns>True if successful.</returns>
        internal bool RemoveSecurityKeyword(SecurityKeyword sk, bool applySecurity)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull( sk, "sk" );
 
            if (applySecurity) 
            {
                if (sk.Principal == SecurityKeywordPrincipal.UserGroup)
                {
                    verifyUserGroupPermissions();
                }
                else
                {
                    verifyUserPermissions();
                }
            }
            // The delete runs before the audit lookup; if the principal cannot be found, the row
            // is already gone when logging fails.
            UserDataAccess da = new UserDataAccess(_session);
            // The result is returned but does not gate the audit entry, so a removal is logged
            // even when the delete reports false.
            Boolean retVal = da.DeleteSecurityKeyword(sk);

            IAdministrationService admin;
            // The override is scoped only to obtaining the service; the finds below run under
            // their own configuration right overrides.
            using( _session.Security.OverrideReauthenticationForUserAndUserGroupChanges() )
            {
                admin = _session.GetAdministrationService();
            }

            if (sk.Principal == SecurityKeywordPrincipal.UserGroup)
            {
                using (this._session.Security.OverrideConfigurationRightChecks(ConfigurationRight.AdministererOfUserGroups))
                {
                    UserGroup group = admin.UserGroups.Find(sk.ObjectID);
                    sk.LogRemovingSecurityKeywordFromUserGroup(this._session, group, sk.TypeFlags, sk.Keyword.KeywordType);
                }
            }
            else
            {
                using (this._session.Security.OverrideConfigurationRightChecks(ConfigurationRight.UserConfiguration))
                {
                    User user = admin.Users.Find(sk.ObjectID);
                    sk.LogRemovingSecurityKeywordFromUser(this._session, user, sk.TypeFlags, sk.Keyword.KeywordType);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Deletes the security keywords of the given type from a user.
        /// All permissions are applied.
        /// </summary>
        /// <param name="user">User to delete security keywords from.</param>
        /// <param name="type">security keyword type to remove.</param>
        /// <returns>True if successful.</returns>
        public bool DeleteSecurityKeywordsForUser(User user, SecurityKeywordType type)
        {
            return this.DeleteSecurityKeywordsForUser(user, type, true);
        }

        internal bool DeleteSecurityKeywordsForUser(User user, SecurityKeywordType type, bool applySecurity)
        {
            if (applySecurity)
            {
                verifyUserPermissions();
            }

            // Retrieval keywords are NonIndexingOnly and indexing limits are IndexingOnly;
            // AllKeywords clears both, and any other value clears neither.
            bool deleteIndexingLimitSecurityKeywords = false;
            bool deleteRetrievalSecurityKeyword = false;

            if (type == SecurityKeywordType.AllKeywords)
            {
                deleteIndexingLimitSecurityKeywords = true;
                deleteRetrievalSecurityKeyword = true;
            }
            else if (type == SecurityKeywordType.NonIndexingOnly)
            {
                deleteRetrievalSecurityKeyword = true;
            }
            else if (type == SecurityKeywordType.IndexingOnly)
            {
                deleteIndexingLimitSecurityKeywords = true;
            }

            UserDataAccess da = new UserDataAccess(_session);
            bool retVal = da.DeleteAllSecurityKeywordsForUser(user.ID, deleteRetrievalSecurityKeyword, deleteIndexingLimitSecurityKeywords);

            // Audit entries are written only when the delete reports success, one per category
            // cleared.
            if (retVal)
            {
                if(deleteRetrievalSecurityKeyword)
                {
                    Meldanix.Core.Audit.LogSecurityItem.ConfigActionRemovedBatchOfSecurityKeywordsFromUser logItem =
                        Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogSecurityItem.ConfigActionRemovedBatchOfSecurityKeywordsFromUser>(_session);
                    logItem.User = user;
                    logItem.Save();
                }
                if (deleteIndexingLimitSecurityKeywords)
                {
                    Meldanix.Core.Audit.LogSecurityItem.ConfigActionRemovedBatchOfIndexLimitsFromUser logItem =
                        Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogSecurityItem.ConfigActionRemovedBatchOfIndexLimitsFromUser>(_session);
                    logItem.User = user;
                    logItem.Save();
                }
                                
            }
            return retVal;
        }

        /// <summary>
        /// Apply a list of security keywords to a User.  This assumes 
        /// the current users is authorized to administer items.
        /// </summary>
        /// <param name="user">User to apply Security Keyword to</param>
        /// <param name="secKeyList">List of Security Keywords to apply.</param>
        public void ApplySecurityKeywords(User user, SecurityKeywordList secKeyList)
        {
            ApplySecurityKeywords(user, secKeyList, true);
        }

        /// <summary>
        /// Apply a list of security keywords to a User: the categories the list holds are
        /// cleared, then each user keyword of the list is added.
        /// </summary>
        /// <param name="user">User to apply Security Keyword to</param>
        /// <param name="secKeyList">List of Security Keywords to apply.</param>
        /// <param name="applySecurity">Whether or not to check security.</param>
        internal void ApplySecurityKeywords(User user, SecurityKeywordList secKeyList, bool applySecurity)
        {
            if (applySecurity)
            {
                verifyUserPermissions();
            }
            UserDataAccess da = new UserDataAccess(_session);
            if (da.DeleteAllSecurityKeywordsForUser(user.ID, secKeyList.ContainsRetrievalSecurityKeywords, secKeyList.ContainsIndexingSecurityKeywords))
            {
                if (secKeyList.ContainsRetrievalSecurityKeywords)
                {
                    Meldanix.Core.Audit.LogSecurityItem.ConfigActionRemovedBatchOfSecurityKeywordsFromUser logItem =
                        Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogSecurityItem.ConfigActionRemovedBatchOfSecurityKeywordsFromUser>(_session);
                    logItem.User = user;
                    logItem.Save();
                }
                if (secKeyList.ContainsIndexingSecurityKeywords)
                {
                    Meldanix.Core.Audit.LogSecurityItem.ConfigActionRemovedBatchOfIndexLimitsFromUser logItem =
                        Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogSecurityItem.ConfigActionRemovedBatchOfIndexLimitsFromUser>(_session);
                    logItem.User = user;
                    logItem.Save();
                }
            }
            foreach (SecurityKeyword sk in secKeyList)
            {
                if (sk.Principal == SecurityKeywordPrincipal.User)
                {
                    this.AddSecurityKeyword(sk, applySecurity, false);
                }
            }
        }


        /// <summary>
        /// Adds a security keyword to the db.
        /// </summary>
        /// <param name="user">The User</param>
        /// <param name="keyword">The SecurityKeyword to add.</param>
        /// <param name="op">The operator for comparison</param>
        /// <param name="type">The Type of SecurityKeyword to add.</param>
        public void AddSecurityKeyword(User user,Common.Core.Keywords.Keyword keyword, SecurityKeywordOperator op, SecurityKeywordType type)
        {
            AddSecurityKeyword(user, keyword, op, type, true, true);
        }

        /// <summary>
        /// Adds a username security keyword to the db.
        /// </summary>
        /// <param name="user">The User</param>
        /// <param name="keywordType">The KeywordType of the Keyword.</param>
        /// <param name="op">The operator for comparison</param>
        /// <param name="type">The Type of SecurityKeyword to add.</param>
        public void AddUsernameSecurityKeyword(User user, KeywordType keywordType, SecurityKeywordOperator op, SecurityKeywordType type)
        {
            AddUsernameSecurityKeyword(user, keywordType, op, type, true, true);
        }

        internal void AddSecurityKeyword(User user, Common.Core.Keywords.Keyword keyword, SecurityKeywordOperator op, SecurityKeywordType type, bool applySecurity, bool checkExisting)
        {
            this.AddSecurityKeyword(SecurityKeywordUser.Create(_session, user, keyword, type, op), applySecurity, checkExisting);
        }

        internal void AddUsernameSecurityKeyword(User user, KeywordType keywordType, SecurityKeywordOperator op, SecurityKeywordType type, bool applySecurity, bool checkExisting)
        {
            this.AddSecurityKeyword(SecurityKeywordUser.Create(_session, user, keywordType, type, op, SecurityKeywordAdvanced.UserName), applySecurity, checkExisting);
        }
            
        internal void AddSecurityKeyword(SecurityKeyword secKey, bool applySecurity, bool checkExisting)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull( secKey, "keyword" );
            
            Meldanix.Common.Guard.VerifyArgumentNotTrue( secKey.Keyword.KeywordType.IsSynonym, "IsSynonym",
                                                "Localized KeywordTypes cannot be used for SecurityKeywords" );

            if (applySecurity)
            {
                if (secKey.Principal == SecurityKeywordPrincipal.User)
                {
                    verifyUserPermissions();
                }
                else
                {
                    verifyUserGroupPermissions();
                }
            }

            UserDataAccess da = new UserDataAccess( _session );
            // With checkExisting set, an existing duplicate throws before anything is saved; batch
            // apply passes false because it has just cleared the rows.
            if (checkExisting && da.DoesSecurityKeywordExist(secKey))
            {
                throw new InvalidOperationException(string.Format("Security Keyword exists for {0} ID {1}.  Duplicate entries are not valid", secKey.Principal.ToString(), secKey.ObjectID.ToString()));
            }

            IAdministrationService admin;
            using( _session.Security.OverrideReauthenticationForUserAndUserGroupChanges() )
            {
                admin = _session.GetAdministrationService();
            }
            if (secKey.Principal == SecurityKeywordPrincipal.User)
            {
                // The cast yields null if the wrapped keyword is not a user keyword; the principal
                // is assumed to match the wrapper type.
                da.Save(secKey.WrappedKeyword as SecurityKeywordUser);

                using (this._session.Security.OverrideConfigurationRightChecks(ConfigurationRight.UserConfiguration))
                {
                    User user = admin.Users.Find(secKey.ObjectID);
                    secKey.LogAddingSecurityKeywordToUser(this._session, user, secKey.TypeFlags, secKey.Keyword.KeywordType);
                }
            }
            else
            {
                da.Save(secKey.WrappedKeyword as SecurityKeywordUserGroup);

                using (this._session.Security.OverrideConfigurationRightChecks(ConfigurationRight.AdministererOfUserGroups))
                {
                    UserGroup group = admin.UserGroups.Find(secKey.ObjectID);
                    secKey.LogAddingSecurityKeywordToUserGroup(this._session, group, secKey.TypeFlags, secKey.Keyword.KeywordType);
                }
            }            
        }
        #endregion

        #region UserGroup
        /// <summary>
        /// Apply a list of security keywords to a User Group.  This assumes 
        /// the current users is authorized to administer items.
        /// </summary>
        /// <param name="usergroup">User Group to apply Security Keyword to.</param>
        /// <param name="secKeyList">List of Security Keywords to apply.</param>
        public void ApplySecurityKeywords(UserGroup usergroup, SecurityKeywordList secKeyList)
        {
            ApplySecurityKeywords(usergroup, secKeyList, true);
        }

        /// <summary>
        /// Apply a list of security keywords to a User Group.  This assumes 
        /// the current users is authorized to administer items.
        /// </summary>
        /// <param name="usergroup">User Group to apply Security Keyword to.</param>
        /// <param name="secKeyList">List of Security Keywords to apply.</param>
        /// <param name="applySecurity">Whether or not to check security.</param>
        internal void ApplySecurityKeywords(UserGroup usergroup, SecurityKeywordList secKeyList, bool applySecurity)
        {
            // Rights are checked before the delete runs, and again inside AddSecurityKeyword.
            if (applySecurity)
            {
                verifyUserGroupPermissions();
            }
            UserDataAccess da = new UserDataAccess(_session);        
            // Only the categories present in the new list are deleted, so a list holding only
            // retrieval keywords leaves existing index limits in place.
            if (da.DeleteAllSecurityKeywordsForUsergroup(usergroup.ID, secKeyList.ContainsRetrievalSecurityKeywords, secKeyList.ContainsIndexingSecurityKeywords))
            {
                if (secKeyList.ContainsRetrievalSecurityKeywords)
                {
                    Meldanix.Core.Audit.LogSecurityItem.ConfigActionRemovedBatchOfSecurityKeywordsFromUserGroup logItem =
                        Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogSecurityItem.ConfigActionRemovedBatchOfSecurityKeywordsFromUserGroup>(_session);
                    logItem.UserGroup = usergroup;
                    logItem.Save();
                }
                if (secKeyList.ContainsIndexingSecurityKeywords)
                {
                    Meldanix.Core.Audit.LogSecurityItem.ConfigActionRemovedBatchOfIndexLimitsFromUserGroup logItem =
                        Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogSecurityItem.ConfigActionRemovedBatchOfIndexLimitsFromUserGroup>(_session);
                    logItem.UserGroup = usergroup;
                    logItem.Save();
                }
            }
            foreach (SecurityKeyword sk in secKeyList)
            {
                // Entries whose principal is not a user group are skipped silently.
                if (sk.Principal == SecurityKeywordPrincipal.UserGroup)
                {
                    this.AddSecurityKeyword(sk, applySecurity, false );
                }
            }           
        }

        /// <summary>
        /// Adds a SecurityKeyword to a user group  
        /// </summary>
        /// <param name="usergroup">The UserGroup</param>
        /// <param name="keyword">The SecurityKeyword to add.</param>
        /// <param name="op">The operator for comparison</param>
        /// <param name="type">The Type of SecurityKeyword to add.</param>
        public void AddSecurityKeyword(UserGroup usergroup, Common.Core.Keywords.Keyword keyword, SecurityKeywordOperator op, SecurityKeywordType type)
        {
            AddSecurityKeyword(usergroup, keyword, op, type, true, true);
        }

        /// <summary>
        /// Adds a username SecurityKeyword to a user group  
        /// </summary>
        /// <param name="usergroup">The UserGroup</param>
        /// <param name="keywordType">The KeywordType of the Keyword.</param>
        /// <param name="op">The operator for comparison</param>
        /// <param name="type">The Type of SecurityKeyword to add.</param>
        public void AddUsernameSecurityKeyword(UserGroup usergroup, KeywordType keywordType, SecurityKeywordOperator op, SecurityKeywordType type)
        {
            AddUsernameSecurityKeyword(usergroup, keywordType, op, type, true, true);
        }

        internal void AddSecurityKeyword(UserGroup usergroup, Common.Core.Keywords.Keyword keyword, SecurityKeywordOperator op, SecurityKeywordType type, bool applySecurity, bool checkExisting)
        {
            this.AddSecurityKeyword(SecurityKeywordUserGroup.Create(_session, usergroup, keyword, type, op), applySecurity, checkExisting);
        }

        internal void AddUsernameSecurityKeyword(UserGroup usergroup, KeywordType keywordType, SecurityKeywordOperator op, SecurityKeywordType type, bool applySecurity, bool checkExisting)
        {
            this.AddSecurityKeyword(SecurityKeywordUserGroup.Create(_session, usergroup, keywordType, type, op, SecurityKeywordAdvanced.UserName), applySecurity, checkExisting);
        }
        #endregion

        #region Private methods

        private void verifyUserPermissions()
        {
            // Either right is enough.
            if (!(User.AccessPermissions(this._session, ConfigurationRight.UserConfiguration) ||
                  User.AccessPermissions(this._session, ConfigurationRight.SecurityRightsAdministrator)))
            {
                throw new InvalidOperationException("Failed to get 'User Configuration' user right");
            }
        }

        private void verifyUserGroupPermissions()
        {
            if (!User.AccessPermissions(this._session, ConfigurationRight.AdministererOfUserGroups))
                throw new InvalidOperationException("User does not have proper rights to work with user groups");
        }

        private void verifyUserBelongsToUserGroup(UserGroup usergroup)
        {
            // Membership is decided by CanAdminister, so the message may not match the real reason
            // for refusal.
            if (!_session.User.CanAdminister(usergroup))
            {
                throw new InvalidOperationException(string.Format("User does not belong to user group '{0}' ({1})", usergroup.Name, usergroup.ID.ToString()));
            }
        }


        #endregion


        #region public methods - actual evaluations

        /// <summary>
        /// Checks a folder for retrieval (document query) security keywords.
        /// </summary>
        /// <param name="folder"> The folder to check. </param>
        /// <param name="forceRuntimeCheck"> Boolean indicating whether to force a runtime check even if the
        ///                                  system property indicating query time checks for security    
        ///                                  keywords is set to true OR we already know the query
        ///                                  criteria existed in the query-time security keyword index.
        /// </param>
        /// <returns> Boolean indicating if the folder passes the retrieval security keyword check. </returns>
        public bool CheckRetrievalSecurityKeywordsOnFolder(Folder folder, bool forceRuntimeCheck)
        {
            return checkRetrievalSecurityKeywords(folder, folder.FolderType.KeywordTypes, forceRuntimeCheck, false, false);
        }

        /// <summary>
        /// Checks a document for retrieval (document query) security keywords.
        /// Does not check document permissions.
        /// </summary>
        /// <param name="doc"> The document to check. </param>
        /// <param name="forceRuntimeCheck"> Boolean indicating whether to force a runtime check even if the
        ///                                  system property indicating query time checks for security    
        ///                                  keywords is set to true OR we already know the query
        ///                                  criteria existed in the query-time security keyword index.
        /// </param>
        /// <returns> Boolean indicating if the document passes the retrieval security keyword check. </returns>
        public bool CheckRetrievalSecurityKeywordsOnDocument(Document doc, bool forceRuntimeCheck)
        {
            return checkRetrievalSecurityKeywords(doc, doc.DocumentType.KeywordTypes, forceRuntimeCheck, false, false);
        }


        /// <summary>
        /// Checks a document for retrieval (document query) security keywords.
        /// </summary>
        /// <param name="doc"> The document to check. </param>
        /// <returns> Boolean indicating if the document passes the retrieval security keyword check. </returns>
        internal bool CheckRetrievalSecurityKeywordsOnExternalDocument( Document doc )
        {
            //Do not do query-time checking for an external document.
            return checkRetrievalSecurityKeywords( doc, doc.DocumentType.KeywordTypes, true, true, false );
        }

        /// <summary>
        /// Checks a KeysetData for retrieval (keyset query) security keywords.
        /// </summary>
        /// <param name="keysetData"> The keysetData to check. </param>
        /// <param name="forceRuntimeCheck"> Boolean indicating whether to force a runtime check even if the
        ///                                  system property indicating query time checks for security    
        ///                                  keywords is set to true OR we already know the query
        ///                                  criteria existed in the query-time security keyword index.
        /// </param>
        /// <returns> Boolean indicating if the KeysetData passes the retrieval security keyword check. </returns>
        public bool CheckRetrievalKeywordsOnKeysetData(KeysetData keysetData, bool forceRuntimeCheck)
        {
            return checkRetrievalSecurityKeywords(keysetData, keysetData.Keyset.KeywordTypes, forceRuntimeCheck, false, false);
        }

        /// <summary>
        /// Forces a runtime check for retrieval security keywords on the folder regardless of
        /// whether folder query security has been overridden or not.
        /// </summary>
        /// <param name="folder"> The folder to check. </param>
        /// <returns> Boolean indicating if the folder passes the retrieval security keyword check. </returns>
        public bool ForceCheckRetrievalSecurityKeywordsOnFolder(Folder folder)
        {
            return checkRetrievalSecurityKeywords(folder, folder.FolderType.KeywordTypes, true, false, true);
        }

        /// <summary>
        /// Forces a runtime check for retrieval security keywords on the document regardless of
        /// whether document query security has been overridden or not.
        /// </summary>
        /// <param name="doc"> The document to check. </param>
        /// <returns> Boolean indicating if the document passes the retrieval security keyword check. </returns>
        public bool ForceCheckRetrievalSecurityKeywordsOnDocument(Document doc)
        {
            return checkRetrievalSecurityKeywords(doc, doc.DocumentType.KeywordTypes, true, false, true);
        }

        /// <summary>
        /// Checks if the given folder or document being retrieved needs a runtime security keyword check due
        /// to having user retrieval security keywords with a "!=" operator
        /// </summary>
        /// <returns>True if a runtime security keyword check is required for the folder or document</returns>
        internal bool PerformRuntimeCheckForContainer( KeywordTypeList containerKeyTypes )
        {
            // Decides whether a runtime check is needed on top of the query itself: any "!="
            // keyword always requires one, and with query-time checks off, so does a second
            // "Equal" on the same keyword type.
            bool performRuntimeSecurityCheck = false;

            SecurityKeywordList securityKeywords = User.GetSecurityKeywords( _session, SecurityKeywordType.NonIndexingOnly );

            if( securityKeywords.Count > 0 )
            {
                if( !SystemProperties.GetSystemProperties( _session.DataSourceName ).QueryTimeSecurityKeywords )
                {
                    // Add returns false on the second "Equal" for a type, which marks an "Or"
                    // group.
                    HashSet<long> keywordTypesProcessed = new HashSet<long>();
                    foreach( SecurityKeyword securityKeyword in securityKeywords )
                    {
                        if( containerKeyTypes.Find( securityKeyword.KeywordTypeID ) == null )
                        {
                            //User has a security keyword on a keyword type which does not exist on the doc/folder
                            continue;
                        }

                        switch( securityKeyword.OperatorFlags )
                        {
                            case SecurityKeywordOperator.Equal:
                                if( !keywordTypesProcessed.Add( securityKeyword.KeywordTypeID ) )
                                {
                                    //User may have an "Equal" security keyword with an "Or" on the same keyword type, and when 
                                    //query-time checks for security keywords are disabled we need to perform a runtime check
                                    performRuntimeSecurityCheck = true;
                                }
                                break;
                            case SecurityKeywordOperator.NotEqual:
                                //When query-time checks are disabled, keywords with security keywords which have "!=" operator
                                //will require an extra runtime security keyword check
                                performRuntimeSecurityCheck = true;
                                break;
                        }

                        // One reason is enough, so the loop stops early.
                        if( performRuntimeSecurityCheck )
                        {
                            break;
                        }
                    }
                }
                else
                {
                    foreach( SecurityKeyword securityKeyword in securityKeywords )
                    {
                        if( containerKeyTypes.Find( securityKeyword.KeywordTypeID ) == null )
                        {
                            continue;
                        }

                        switch( securityKeyword.OperatorFlags )
                        {
                            case SecurityKeywordOperator.NotEqual:

                                performRuntimeSecurityCheck = true;
                                break;
                        }

                        if( performRuntimeSecurityCheck )
                        {
                            break;
                        }
                    }
                }
            }
            return performRuntimeSecurityCheck;
        }

        #endregion

        #region Private retrieval tests.

        private bool isSecurityOverridden( IKeywordContainer container )
        {
            // A keyset record is exempt when its keyset ignores security keywords or its check is
            // overridden.
            return ( ( container is Document && _session.Security.IsKeywordSecurityOverridden() )     // Keyword security has been disabled for an object
                     || ( container is Folder && _session.Security.IsFolderQuerySecurityOverridden() )
                     || ( container is KeysetData && ( !((KeysetData)container).Keyset.RespectSecurityKeywords || _session.Security.IsKeysetSecurityKeywordsCheckOverridden() ) ) );
        }

        private bool checkRetrievalSecurityKeywords( IKeywordContainer container, ICoreObjectList<IKeywordType> containerKeyTypes, bool forceRuntimeSecurityCheck, bool useKeywordsOnContainer, bool forceEvenIfDocQuerySecurityOverridden = false )
        {
            // Short circuit processing for "Ignore Permissions" situations.
            if( isSecurityOverridden( container ) && !forceEvenIfDocQuerySecurityOverridden)
            {
                return true;
            }

            SecurityKeywordList userKeywordsToCheck = User.GetSecurityKeywords(_session, SecurityKeywordType.NonIndexingOnly);

            // A user with no retrieval keywords sees everything.
            if (userKeywordsToCheck.Count == 0)
            {
                return true;
            }

            // Flag to check if there is atleast one EQUAL security keyword, 
            // so we always the container meets the criteria for the lowest security keyword list of type EQUAL.
            bool atleastOneEquals = false;

            // Flags to check if there is atleast one NOT_EQUAL security keyword with
            // no matching keywords in the container, so we return false
            bool containsNotEquals = false;
            bool notEqualsAreMet = true;
            bool equalsAreMet = false;
            Dictionary<long, bool> equalityComparisonResults = new Dictionary<long, bool>();

            KeywordList containerKeywords = null;
            if ( !useKeywordsOnContainer )
            {
                containerKeywords = (KeywordList)container.GetSecurityKeywords( _session, SecurityKeywordType.NonIndexingOnly );
            }
            else
            {
                containerKeywords = new KeywordList(container.KeywordRecords.SelectMany(record => record.Keywords).Cast<Keyword>());
            }

            foreach ( SecurityKeyword secKeyword in userKeywordsToCheck )
            {
                // check keyword type.
                if ( containerKeyTypes.Find( secKeyword.KeywordTypeID ) != null )
                {
                    bool equalKeysAreMet = false;

                    switch( secKeyword.OperatorFlags )
                    {
                        // both "equals" and "not equals" operators for security checking.
                        case SecurityKeywordOperator.Equal:

                            atleastOneEquals = true;
                            equalKeysAreMet = compareEqualKeys( containerKeywords, secKeyword, forceRuntimeSecurityCheck );

                            bool keywPrevResult = false;
                            // Equal keywords on the same keyword type are OR'ed; results across
                            // different types are AND'ed below. For example, type A: {false, true}
                            // gives true, and type B: {false} gives false, so access is denied.
                            if ( equalityComparisonResults.TryGetValue( secKeyword.KeywordTypeID, out keywPrevResult ) )
                            {
                                keywPrevResult = keywPrevResult || equalKeysAreMet;
                                equalityComparisonResults[secKeyword.KeywordTypeID] = keywPrevResult;
                            }
                            else
                            {
                                equalityComparisonResults.Add( secKeyword.KeywordTypeID, equalKeysAreMet );
                            }
                            break;
                        case SecurityKeywordOperator.NotEqual:

                            containsNotEquals = true;

                            bool notEqualKeysAreMet = compareNotEqualKeys( containerKeywords, secKeyword );
                            // Every "!=" keyword must hold, and each one fails if any container
                            // value matches it.
                            notEqualsAreMet = notEqualsAreMet && notEqualKeysAreMet;
                            break;
                    }
                }
            }

            if ( atleastOneEquals && equalityComparisonResults.Count > 0 )
            {
                // reset equalsAreMet to true.
                equalsAreMet = true;

                // do the aggregation of the comparison results.
                foreach ( KeyValuePair<long, bool> entry in equalityComparisonResults )
                {
                    equalsAreMet = equalsAreMet && entry.Value;
                };
            }

            // Now we're ready to evaluate the results:

            // If there is a NOT_EQUAL clause, and the container is missing a keyword, we CANT retrieve.
            if ( ( atleastOneEquals && !equalsAreMet ) || ( containsNotEquals && !notEqualsAreMet ) )
            {
                return false;   // User does NOT have permission to see this object.
            }

            return true;        // User has permission to this object.
        }

        private bool compareEqualKeys( KeywordList keywords, ISecurityKeyword secKey, bool forceRuntimeCheck )
        {
            // With query-time checks on, the database has already filtered on equality, so only a
            // forced check compares values here.
            if ( SystemProperties.GetSystemProperties( _session.DataSourceName ).QueryTimeSecurityKeywords && !forceRuntimeCheck )
            {
                return true;    // Just always return true since the query time index is in the DB and it was FOUND.
            }
            foreach ( Common.Core.Keywords.Keyword keyword in keywords.GetKeywordsOfType( secKey.Keyword.KeywordType ) )
            {
                switch ( keyword.DataType )
                {
                    case KeywordDataType.Alphanumeric:
                    case KeywordDataType.AlphanumericSingleTable:
                    case KeywordDataType.AlphanumericMixedCase:
                    case KeywordDataType.AlphanumericSingleTableMixedCase:
                        // Alphanumeric values are compared through their normalized string under
                        // the index limit mask; other data types use keyword comparison.
                        if ( secKey.CompareTo( keyword.GetNormalizedString( Meldanix.Keywords.ForceSecurityMask.IndexLimit ) ) )
                        {
                            return true;
                        }
                        break;
                    default:
                        if ( secKey.Keyword.CompareTo( keyword ) == 0 )
                        {
                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        private bool compareNotEqualKeys( KeywordList keywords, ISecurityKeyword secKey )
        {
            // A container with no keywords of this type passes the "!=" check.
            foreach ( Common.Core.Keywords.Keyword keyword in keywords.GetKeywordsOfType( secKey.Keyword.KeywordType ) )
            {
                switch ( keyword.DataType )
                {
                    case KeywordDataType.Alphanumeric:
                    case KeywordDataType.AlphanumericSingleTable:
                    case KeywordDataType.AlphanumericMixedCase:
                    case KeywordDataType.AlphanumericSingleTableMixedCase:
                        if ( secKey.CompareTo( keyword.GetNormalizedString( Meldanix.Keywords.ForceSecurityMask.IndexLimit ) ) )
                        {
                            return false;
                        }
                        break;
                    default:
                        if ( secKey.Keyword.CompareTo( keyword ) == 0 )
                        {
                            return false;
                        }
                        break;
                }
            }
            return true;
        }
        #endregion
    }
}
