/*
 * Declares user and user group data operations: lookups of users, groups and their info in several
 * orderings and scopes, group membership changes, license flags, password and PIN history,
 * security keywords, folder, note and dashboard permissions, custom queries, time off,
 * certificates, checkout and mail info. Several lookups take a UserType and a nullable institution
 * ID alongside the name or group.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Data
{
    public interface IUserDataAccess
    {
        Meldanix.Core.License.LicenseLimitList GetUserLicenseLimits(User user);
        void DeleteActiveAuthenticationData(User user);
        /// <summary>
        /// The params array lets a caller list user IDs to skip when clearing a group's
        /// authentication data; called with no extra arguments, the array is empty.
        /// </summary>
        void DeleteActiveAuthenticationData(UserGroup usergroup, params long[] excludedUserIDs);
        UserGroupInfo GetUserGroupInfo(long usergroupID);
        UserGroupInfoList GetAllUserInfoGroups();
        UserGroupInfoList GetUserGroupInfosForUser(long id);
        UserInfo GetUserInfo(long userID);
        UserInfo GetUserInfo(string user, Meldanix.UserType userType);
        UserInfoList GetUserInfosInGroup(long usergroupID, Meldanix.InstitutionLevel insLevel, Meldanix.UserType userType, bool institutionalSuperUser);
        Dictionary<long, UserInfoList> GetUserInfosInGroupByInstitution(long usergroupID, Meldanix.InstitutionLevel insLevel, Meldanix.UserType userType);
        UserInfoList GetAllUserInfoOrderByUserName();
        UserInfoList GetAllUserInfoOrderedByID();
        /// <summary>
        /// Takes the same filter arguments as GetUsersForUserGroup below, but yields UserInfo rows
        /// instead of full User objects.
        /// </summary>
        UserInfoList GetUsersInfoForUserGroup(long userGroupID, long? institutionID, Meldanix.UserType userType);
        UserInfoList GetLoggedInUserInfos();
        LoggedUserList GetAllLoggedInUsers();
        UserGroupList GetUserGroups();
        UserGroupList GetUserGroupsForUser(long ID);
        UserGroup GetUserGroupById(long userGroupID);
        void AddUserGroup(long userID, long userGroupID);
        void RemoveUserGroup(long userID, long userGroupID);
        UserList GetUsersForUserGroup(long userGroupID, long? institutionID, Meldanix.UserType userType);
        SSODefaultUserGroupList GetSSODefaultUserGroups();
        /// <summary>
        /// Stores an already hashed password with its algorithm and entropy string; LogPINHistory
        /// does the same for PINs with its own algorithm enum.
        /// </summary>
        void LogPasswordHistory(long userId, string hashedPassword, Meldanix.Common.Core.PasswordHistoryEncryptionType algorithm, string entropy);
        void LogPINHistory(long userId, string hashedPIN, Meldanix.Common.Core.PinEncryptionAlgorithm algorithm, string entropy);
        UserList GetUsers();
        UserList GetUsers(Meldanix.UserType userType);
        /// <summary>
        /// Overloads differ by filter: none, a UserType, or a current user ID, which the
        /// limited-info and UGA methods below also take.
        /// </summary>
        UserList GetUsers(long currentUserID);
        UserList GetLimitedInfoForAllUsers();
        UserList GetLimitedInfoForAllUsers(long currentUserID);
        UserList GetLimitedInfoForUGAAccessibleUsers(long currentUserID);
        UserList GetUGAAccessibleUsers(long currentUserID);
        UserGroupList GetUGAAccessibleGroups(long currentUserID);
        bool UserGroupAdminCanAccessAllGroups();
        User GetUserByID(long ID);
        /// <summary>
        /// The name, SID and existence lookups share the UserType and nullable institution ID
        /// arguments, while the usercode lookup needs a short and a long code and a definite
        /// institution ID.
        /// </summary>
        User GetUserByName(string name, Meldanix.UserType userType, long? institutionID);
        User GetUserByUsercode(string userCode, string longUserCode, long institutionID);
        User GetUserBySID(string sid, Meldanix.UserType userType, long? institutionID);
        UserList GetUsersByName(string userName, Meldanix.UserType userType);
        UserList GetExternalUsersByName(string userName, Meldanix.UserType userType, string externalClientNum);
        bool DoesUserExist(string name, Meldanix.UserType userType, long? institutionID);
        void AddUserToUserGroups(long id, long[] groups);
        FolderTypeList GetUserFolderTypes(long userId);
        IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetUsergFolderTypes(long userId);
        IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetUserNoteTypes(long userID);
        IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetUserKeysets(long userId);
        IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetUserDashboardPermissions(long userID);
        IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetAllUsersDashboardPermissions();
        FolderNoteTypeXUserList GetUserFolderNoteTypes(long userID);
        SecurityKeywordList GetGroupSecurityKeywords(long usergroupId);
        SecurityKeywordList GetUserSecurityKeywords(long userId);
        bool DoesSecurityKeywordExist(SecurityKeyword secKey);
        /// <summary>
        /// A time-off entry is given by start and end dates plus separate long time values, and
        /// DeleteUserTimeOff takes those same four values without the name.
        /// </summary>
        void UpdateUserTimeOff(long userId, string name, System.DateTime startDate, long startTime, System.DateTime endDate, long endTime);
        void DeleteUserTimeOff(long userId, System.DateTime startDate, long startTime, System.DateTime endDate, long endTime);
        /// <summary>
        /// Sets or clears the given flags in the user's second license settings column according to
        /// set; UpdateUserLicenseColumn1Flag does the same for the first column.
        /// </summary>
        void UpdateUserLicenseColumn2Flag(User user, User.UserSettingsFlags2 column2Flags, bool set);
        bool DoesUserHaveMRwork(long userID);
        bool IsPhysician(long userID);
        bool IsUserinOrgChart(long userID);
        bool IsUserDeleted(long userID);
        bool DoesUserHaveCertificateBasedUserSignaturesLicense(long userID);
        bool IsUserLicencedforProcessBasedSigning(long userID);
        string GetUserDefaultCertificate(long userID);
        void DeleteUser(User user);
        void UpdateUserLicenseColumn1Flag(User user, User.UserSettingsFlags1 column1Flags, bool set);
        SecurityKeywordList GetSecurityKeywordUserGroupList();
        void UpdateCustomQueriesForUser(long userId, List<long> Ids);
        FenteLor.usercheckout GetUserCheckOut(long userId);
        void SaveUserCheckOut(FenteLor.usercheckout checkoutObject);
        List<long> GetUserCustomQueries(long userId);
        /// <summary>
        /// Returns the user's custom query IDs ordered by sequence number, where
        /// GetUserCustomQueries has no stated order; the next three members read, delete and insert
        /// the sequence rows themselves.
        /// </summary>
        List<long> GetUserCustomQueriesOrderBySequenceNumber(long userId);
        Meldanix.Data.Legacy.DataObjectList<FenteLor.userxcustomquery> GetUserCustomQuerySeq(long userId);
        void DeleteUserCustomQuerySeq(long userId);
        void InsertUserCustomQuerySeq(List<FenteLor.userxcustomquery> uxcqList);
        SystemActionList GetSystemActionsForUserID(long userID);
        UserInfoList GetUsersWithViewForFolderType(long institutionID, long folderTypeID, bool institutionalSuperUser);
        string GetProcessBasedUserCertificate(User user);
        UserMailInfo GetUserMailInfo(long userId);
        UserMailInfoList GetAllUserMailInfo();
        /// <summary>
        /// The two flags choose whether retrieval and indexing security keywords are removed, and
        /// the group variant below takes the same flags.
        /// </summary>
        bool DeleteAllSecurityKeywordsForUser(long userID, bool deleteRetrieval, bool deleteIndexing);
        bool DeleteAllSecurityKeywordsForUsergroup(long usergroupID, bool deleteRetrieval, bool deleteIndexing);
        bool DeleteSecurityKeyword(SecurityKeyword secKeyword);
    }
}
