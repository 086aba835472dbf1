/*
 * Turns user, user group, security keyword, license, signature, custom query and time-off
 * operations into calls on an IUserDataAccessContext, then wraps the returned FenteLor rows in
 * domain types (UserInfo, User, UserGroup and their lists) tagged with the adapter's data source
 * name. Each instance is bound to one data source at construction and keeps the context, an
 * optional session and wrappers that supply product information, cached folder types and custom
 * queries, named product assignment and a user's groups. Many lookups choose between two context
 * queries by user type, one for UserType.OnBase and one for every other type, and often also by
 * whether an institution ID is given. Multi-step writes run inside a database transaction or a
 * sustained connection taken from the context. DeleteUser removes a user's dependent rows first,
 * then marks the account deleted and disables login.
 */
using Meldanix.Core.License;
using Meldanix.Data;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using System.Collections.Generic;
using System;
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix;
using System.Linq;
using Meldanix.Common;
using System.Collections;
using Meldanix.Foldering;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Data access for User related actions
    /// </summary>
    public class UserDataAccessAdapter : IUserDataAccess
    {
        #region private data members

        /// <summary>
        /// Name attached to every wrapped object built here; the first constructor takes it from
        /// the session, the second receives it directly.
        /// </summary>
        private readonly string _dataSourceName;
        /// <summary>
        /// Stays null when the string-based constructor is used, so the conversions below that pass
        /// _session then receive null.
        /// </summary>
        private Session _session;
        private IUserDataAccessContext _context;
        private ProductInformationMapWrapper _productInfoWrapper;
        private DataSourceCollectionWrapper _dataSourceCollectionWrapper;
        private LicenseSettingsWrapper _licSettingWrapper;
        private UserWrapper _usrWrapper;
        #endregion

        #region interface members

        
        #region public methods

        /// <summary>
        /// Binds the adapter to the session's data source and keeps the session for the conversions
        /// that take it.
        /// </summary>
        internal UserDataAccessAdapter(Session session, IUserDataAccessContext context,
            ProductInformationMapWrapper productInfoWrapper, DataSourceCollectionWrapper dataSourceCollectionWrapper,
            LicenseSettingsWrapper licSettingWrapper, UserWrapper usrWrapper)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
            _productInfoWrapper = productInfoWrapper;
            _dataSourceCollectionWrapper = dataSourceCollectionWrapper;
            _licSettingWrapper = licSettingWrapper;
            _usrWrapper = usrWrapper;
        }

        /// <summary>
        /// Builds an adapter from a data source name alone; no session is stored, so _session keeps
        /// its default null.
        /// </summary>
        internal UserDataAccessAdapter(string dataSource, IUserDataAccessContext context,
            ProductInformationMapWrapper productInfoWrapper, DataSourceCollectionWrapper dataSourceCollectionWrapper,
            LicenseSettingsWrapper licSettingWrapper, UserWrapper usrWrapper)
        {
            _dataSourceName = dataSource;
            _context = context;
            _productInfoWrapper = productInfoWrapper;
            _dataSourceCollectionWrapper = dataSourceCollectionWrapper;
            _licSettingWrapper = licSettingWrapper;
            _usrWrapper = usrWrapper;
        }

        /// <summary>
        /// Removes the user's logged-user rows, auth tokens and core access tokens through one
        /// transaction; Commit is reached only after all three deletes have returned without
        /// throwing.
        /// </summary>
        public void DeleteActiveAuthenticationData(User user)
        {
            // delete entries from tables
            // use a transaction to decrease roundtrips
            using (DatabaseTransaction trans = _context.ObtainDatabaseTransaction())
            {
                _context.DeleteLoggedUserRowsForUser(user.ID);

                _context.DeleteAuthTokenRowsForUser(user.ID);

                _context.DeleteCoreAccessTokenRowsForUser(user.ID);

                trans.Commit();
            }
        }

        /// <summary>
        /// Does the same three deletes for every member of the group, except the user IDs passed
        /// in. With no extra arguments the params array is empty.
        /// </summary>
        public void DeleteActiveAuthenticationData(UserGroup usergroup, params long[] excludedUserIDs)
        {
            // delete entries from tables
            // use a transaction to decrease roundtrips
            using (DatabaseTransaction trans = _context.ObtainDatabaseTransaction())
            {
                // One exclusion list is built and shared by all three deletes, so each table skips
                // exactly the same users.
                InClauseList excludedIDList = new InClauseList(excludedUserIDs);
                _context.DeleteLoggedUserRowsForUsersInUserGroup(usergroup.ID, excludedIDList);
                _context.DeleteAuthTokenRowsForUsersInUserGroup(usergroup.ID, excludedIDList);
                _context.DeleteCoreAccessTokenRowsForUsersInUserGroup(usergroup.ID, excludedIDList);

                trans.Commit();
            }
        }

        /// <summary>
        /// Wraps each group row from the context in a UserGroupInfo; when there are no groups the
        /// result is an empty list, not null.
        /// </summary>
        public UserGroupInfoList GetAllUserInfoGroups()
        {
            UserGroupInfoList groupInfoList = new UserGroupInfoList();
            foreach (FenteLor.usergroup usergroup in _context.GetAllUserGroup())
            {
                groupInfoList.Add(new UserGroupInfo(_dataSourceName, usergroup));
            }
            return groupInfoList;
        }

        /// <summary>
        /// Returns null, not an empty object, when the context finds no group with this ID.
        /// </summary>
        public UserGroupInfo GetUserGroupInfo(long usergroupID)
        {
            FenteLor.usergroup usergroup = _context.GetUserGroupInfo(usergroupID);
            if (usergroup != null)
            {
                return new UserGroupInfo(_dataSourceName, usergroup);
            }
            return null;
        }

        public UserGroupInfoList GetUserGroupInfosForUser(long id)
        {
            IEnumerable<FenteLor.usergroup> usergroupIDs = _context.GetUserGroupInfosForUser(id);
            UserGroupInfoList usergroupInfos = new UserGroupInfoList();
            foreach (FenteLor.usergroup usergroup in usergroupIDs)
            {
                usergroupInfos.Add(new UserGroupInfo(_dataSourceName, usergroup));
            }
            return usergroupInfos;
        }

        /// <summary>
        /// Builds the license limits for a user from the groups reserved for that user, keeping
        /// only rows whose product is group-limited in the product information map; rows for other
        /// products are dropped.
        /// </summary>
        public LicenseLimitList GetUserLicenseLimits(User user)
        {
            LicenseLimitList limits = new LicenseLimitList();
            foreach (FenteLor.usergxproductsold usergXProdSold in _context.GetReservedGroupsForUser(user.ID))
            {
                // The stored product type number is cast to ProductType so its information can be
                // looked up in the map.
                ProductInformation prodInfo = _productInfoWrapper.GetProductInformation((ProductType)usergXProdSold.producttype);
                if (prodInfo.IsGroupLimited)
                {
                    limits.Add(new LicenseLimit(_dataSourceName, usergXProdSold));
                }
            }
            return limits;
        }

        public UserInfo GetUserInfo(long userID)
        {
            FenteLor.useraccount user = _context.GetUserInfo(userID);
            if (user != null)
                return new UserInfo(_dataSourceName, user);
            return null;
        }

        /// <summary>
        /// OnBase users are read with GetUserInfo and every other type with GetUserByName; in both
        /// cases the type is passed as its long value, and a missing row gives null.
        /// </summary>
        public UserInfo GetUserInfo(string user, UserType userType)
        {
            FenteLor.useraccount userinfo;

            if (userType == UserType.OnBase)
            {
                userinfo = _context.GetUserInfo(user, (long)userType);
            }
            else
            {
                userinfo = _context.GetUserByName(user, (long)userType);
            }

            if (userinfo != null)
                return new UserInfo(_dataSourceName, userinfo);

            return null;
        }

        /// <summary>
        /// Takes the institutional branch only when insLevel is above Default and the caller is not
        /// an institutional super user; that branch passes (long)insLevel as the institution
        /// argument to the same queries GetUsersInfoForUserGroup uses. Every other case delegates
        /// to GetUsersInfoForUserGroup with no institution, which returns all members of the given
        /// type.
        /// </summary>
        public UserInfoList GetUserInfosInGroup(long usergroupID, InstitutionLevel insLevel, UserType userType, bool institutionalSuperUser)
        {
            UserInfoList userinfoList = null;

            //Institutional User Group
            if (insLevel > InstitutionLevel.Default && !institutionalSuperUser)
            {
                userinfoList = new UserInfoList();
                IEnumerable<FenteLor.useraccount> accounts;
                if (userType == UserType.OnBase)
                {
                    accounts = _context.GetOnBaseTypeUserAccounts(usergroupID, (long)insLevel, (long)userType);
                }
                else
                {
                    accounts = _context.GetAllUserAccounts(usergroupID, (long)insLevel, (long)userType);
                }
                foreach (FenteLor.useraccount useraccount in accounts)
                {
                    userinfoList.Add(new UserInfo(_dataSourceName, useraccount));
                }
            }
            else
            {
                //Non Institutional User Group
                userinfoList = GetUsersInfoForUserGroup(usergroupID, null, userType);
            }

            return userinfoList;
        }

        /// <summary>
        /// Groups the members of a user group, for the given type, by institution. Example: users A
        /// and C in institution 5 and B in institution 7 give {-1: [A, B, C], 5: [A, C], 7: [B]}
        /// when insLevel is Institutional or higher; below that only the -1 entry is filled.
        /// </summary>
        public Dictionary<long, UserInfoList> GetUserInfosInGroupByInstitution(long usergroupID,  InstitutionLevel insLevel, UserType userType)
        {
            int DEFAULT_INSTITUTION_ID = -1;
            Dictionary<long, UserInfoList> userDict = new Dictionary<long, UserInfoList>();

            // Created before the loop, so the -1 entry exists even when the group has no members.
            userDict[DEFAULT_INSTITUTION_ID] = new UserInfoList();

            IEnumerable<FenteLor.useraccount> accts = null;
            if (userType == UserType.OnBase)
            {
                accts = _context.GetOnBaseUsersInUserGroupByType(usergroupID, (long)userType);
            }
            else
            {
                accts = _context.GetUsersInUserGroupByType(usergroupID, (long)userType);
            }

            foreach (FenteLor.useraccount acct in accts)
            {
                UserInfo user = new UserInfo(_dataSourceName, acct);

                userDict[DEFAULT_INSTITUTION_ID].Add(user);

                // Only Institutional or higher levels add the per-institution entries; the -1 list
                // is filled in every case.
                if (insLevel >= InstitutionLevel.Institutional)
                {
                    // Each institution's list is created on the first user seen with that ID.
                    if (!userDict.ContainsKey(user.InstitutionID))
                    {
                        userDict[user.InstitutionID] = new UserInfoList();
                    }
                    userDict[user.InstitutionID].Add(user);                   
                }
            }

            return userDict;
        }

        public UserInfoList GetAllUserInfoOrderByUserName()
        {
            // Rows are wrapped in the order the context query returns them, so the name ordering
            // comes from the query.
            IEnumerable<FenteLor.useraccount> accountIDs = _context.GetAllUserInfoOrderByUserName();
            UserInfoList accountInfoList = new UserInfoList();
            foreach (FenteLor.useraccount useraccount in accountIDs)
            {
                accountInfoList.Add(new UserInfo(_dataSourceName, useraccount));
            }
            return accountInfoList;
        }

        public UserInfoList GetAllUserInfoOrderedByID()
        {
            // Same wrapping as the method above, with the ID order supplied by the context query.
            IEnumerable<FenteLor.useraccount> accountIDs = _context.GetAllUserInfoOrderedByID();
            UserInfoList accountInfoList = new UserInfoList();
            foreach (FenteLor.useraccount useraccount in accountIDs)
            {
                accountInfoList.Add(new UserInfo(_dataSourceName, useraccount));
            }
            return accountInfoList;
        }

        /// <summary>
        /// Four-way choice: with an institution ID the institution-filtered queries run, without
        /// one the group-and-type queries run, and within each pair OnBase has its own query.
        /// GetUsersForUserGroup makes the same choice but returns full User objects.
        /// </summary>
        public UserInfoList GetUsersInfoForUserGroup(long userGroupID, long? institutionID, UserType userType)
        {
            IEnumerable<FenteLor.useraccount> users = null;

            if (institutionID.HasValue)
            {
                if (userType == UserType.OnBase)
                {
                    users =  _context.GetOnBaseTypeUserAccounts(userGroupID, institutionID.Value, (long)userType);
                }
                else
                {
                     users =  _context.GetAllUserAccounts(userGroupID, institutionID.Value, (long)userType);
                }
            }
            else
            {
                if (userType == UserType.OnBase)
                {
                    users = _context.GetOnBaseUsersInUserGroupByType(userGroupID, (long)userType);
                }
                else
                {
                    users = _context.GetUsersInUserGroupByType(userGroupID, (long)userType);
                }
            }

            UserInfoList accountInfoList = new UserInfoList();
            foreach (FenteLor.useraccount useraccount in users)
            {
                accountInfoList.Add(new UserInfo(_dataSourceName, useraccount));
            }
            return accountInfoList;
        }

        /// <summary>
        /// Asks the context for logged-in accounts of exactly these six user types, each passed as
        /// its long value; accounts of any other type are not requested.
        /// </summary>
        public UserInfoList GetLoggedInUserInfos()
        {
            UserInfoList userinfoList = new UserInfoList();
            foreach (FenteLor.useraccount userinfo in _context.GetLoggedInUserInfos(
                (long)Meldanix.UserType.OnBase,
                (long)Meldanix.UserType.ODBCUser,
                (long)Meldanix.UserType.WindowsNTUser,
                (long)Meldanix.UserType.LDAPUser,
                (long)Meldanix.UserType.iSeriesUser,
                (long)Meldanix.UserType.SAPUser
                ))
            {
                userinfoList.Add(new UserInfo(_dataSourceName, userinfo));
             }

            return userinfoList;
        }

        public LoggedUserList GetAllLoggedInUsers()
        {
            // Converts the logged-user rows in one call, using the session stored at construction.
            return _context.GetAllLoggedInUsers().ConvertTo<FenteLor.loggeduser, LoggedUserList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// The group list is made read-only before it is returned, so callers cannot add to it or
        /// remove from it.
        /// </summary>
        public UserGroupList GetUserGroups()
        {
            UserGroupList userGroups = _context.GetAllUserGroup().ConvertTo<FenteLor.usergroup, UserGroupList>(_dataSourceName, _session);
            userGroups.MakeReadOnly();
            return userGroups;
        }

        /// <summary>
        /// Converts each group row one by one, then locks the list in the same way as
        /// GetUserGroups.
        /// </summary>
        public UserGroupList GetUserGroupsForUser(long ID)
        {
            IEnumerable<FenteLor.usergroup> usergroupNums = _context.GetUserGroupsForUser(ID);
            UserGroupList userGroups = new UserGroupList();
            foreach (FenteLor.usergroup usergroupNum in usergroupNums)
            {
               userGroups.Add(usergroupNum.ConvertTo<FenteLor.usergroup, UserGroup>(_dataSourceName, _session));
            }
            userGroups.MakeReadOnly();
            return userGroups;
        }

        /// <summary>
        /// Returns null when the group ID is unknown; otherwise converts the row with the stored
        /// session.
        /// </summary>
        public UserGroup GetUserGroupById(long userGroupID)
        {
            FenteLor.usergroup usergroup = _context.GetUserGroupInfo(userGroupID);
            if (usergroup == null) return null;
            return usergroup.ConvertTo<FenteLor.usergroup, UserGroup>(_dataSourceName, _session);
        }


        /// <summary>
        /// Inserts the mapping row directly, without the existence check that AddUserToUserGroup
        /// makes first.
        /// </summary>
        public void AddUserGroup(long userID, long userGroupID)
        {
            FenteLor.userxusergroup userXUserGrp = new FenteLor.userxusergroup();
            userXUserGrp.usergroupnum = userGroupID;
            userXUserGrp.usernum = userID;
            _context.InsertUserGroup(userXUserGrp);
        }

        public void RemoveUserGroup(long userID, long userGroupID)
        {
            _context.RemoveUserGroup(userID, userGroupID);
        }

        /// <summary>
        /// Same four-way query choice as GetUsersInfoForUserGroup, but each account is wrapped as a
        /// User.
        /// </summary>
        public UserList GetUsersForUserGroup(long userGroupID, Int64? institutionID, UserType userType)
        {
            IEnumerable<FenteLor.useraccount> users = null;

            if (institutionID.HasValue)
            {
                if (userType == UserType.OnBase)
                {
                    users = _context.GetOnBaseTypeUserAccounts(userGroupID, institutionID.Value, (long)userType);
                }
                else
                {
                    users = _context.GetAllUserAccounts(userGroupID, institutionID.Value, (long)userType);
                }
            }
            else
            {
                if (userType == UserType.OnBase)
                {
                    users = _context.GetOnBaseUsersInUserGroupByType(userGroupID, (long)userType);
                }
                else
                {
                    users = _context.GetUsersInUserGroupByType(userGroupID, (long)userType);
                }
            }

            UserList accountInfoList = new UserList();
            foreach (FenteLor.useraccount useraccount in users)
            {
                accountInfoList.Add(new User(_dataSourceName, useraccount));
            }
            return accountInfoList;
        }

        /// <summary>
        /// Converts each SSO default group row with As and returns the list read-only.
        /// </summary>
        public SSODefaultUserGroupList GetSSODefaultUserGroups()
        {
            IEnumerable<FenteLor.ssodefaultusergroup> ssoDefUserGroupNums = _context.SsoDefaultUserGroup();
            SSODefaultUserGroupList ssoDefUserGroupList = new SSODefaultUserGroupList();
            foreach (FenteLor.ssodefaultusergroup ssoUsrGrp in ssoDefUserGroupNums)
            {
                ssoDefUserGroupList.Add(ssoUsrGrp.As<FenteLor.ssodefaultusergroup, SSODefaultUserGroup>());
            }
            ssoDefUserGroupList.MakeReadOnly();
            return ssoDefUserGroupList;
        }

        /// <summary>
        /// The modification time is read from the database through the context, not from the local
        /// clock; the algorithm enum is stored as its long value and the entropy goes into
        /// initvectordata.
        /// </summary>
        public void LogPasswordHistory(long userId, string hashedPassword, Common.Core.PasswordHistoryEncryptionType algorithm, string entropy)
        {
            FenteLor.passwordhistory psswdHist = new FenteLor.passwordhistory();
            psswdHist.usernum = userId;
            psswdHist.encryptedpassword = hashedPassword;
            psswdHist.datemodified = _context.GetDatabaseDateTime();
            psswdHist.pswdencrypttype = (long)algorithm;
            psswdHist.initvectordata = entropy;
            _context.InsertPasswordHistory(psswdHist);
        }

        /// <summary>
        /// Built the same way as a password history row: a database timestamp, the algorithm as its
        /// long value, and the entropy in initvectordata.
        /// </summary>
        public void LogPINHistory(long userId, string hashedPIN, PinEncryptionAlgorithm algorithm, string entropy)
        {
            FenteLor.pinhistory pinHist = new FenteLor.pinhistory();
            pinHist.usernum = userId;
            pinHist.pinhash = hashedPIN;
            pinHist.cryptotype = (long)algorithm;
            pinHist.initvectordata = entropy;
            pinHist.datemodified = _context.GetDatabaseDateTime();
            _context.InsertPinHistory(pinHist);
        }

        /// <summary>
        /// Returns every user with no type filter, in the order of the by-user-name query; the list
        /// is not made read-only.
        /// </summary>
        public UserList GetUsers()
        {
            return _context.GetAllUserInfoOrderByUserName().ConvertTo<FenteLor.useraccount, UserList>(_dataSourceName, _session);
        }

        public UserList GetUsers(UserType userType)
        {
            // The type is cast once and used by whichever query runs; OnBase and other types use
            // separate queries, both ordered by user name.
            long queryUserType = (long)userType;
            if (userType == UserType.OnBase)
            {
                return _context.GetAllOnBaseUsersByTypeOrderedByUserName(queryUserType).ConvertTo<FenteLor.useraccount, UserList>(_dataSourceName, _session);
            }
            else
            {
                return _context.GetAllUsersByTypeOrderedByUserName(queryUserType).ConvertTo<FenteLor.useraccount, UserList>(_dataSourceName, _session);
            }
        }
        
        /// <summary>
        /// Converts what GetCommonUsers returns for the current user; unlike the UGA lists below,
        /// this list is not made read-only.
        /// </summary>
        public UserList GetUsers(long currentUserID)
        {
            return _context.GetCommonUsers(currentUserID).ConvertTo<UserList, FenteLor.useraccount>(_dataSourceName, _session);
        }

        /// <summary>
        /// Limited-info rows for all users, in user name order.
        /// </summary>
        public UserList GetLimitedInfoForAllUsers()
        {
            return _context.GetLimitedInfoUsersOrderedByUserName().ConvertTo<FenteLor.useraccount, UserList>(_dataSourceName, _session);
        }

        public UserList GetLimitedInfoForAllUsers(long currentUserID)
        {
            return _context.GetLimitedCommonUsers(currentUserID).ConvertTo<UserList, FenteLor.useraccount>(_dataSourceName, _session);
        }

        /// <summary>
        /// Result is locked with MakeReadOnly before it is returned.
        /// </summary>
        public UserList GetLimitedInfoForUGAAccessibleUsers(long currentUserID)
        {
            var users = _context.GetLimitedUGAAccessibleUsers(currentUserID).ConvertTo<FenteLor.useraccount, UserList>(_dataSourceName, _session);
            users.MakeReadOnly();
            return users;
        }

        /// <summary>
        /// Converted with the data source name only, without the session, and then made read-only.
        /// </summary>
        public UserList GetUGAAccessibleUsers(long currentUserID)
        {
            var users = _context.GetUGAAccessibleUsers(currentUserID).ConvertTo<FenteLor.useraccount, UserList>(_dataSourceName);
            users.MakeReadOnly();
            return users;
        }

        /// <summary>
        /// Same pattern for groups: converted without the session, then locked.
        /// </summary>
        public UserGroupList GetUGAAccessibleGroups(long currentUserID)
        {
            var groups = _context.GetUGAAccessibleGroups(currentUserID).ConvertTo<FenteLor.usergroup, UserGroupList>(_dataSourceName);
            groups.MakeReadOnly();
            return groups;
        }

        public bool UserGroupAdminCanAccessAllGroups()
        {
            // True only when the restriction count is zero; a single restriction row makes this
            // false.
            return _context.CheckForUGAGroupRestrictionsCount() == 0;
        }

        /// <summary>
        /// Same lookup as GetUserInfo(long), but returns a full User; null when no account exists.
        /// </summary>
        public User GetUserByID(long ID)
        {
            FenteLor.useraccount account = _context.GetUserInfo(ID);

            if (account != null)
                return new User(_dataSourceName, account);

            return null;
        }

        /// <summary>
        /// Four-way choice like the list methods: with an institution ID the institution-filtered
        /// query for the type runs, without one the same name lookup as GetUserInfo(string,
        /// UserType).
        /// </summary>
        public User GetUserByName(string name, UserType userType, Int64? institutionID)
        {
            FenteLor.useraccount account = null;

            // Check for institutionID first to filter based on institution
            if (institutionID.HasValue)
            {
                if (userType == UserType.OnBase)
                {
                    account = _context.GetOnBaseUserByNameWithInstitutionQueryUserType(name, institutionID.Value, (long)userType);
                }
                else
                {
                    account = _context.GetUserByNameWithInstitution(name, institutionID.Value, (long)userType);
                }
            }
            // No Institution, so just check name and type
            else
            {
                if (userType == UserType.OnBase)
                {
                    account = _context.GetUserInfo(name, (long)userType);
                }
                else
                {
                    account = _context.GetUserByName(name, (long)userType);
                }
            }

            if (account != null)
                return new User(_dataSourceName, account);

            return null;
        }

        /// <summary>
        /// Exactly one of usercode and longUsercode must be non-empty. If both are set, an
        /// ArgumentException is thrown; if neither is set, an ArgumentNullException is thrown. The
        /// lookup always queries with UserType.OnBase within the given institution.
        /// </summary>
        public User GetUserByUsercode(string usercode, string longUsercode, Int64 institutionID)
        {

            FenteLor.useraccount account = null;

            if (string.IsNullOrEmpty(usercode) == false && string.IsNullOrEmpty(longUsercode) == false)
            {
                throw new ArgumentException("Pass in usercode or longusercode, not both.");
            }

            if (string.IsNullOrEmpty(usercode) && string.IsNullOrEmpty(longUsercode))
            {
                throw new ArgumentNullException("Usercode or longusercode required.");
            }

            // After the checks above exactly one code is set, so this picks the short code query
            // or the long code query.
            if (string.IsNullOrEmpty(usercode) == false)
            {
                account = _context.GetUsersByInsitutionWithUsercodeQueryUserTypeOnBase(
                    institutionID, usercode, (long) UserType.OnBase);

            }
            else
            {
                account = _context.GetUsersByInsitutionWithLongUsercodeQueryUserTypeOnBase(
                    institutionID, longUsercode, (long)UserType.OnBase);
            }

            if (account != null)
            {
                return new User(_dataSourceName, account);
            }
            return null;

        }
        
        /// <summary>
        /// Same four-way choice as GetUserByName, keyed on the SID; these queries take the type
        /// before the institution ID.
        /// </summary>
        public User GetUserBySID(string sid, UserType userType, Int64? institutionID)
        {
            FenteLor.useraccount userAcct = null;
            if (institutionID.HasValue)
            {
                if (userType == UserType.OnBase)
                {
                    userAcct = _context.GetOnBaseUserBySIDWithInstitutionQueryUserType(sid, (long)userType, institutionID.Value);
                }
                else
                {
                    userAcct = _context.GetUserBySIDWithInstitution(sid, (long)userType, institutionID.Value);
                }
            }
            else
            {
                if (userType == UserType.OnBase)
                {
                    userAcct = _context.GetOnBaseUserBySIDQueryUserType(sid, (long)userType);
                }
                else
                {
                    userAcct = _context.GetUserBySIDQuery(sid, (long)userType);
                }
            }

            if (userAcct != null)
                return new User(_dataSourceName, userAcct);

            return null;
        }

        /// <summary>
        /// Can return several accounts sharing the name; OnBase and other types use separate
        /// queries.
        /// </summary>
        public UserList GetUsersByName(string userName, UserType userType)
        {
            if (userType == UserType.OnBase)
            {
                return _context.GetOnBaseUserByNameQueryUserType(userName, (long)userType).ConvertTo<FenteLor.useraccount, UserList>(_dataSourceName, _session);
            }
            else
            {
                return _context.GetUserByNameQuery(userName, (long)userType).ConvertTo<FenteLor.useraccount, UserList>(_dataSourceName, _session);
            }
        }

        public UserList GetExternalUsersByName(string userName, UserType userType, string externalClientNum)
        {
            // externalClientNum is parsed with Convert.ToInt64, so a non-numeric string throws
            // FormatException and a null string becomes 0.
            return _context.GetExternalUsersByName(userName, (long)userType, Convert.ToInt64(externalClientNum))
                .ConvertTo<FenteLor.useraccount, UserList>(_dataSourceName, _session);
        }

        public bool DoesUserExist(string name, UserType userType, Int64? institutionID)
        {
            // Runs the same name-and-type lookups as GetUserInfo(string, UserType) and reports
            // only whether a row came back.
            if (userType == UserType.OnBase)
            {
                return _context.GetUserInfo(name, (long)userType) != null;
            }
            else
            {
                return _context.GetUserByName(name, (long)userType) != null;
            }
        }

        /// <summary>
        /// Checks the mapping count first, so an existing user-to-group row is never inserted a
        /// second time.
        /// </summary>
        private void AddUserToUserGroup(long id, long gid)
        {
            if (_context.GetUserToUserGroupMappingCount(id, gid) == 0)
            {
                FenteLor.userxusergroup userXUserGrp = new FenteLor.userxusergroup();
                userXUserGrp.usernum = id;
                userXUserGrp.usergroupnum = gid;
                _context.InsertUserxUserGroup(userXUserGrp);
            }
        }

        /// <summary>
        /// Example: groups [3, 3, 8] for a user already in group 8 inserts one row for 3, because
        /// the second 3 and the 8 both find an existing mapping. The sustained connection keeps one
        /// connection open across the repeated count-and-insert pairs.
        /// </summary>
        public void AddUserToUserGroups(long id, long[] groups)
        {
            //Create a database connection that persists between the queries
            using (_context.ObtainSustainedConnection())
            {
                //Add each mapping that does not exist yet
                foreach (long userGroupNum in groups)
                {
                    this.AddUserToUserGroup(id, userGroupNum);
                }
            }
        }

        /// <summary>
        /// Resolves the user's folder type IDs against the full folder type list cached for this
        /// data source. An ID that is not found is written to the error log and skipped, so the
        /// result can be shorter than the ID list.
        /// </summary>
        public FolderTypeList GetUserFolderTypes(long userId)
        {
            FolderTypeList foldertypes = _dataSourceCollectionWrapper.GetFolderTypes(_dataSourceName);
            FolderTypeList returnFolderTypes = new FolderTypeList();
            IEnumerable<foldertype> folderTypeIds = _context.GetUserFolderTypes(userId);
            foreach (FenteLor.foldertype foldTypeId in folderTypeIds)
            {
                FolderType ft = foldertypes.Find(foldTypeId.foldertypenum);
                
                if (ft == null)
                {
                    ErrorViewerWriter.Write(0, string.Format(
                        "unable to find folder type with ID {0} for user with ID {1}",
                        foldTypeId.foldertypenum, userId), Microsoft.Extensions.Logging.LogLevel.Error);
                    continue;
                }

                returnFolderTypes.Add(ft);
            }

            return returnFolderTypes;
        }

        public IEnumerable<AggregateDataObject> GetUsergFolderTypes(long userId)
        {
            // This and the next four methods return the context's aggregate rows unchanged, with
            // no wrapping or filtering.
            return _context.GetUserGroupFolderTypes(userId);
        }

        public IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetUserNoteTypes(long userID)
        {
            return _context.GetUserGroupNoteTypes(userID);
        }

        public IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetUserKeysets(long userID)
        {
            return _context.GetUserGroupKeySets(userID);
        }

        public IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetUserDashboardPermissions(long userID)
        {
            return _context.GetUserDashboardPermissions(userID);
        }

        public IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetAllUsersDashboardPermissions()
        {
            return _context.GetAllUsersDashboardPermissions();
        }


        public FolderNoteTypeXUserList GetUserFolderNoteTypes(long userID)
        {
            // The user ID is passed as both query arguments.
            IEnumerable<FenteLor.foldnotetmplxuser> foldTypeXUsers = _context.GetUserFolderNoteTypes(userID, userID);
            FolderNoteTypeXUserList folderTypeXUsers = new FolderNoteTypeXUserList();
            foreach (FenteLor.foldnotetmplxuser foldTypeXUser in foldTypeXUsers)
            {
                folderTypeXUsers.Add(foldTypeXUser.As<FenteLor.foldnotetmplxuser, FolderNoteTypeXUser>());
            }
            return folderTypeXUsers;
        }

        /// <summary>
        /// Converts the group's keyword rows with the session and copies them into a new
        /// SecurityKeywordList.
        /// </summary>
        public SecurityKeywordList GetGroupSecurityKeywords(long usergroupId)
        {
            SecurityKeywordList secKeys = new SecurityKeywordList();

            DataObjectList<SecurityKeywordUserGroup> userGrpKeys = _context
                .GetUserGroupSecKeys(usergroupId).ConvertTo<FenteLor.usergroupseckeys,
                DataObjectList<SecurityKeywordUserGroup>>(_dataSourceName, _session);


            secKeys.AddRange(userGrpKeys);
            return secKeys;
        }

        /// <summary>
        /// Collects keywords from the user's groups first, then the user's own keywords, so group
        /// entries come before user entries in the result.
        /// </summary>
        public SecurityKeywordList GetUserSecurityKeywords(long userId)
        {
            SecurityKeywordList secKeys = new SecurityKeywordList();


            IEnumerable<FenteLor.usergroupseckeys> userGrpKeys = _context.GetUsergroupSecurityKeywordsForUser(userId);
            List<SecurityKeywordUserGroup> secUserGrpKeys = new List<SecurityKeywordUserGroup>();
            foreach (FenteLor.usergroupseckeys seckey in userGrpKeys)
            {
                // Group rows are wrapped directly with the session here rather than through
                // ConvertTo.
                secUserGrpKeys.Add(new SecurityKeywordUserGroup(this._session, seckey));
            }
            secKeys.AddRange(secUserGrpKeys);

            DataObjectList<SecurityKeywordUser> usrGrpKeys = null;
            usrGrpKeys = _context.GetUserSecurityKeywordsForUser(userId)
                .ConvertTo<FenteLor.useraccountseckeys,
                DataObjectList<SecurityKeywordUser>>(_dataSourceName, _session);
            secKeys.AddRange(usrGrpKeys);
            return secKeys;
        }

        /// <summary>
        /// Checks for a matching keyword row using a flag word built from the keyword. The same
        /// flag word and value rules are used by DeleteSecurityKeyword, so a keyword found here is
        /// the row that method removes.
        /// </summary>
        public bool DoesSecurityKeywordExist(SecurityKeyword secKey)
        {
            long longname = 0;
            long existingCountInt = 0;

            if (secKey.IsUserName)
            {
                longname = (long)User.KeyWordFlags1.LONGNAME;
            }

            // Example: for a username keyword the word starts as LONGNAME and then gains the
            // operator and type bits; for any other keyword it holds only those bits.
            longname |= (long)secKey.OperatorFlags | (long)secKey.TypeFlags;

            if (secKey.Principal == SecurityKeywordPrincipal.User)
            {
                // Username keywords are matched on the fixed value "<< USERNAME >>" instead of
                // secKey.Value; the user or group principal decides which table is searched.
                existingCountInt = _context.CheckExistingUserSecurityKeywordForUser(secKey.ObjectID, 
                    secKey.KeywordTypeID, 
                    (secKey.IsUserName) ? "<< USERNAME >>" : secKey.Value, 
                    longname);
            }
            else
            {
                existingCountInt = _context.CheckExistingUsergroupSecurityKeywordForUserGroup(secKey.ObjectID, 
                    secKey.KeywordTypeID, 
                    (secKey.IsUserName) ? "<< USERNAME >>" : secKey.Value, 
                    longname);
            }


            // Any non-zero count, not only exactly one, means the keyword exists.
            if (existingCountInt != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Refuses to add a record when GetUserTimeOff finds a matching one, throwing
        /// InvalidOperationException. Otherwise it inserts a new row and throws the same exception
        /// type when the insert reports false.
        /// </summary>
        public void UpdateUserTimeOff(long userId, string name, DateTime startDate, long startTime, DateTime endDate, long endTime)
        {
            //Get all time offs greater than the given start date and start time, and all time offs greater than the end date and time
            FenteLor.usertimeoff aTimeOff = _context.GetUserTimeOff(userId, startDate, startTime, endDate, endTime);

            if (aTimeOff != null)
            {
                throw new InvalidOperationException("Time off already exists");
            }
            
            //Finally add the record into the table
            aTimeOff = new usertimeoff();
            aTimeOff.startdate = startDate;
            aTimeOff.enddate = endDate;
            aTimeOff.wstarttime = startTime;
            aTimeOff.wendtime = endTime;
            aTimeOff.usernum = userId;
            aTimeOff.timeoffname = name;
            bool result = _context.InsertUserTimeOff(aTimeOff);
            if (result == false)
            {
                throw new InvalidOperationException("Failed to insert into table");
            }            
        }

        public void DeleteUserTimeOff(long userId, DateTime startDate, long startTime, DateTime endDate, long endTime)
        {            
            // Deletes the matching record; a non-zero return from the context is turned into an
            // InvalidOperationException.
            long eVal =  _context.DeleteUserTimeOff(userId, startDate, startTime, endDate, endTime);
            if (eVal != 0)
            {
               //This will get db error handled by the caller
                throw new InvalidOperationException("Time off already exists");
            }
        }

        /// <summary>
        /// set chooses whether the given flag bits are set or cleared in the user's second license
        /// flag column; the flags are passed as their long value.
        /// </summary>
        public void UpdateUserLicenseColumn2Flag(User user, User.UserSettingsFlags2 column2Flags, bool set)
        {
            if (set)
            {
                _context.SetLicenseFlag2((long)column2Flags, user.ID);
            }
            else
            {
                _context.ClearLicenseFlag2((long)column2Flags, user.ID);
            }
        }

        public bool DoesUserHaveMRwork(long userID)
        {
            //Check if the member doc deficiency count > 0, or chart deficiency count > 0, or pending doc deficiency count > 0.
            if (_context.GetDocDeficiencyCount(userID) > 0 || _context.GetChartDeficiencyCount(userID) > 0)
            {
                return true;
            }
            else if (_context.GetDocDeficiencyPendingStatusCount(userID) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsPhysician(long userID)
        {
            // True when the context returns a physician row for the user.
            return _context.GetPhysicianByUserID(userID) != null;
        }

        /// <summary>
        /// Determines if the given user is a part of any org charts.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <returns>
        /// True, if the user has any ancestor or descendant relationships.  
        /// False, otherwise.
        /// </returns>
        public bool IsUserinOrgChart(long userID)
        {
            // Any positive relationship count means the user is part of an org chart.
            if (_context.GetUserRelationshipCount(userID) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsUserDeleted(long userID)
        {
            FenteLor.useraccount user = _context.GetUserInfo(userID);
            // A missing account gives false, the same as an account without the DELETED setting.
            return (user != null && User.UserSettings.IsSet(user, User.UserSetting.DELETED));
        }

        /// <summary>
        /// False when the user has no signature row; otherwise the PROFILELICENSED usage flag
        /// decides.
        /// </summary>
        public bool DoesUserHaveCertificateBasedUserSignaturesLicense(long userID)
        {
            FenteLor.usersignature userSignature = _context.GetUserSignatureForUser(userID);

            if (userSignature != null)
            {
                return userSignature.usageflags.IsFlagSet(User.UserSettings.UserSignatures.PROFILELICENSED);
            }
            else
            {
                return false;
            }
        }

        public bool IsUserLicencedforProcessBasedSigning(long userID)
        {
            FenteLor.usersignature userSignature = _context.GetUserSignatureForUser(userID);

            // True only for a signature row whose signer type equals the Named signer type; no row
            // gives false.
            return userSignature != null && userSignature.signertype == Convert.ToInt64(User.UserSettings.SignerType.Named);
        }

        public string GetUserDefaultCertificate(long userID)
        {
            FenteLor.usersignature userSignature = _context.GetUserSignatureForUser(userID);

            // Returns an empty string, not null, when the user has no signature row.
            return userSignature != null ? userSignature.defaultcert : string.Empty;
        }

        /// <summary>
        /// Removes the user's links before marking the account deleted: group memberships, the mail
        /// row, role queue entries, LC item rows and work item assignments, the signature and its
        /// license count, physician medical group links, roles, calendar and time off. The account
        /// row itself is kept, flagged DELETED, with login disabled and the security ID cleared.
        /// </summary>
        public void DeleteUser(User user)
        {
            _context.DeleteUserXUserGroup(user.ID);
            _context.DeleteUserAccountMail(user.ID);

            // remove user from LC State queues
            RemoveLCStateXUsersForUser(user.ID);

            _context.UpdateItemLc(0, user.ID);
            _context.DeleteItemLcxUser(user.ID);

            _context.DeleteWorkItemLcxAssignment(user.ID);
            _context.DeleteWorkItemLastOwner(user.ID);

            //Release License and Delete DigitalSignature
            FenteLor.usersignature userSignature = _context.GetUserSignature(user.ID);

            // Which product's sold count is reduced depends on the signature: PROFILELICENSED
            // means DigitalSignature, anything else HandWrittenSignature.
            if (userSignature != null)
            {
                FenteLor.productsold productSold = null;
                if (userSignature.usageflags.IsFlagSet(User.UserSettings.UserSignatures.PROFILELICENSED))
                {
                    productSold = _context.GetProductSold((long)ProductType.DigitalSignature);

                }
                else
                {
                    productSold = _context.GetProductSold((long)ProductType.HandWrittenSignature);
                }
                // regcopies is decremented only while above zero: 3 becomes 2 and is written back,
                // while 0 stays 0 and no update is made.
                if (productSold != null && productSold.regcopies > 0)
                {
                    productSold.regcopies--;
                    _context.UpdateProductSold(productSold);
                }
                // The signature row is deleted whether or not a product row was found.
                _context.DeleteUserSignature(userSignature);
            }

            //Delete Physician Medical Group X User if existing for this user.
            _context.DeletePhysMedGroupxUser(user.ID);

            // Delete User X Role
            _context.DeleteUserXRole(user.ID);

            //Delete User Calendar
            _context.DeleteUserCalendar(user.ID);

            //Delete User Time Off
            _context.DeleteUserTimeOff(user.ID);

            //Set Deleted setting
            User.UserSettings.SetFlag(user, User.UserSetting.DELETED, true);

            // Unassign all named products
            _licSettingWrapper.UnassignAllNamedProductsFromUser(_dataSourceName, user);

            // The DELETED flag was set on user above, before this conversion, so the account built
            // here comes from the already flagged user. Login is then disabled and the security ID
            // emptied before the single UpdateUserAccount call.
            FenteLor.useraccount account = user.As<User, FenteLor.useraccount>();
            account.disablelogin = 1;
            account.securityid = string.Empty;
            _context.UpdateUserAccount(account);

        }

        /// <summary>
        /// Deletes only membership rows whose queue type, masked to the ROLE_QUEUE and TYPE_QUEUE
        /// bits, equals ROLE_QUEUE alone. Example: a role-only queue is removed; a queue with the
        /// type bit set, with or without the role bit, is kept, and so is one with neither bit.
        /// </summary>
        private void RemoveLCStateXUsersForUser(long userID)
        {
            foreach (AggregateDataObject lcStateXUserAgg in _context.GetMemberUser(userID))
            {
                // The mask drops every other bit of queuetype, so only these two bits decide the
                // case.
                switch (lcStateXUserAgg.GetDataObject<FenteLor.lcstate>().queuetype & (LCManagementSettings.ROLE_QUEUE | LCManagementSettings.TYPE_QUEUE))
                {
                    case LCManagementSettings.ROLE_QUEUE:
                        _context.DeleteLcStateXUser(lcStateXUserAgg.GetDataObject<FenteLor.lcstatexuser>());
                        break;

                }
            }

        }
        /// <summary>
        /// Mirrors UpdateUserLicenseColumn2Flag for the first license flag column.
        /// </summary>
        public void UpdateUserLicenseColumn1Flag(User user, User.UserSettingsFlags1 column1Flags, bool set)
        {
            if (set)
            {
                _context.SetLicenseFlag((long)column1Flags, user.ID);
            }
            else
            {
                _context.ClearLicenseFlag((long)column1Flags, user.ID);
            }
        }

        /// <summary>
        /// Every group keyword row in the data source is converted with As and copied into one
        /// SecurityKeywordList.
        /// </summary>
        public SecurityKeywordList GetSecurityKeywordUserGroupList()
        {
            SecurityKeywordList secKeysList = new SecurityKeywordList();

            DataObjectList<SecurityKeywordUserGroup> userGrpKeysList = new DataObjectList<SecurityKeywordUserGroup>();
            IEnumerable<FenteLor.usergroupseckeys> userGroupKeys = _context.GetUsergroupSecurityKeywords();
            foreach (FenteLor.usergroupseckeys usergrpseckey in userGroupKeys)
            {
                userGrpKeysList.Add(usergrpseckey.As<FenteLor.usergroupseckeys, SecurityKeywordUserGroup>());
            }


            secKeysList.AddRange(userGrpKeysList);
            return secKeysList;
        }

        /// <summary>
        /// Replaces the user's custom query list. All existing rows are deleted first, then each ID
        /// found in the data source's custom query collection is inserted with its position in Ids
        /// as the sequence number.
        /// </summary>
        public void UpdateCustomQueriesForUser(long userId, List<long> Ids)
        {
            // Delete all Entries for the user
            using (_context.ObtainSustainedConnection())
            {
                _context.DeleteUserxCustomQuery(userId);

                CustomQueryList cqList = _dataSourceCollectionWrapper.GetCustomQueries(_dataSourceName);
                // Unknown IDs are skipped but keep their position, e.g. [10, 99, 12] with 99
                // unknown stores 10 at sequence 0 and 12 at sequence 2.
                for (int pos = 0; pos < Ids.Count; pos++)
                {
                    if (cqList.Find(Ids[pos]) != null)
                    {
                        //insert the new cqlist
                        FenteLor.userxcustomquery userXCustomQueryObj = new FenteLor.userxcustomquery();
                        userXCustomQueryObj.cqnum = Ids[pos];
                        userXCustomQueryObj.usernum = userId;
                        userXCustomQueryObj.seqnum = pos;

                        _context.InsertUserxCustomQuery(userXCustomQueryObj);
                    }
                }
            }
            
        }

        public FenteLor.usercheckout GetUserCheckOut(long userId)
        {
            return _context.GetUserCheckOutByUserNum(userId);
        }

        /// <summary>
        /// Replaces the checkout row for the object's user: the old row is deleted and the new one
        /// inserted in one transaction, committed only after both calls return.
        /// </summary>
        public void SaveUserCheckOut(FenteLor.usercheckout checkoutObject)
        {
            using (DatabaseTransaction trans = _context.ObtainDatabaseTransaction())
            {
                _context.DeleteUserCheckout(checkoutObject.usernum);
                _context.InsertUserCheckOut(checkoutObject);
                trans.Commit();
            }
        }

        public List<long> GetUserCustomQueries(long userId)
        {
            List<long> cqList = new List<long>();
            // Collects the cqnum of each row in the order the context query returns them.
            foreach (FenteLor.usergcustomquery customQueryRow in _context.GetUserGCustomQueriesQuery(userId))
            {
                cqList.Add(customQueryRow.cqnum);
            }
            return cqList;
        }

        public List<long> GetUserCustomQueriesOrderBySequenceNumber(long userId)
        {
            List<long> cqList = new List<long>();
            // Same collection, but from the rows ordered by sequence number.
            foreach (FenteLor.userxcustomquery customQueryRow in _context.GetUserXCustomQueryIDsOrderBySeqNum(userId))
            {
                cqList.Add(customQueryRow.cqnum);
            }
            return cqList;
        }

        public DataObjectList<userxcustomquery> GetUserCustomQuerySeq(long userId)
        {
            // Returns the full rows rather than just their IDs, converted with the session.
            DataObjectList<userxcustomquery> cqList = _context.GetUserXCustomQueryIDsOrderBySeqNum(userId)
                        .ConvertTo<userxcustomquery, DataObjectList<userxcustomquery>>(_dataSourceName, _session);
            return cqList;
        }

        public void DeleteUserCustomQuerySeq(long userId)
        {
            _context.DeleteUserCustomQuerySeq(userId);
        }

        public void InsertUserCustomQuerySeq(List<userxcustomquery> uxCqList)
        {
            // The whole list is handed to the context in one call.
            _context.InsertUserXCustomQuery(uxCqList);
        }

        public SystemActionList GetSystemActionsForUserID(long userID)
        {
            // Each system action row is wrapped with the data source name; no actions give an
            // empty list.
            IEnumerable<FenteLor.systemactions> systemActions = _context.GetSystemactionsByUserIDQuery(userID);
            SystemActionList sysActions = new SystemActionList();
            foreach (FenteLor.systemactions systemAction in systemActions)
            {
                sysActions.Add(new SystemAction(_dataSourceName, systemAction));
            }

            return sysActions;
        }

        /// <summary>
        /// Each row combines an account, a group and that group's folder type rights. A user
        /// qualifies when the group has the SUPERUSER privilege or the overrides grant
        /// PRIVATE_DOCTYPE_VIEW, and the account is neither DELETED nor SYS. The super user flag
        /// picks which query runs.
        /// </summary>
        public UserInfoList GetUsersWithViewForFolderType(long institutionID, long folderTypeID, bool institutionalSuperUser)
        {
            IEnumerable<AggregateDataObject> dataObjects = null;

            if (institutionalSuperUser)
            {
                dataObjects = _context.GetUsersByInstForFolderTypeViewingAndSuperUser(folderTypeID, institutionID);
            }
            else
            {
                dataObjects = _context.GetUsersByInstForFolderTypeViewing(folderTypeID, institutionID);
            }

            UserInfoList users = new UserInfoList();
            foreach (AggregateDataObject agg in dataObjects)
            {
                FenteLor.useraccount account = agg.GetDataObject<FenteLor.useraccount>();
                FenteLor.usergroup group = agg.GetDataObject<FenteLor.usergroup>();
                FenteLor.usergfoldertype gForType = agg.GetDataObject<FenteLor.usergfoldertype>();

                if (group.userprivilege0.IsFlagSet(User.Column0.SUPERUSER) ||
                    gForType.privoverrides.IsFlagSet(FolderPrivilege.PRIVATE_DOCTYPE_VIEW))
                {
                    // The same account can come back in more than one row, so it is added only
                    // when the list does not already hold its user number.
                    if (!User.UserSettings.IsSet(account, User.UserSetting.DELETED) &&
                        !User.UserSettings.IsSet(account, User.UserSetting.SYS) &&
                        users.Find(account.usernum) == null)
                    {
                        users.Add(new UserInfo(_dataSourceName, account));
                    }
                }
            }

            return users;
        }

        /// <summary>
        /// Prefers the user's own default certificate. When that is empty, it gathers certificates
        /// for all of the user's groups and returns a thumbprint only when exactly one group
        /// certificate row exists. No signature row, no group certificates or several of them all
        /// give an empty string.
        /// </summary>
        public string GetProcessBasedUserCertificate(User user)
        {
            FenteLor.usersignature userSignature = _context.GetUserSignature(user.ID);
            if (userSignature != null)
            {
                if (string.IsNullOrEmpty(userSignature.defaultcert) == false)
                {
                    return userSignature.defaultcert;
                }
                else
                {
                    List<long> userGroupNums = new List<long>();

                    // The group IDs come from the user wrapper, not from this context.
                    foreach (UserGroup usergroup in _usrWrapper.GetUserGroups(user))
                    {
                        userGroupNums.Add(usergroup.ID);
                    }
                    DataObjectList<usergroupcertificates> groupCertList = _context.GetUserGroupCerts(userGroupNums)
                       .ConvertTo<usergroupcertificates, Meldanix.Data.Legacy.DataObjectList<usergroupcertificates>>(_dataSourceName, _session);
                    if (groupCertList.Count == 1)
                    {
                        usergroupcertificates groupCert;
                        // With a count of exactly one this is expected to succeed; the else branch
                        // still returns an empty string.
                        if (groupCertList.TryGetFirstItem(out groupCert))
                        {
                            return groupCert.certificatethumbprint;
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }
                    else
                    {
                        return string.Empty;
                    }

                }
            }
            else
            {
                return string.Empty;
            }

        }

        public UserMailInfo GetUserMailInfo(long userId)
        {
            // Returns null when the user has no mail row.
            FenteLor.useraccountmail mailInfos = _context.GetUserMailInfoByID(userId);
            if(mailInfos != null)
            { 
                return new UserMailInfo(_dataSourceName, mailInfos); 
            }
            return null;
        }

        public UserMailInfoList GetAllUserMailInfo()
        {
            // Converts each mail row with As; no rows give an empty list.
            UserMailInfoList retVal = new UserMailInfoList();
            IEnumerable<FenteLor.useraccountmail> mailInfos = _context.GetAllUserMailInfo();
            foreach (FenteLor.useraccountmail mailInfo in mailInfos)
            {
                retVal.Add(mailInfo.As<FenteLor.useraccountmail, UserMailInfo>());
            }
            return retVal;
        }

        public bool DeleteAllSecurityKeywordsForUser(long userID, bool deleteRetrieval, bool deleteIndexing)
        {
            //Has to be one-to-many since the username keyword is always retrieve
            return deleteRetrieval && !deleteIndexing ? 
                _context.DeleteAllUserSecurityKeywordsOfType(userID, 0, 1, 4096L, (long)User.KeyWordFlags1.LONGNAME, (long)User.KeyWordFlags1.LONGNAME + 1) > 0 : 
                (!deleteRetrieval && deleteIndexing ? 
                _context.DeleteAllUserSecurityKeywordsOfType(userID, 256L, 257L, (long)User.KeyWordFlags1.LONGNAME + 256L, (long)User.KeyWordFlags1.LONGNAME + 256L, (long)User.KeyWordFlags1.LONGNAME + 257L) > 0 
                : (deleteRetrieval & deleteIndexing && _context.DeleteAllUserSecurityKeywords(userID) > 0));
        }

        public bool DeleteAllSecurityKeywordsForUsergroup(long usergroupID, bool deleteRetrieval, bool deleteIndexing)
        {
            // Same three-way choice and the same flag values as the user version, applied to the
            // group's keyword rows.
            return (deleteRetrieval && !deleteIndexing) ? 
                _context.DeleteAllUserGroupSecurityKeywordsOfType(usergroupID, 0, 1, 4096L, (long)User.KeyWordFlags1.LONGNAME, (long)User.KeyWordFlags1.LONGNAME + 1) > 0 : 
                (!deleteRetrieval && deleteIndexing ? 
                _context.DeleteAllUserGroupSecurityKeywordsOfType(usergroupID, 256L, 257L, (long)User.KeyWordFlags1.LONGNAME + 256L, (long)User.KeyWordFlags1.LONGNAME + 256L, (long)User.KeyWordFlags1.LONGNAME + 257L) > 0 
                : (deleteRetrieval && deleteIndexing && _context.DeleteAllUserGroupSecurityKeywords(usergroupID) > 0));
        }


        /// <summary>
        /// Removes the row that DoesSecurityKeywordExist would find for the keyword: the same
        /// flag word and the same fixed value for username keywords.
        /// </summary>
        public bool DeleteSecurityKeyword(SecurityKeyword secKeyword)
        {
            long longname = 0;

            if (secKeyword.IsUserName)
            {
                longname = (long)User.KeyWordFlags1.LONGNAME;
            }

            longname |= (long)secKeyword.OperatorFlags | (long)secKeyword.TypeFlags;
            // Username keywords are stored with the fixed value "<< USERNAME >>", so the keyword's
            // own Value is not used for them.
            string value = (secKeyword.IsUserName) ? "<< USERNAME >>" : secKeyword.Value;

            if (secKeyword.Principal == SecurityKeywordPrincipal.User)
            {
                return _context.DeleteUserSecurityKeyword(secKeyword.ObjectID, secKeyword.KeywordTypeID, value, longname) > 0;
            }

            // Any principal other than User falls through to the group delete; true when at least
            // one row was removed.
            return _context.DeleteUsergroupSecurityKeyword(secKeyword.ObjectID, secKeyword.KeywordTypeID, value, longname) > 0;
        }

        #endregion

        #endregion
    }
}
