using System;
using System.Collections.Generic;
using System.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// A data context used for user data access operations.
    /// </summary>
    public interface IUserDataAccessContext
    {
        /// <summary>
        /// Retrieves the loggedinuser product sold records for a specified user as an <see cref="IEnumerable{T}"/>.
        /// </summary>
        /// <param name="userId">The ID of the user.</param>
        IEnumerable<usergxproductsold> GetReservedGroupsForUser(long userId);

        /// <summary>
        /// Performs a delete action on any loggeduser table data that references the specified user.
        /// </summary>
        /// <param name="userId">The ID of the user.</param>
        long DeleteLoggedUserRowsForUser(long userId);

        /// <summary>
        /// Performs a delete action on any authtokeninfo table data that references the specified user.
        /// </summary>
        /// <param name="userId">The ID of the user.</param>
        long DeleteAuthTokenRowsForUser(long userId);

        /// <summary>
        /// Performs a delete action on any coreaccesstoken table data that references the specified user.
        /// </summary>
        /// <param name="userId">The ID of the user.</param>
        long DeleteCoreAccessTokenRowsForUser(long userId);

        /// <summary>
        /// Performs a delete action on any loggeduser table data that references
        /// users attached to the specified user group.
        /// </summary>
        /// <param name="userGroupId">The ID of the user group.</param>
        /// <param name="excludedUserIDs">An optional <see cref="InClauseList"/> of user IDs to exclude.</param>
        long DeleteLoggedUserRowsForUsersInUserGroup(long userGroupId, InClauseList excludedUserIDs);

        /// <summary>
        /// Performs a delete action on any authtokeninfo table data that references
        /// users attached to the specified user group.
        /// </summary>
        /// <param name="userGroupId">The ID of the user group.</param>
        /// <param name="excludedUserIDs">An optional <see cref="InClauseList"/> of user IDs to exclude.</param>
        long DeleteAuthTokenRowsForUsersInUserGroup(long userGroupId, InClauseList excludedUserIDs);

        /// <summary>
        /// Performs a delete action on any coreaccesstoken table data that references
        /// users attached to the specified user group.
        /// </summary>
        /// <param name="userGroupId">The ID of the user group.</param>
        /// <param name="excludedUserIDs">An optional <see cref="InClauseList"/> of user IDs to exclude.</param>
        long DeleteCoreAccessTokenRowsForUsersInUserGroup(long userGroupId, InClauseList excludedUserIDs);

        /// <summary>
        /// Retrieves the record of a user group for a specified user group ID.
        /// </summary>
        /// <param name="userGroupID">The ID of the user group.</param>
        usergroup GetUserGroupInfo(long userGroupID);

        /// <summary>
        /// Retrieves all user groups as an <see cref="IEnumerable{T}"/>.
        /// </summary>
        IEnumerable<usergroup> GetAllUserGroup();

        /// <summary>
        /// Retrieves user information for all user groups for a specified user ID.
        /// </summary>
        /// <param name="Id">The ID of the user.</param>
        IEnumerable<usergroup> GetUserGroupInfosForUser(long Id);

        /// <summary>
        /// Gets user information for a specified user ID.
        /// </summary>
        /// <param name="userID">The ID of the user.</param>
        useraccount GetUserInfo(long userID);

        /// <summary>
        /// Retrieves user information for a specified user name and user type.
        /// </summary>
        /// <param name="user">The user name.</param>
        /// <param name="userType">The type of the user.</param>
        useraccount GetUserInfo(string user, long userType);

        /// <summary>
        /// Gets user account information by user name and type.
        /// </summary>
        /// <param name="user">The user name.</param>
        /// <param name="userType">The integer representation of user type.</param>
        useraccount GetUserByName(string user, long userType);



        /// <summary>
        /// Starts a <see cref="DatabaseTransaction" />. Only one transaction can be active per context
        /// instance, a concurrent Transaction will throw an exception.
        /// </summary>
        DatabaseTransaction ObtainDatabaseTransaction();

        /// <summary>
        /// Retrieves OnBase user accounts in a specified user group for a specified insitution and user type.
        /// </summary>
        /// <param name="userGroupNum">The ID of the user group.</param>
        /// <param name="institutionID">The ID of the institution.</param>
        /// <param name="userType">The integer representation of user type.</param>
        IEnumerable<useraccount> GetOnBaseTypeUserAccounts(long userGroupNum, long institutionID, long userType);

        /// <summary>
        /// Retrieves user accounts in a specified user group for a specified insitution and user type.
        /// </summary>
        /// <param name="userGroupNum">The ID of the user group.</param>
        /// <param name="institutionID">The ID of the institution.</param>
        /// <param name="userType">The integer representation of user type.</param>
        IEnumerable<useraccount> GetAllUserAccounts(long userGroupNum, long institutionID, long userType);

        /// <summary>
        /// Retrieves all OnBase type users in a specified user group for a specified insitution and user type.
        /// </summary>
        /// <param name="userGroupNum">The ID of the user group.</param>
        /// <param name="userType">The integer representation of user type.</param>
        IEnumerable<useraccount> GetOnBaseUsersInUserGroupByType(long userGroupNum, long userType);

        /// <summary>
        /// Retrieves all users in a specified user group for a specified user type.
        /// </summary>
        /// <param name="userGroupNum">The ID of the user group.</param>
        /// <param name="userType">The integer representation of user type.</param>
        IEnumerable<useraccount> GetUsersInUserGroupByType(long userGroupNum, long userType);


        /// <summary>
        /// Retrieves the tbu_GetAllUsers for the specified user type.
        /// </summary>
        IEnumerable<useraccount> GetAllUserInfoOrderByUserName();

        /// <summary>
        /// Retrieves user account information for all users an <see cref="IEnumerable{T}"/>.
        /// </summary>
        IEnumerable<useraccount> GetAllUserInfoOrderedByID();

        /// <summary>
        /// Gets array of UserInfo from UserAccount table for all users 
        /// </summary>
        /// <param name="checkIn">boolean value</param>
        /// <param name="clientWorkstation">boolean value</param>
        /// <param name="clientNamed">boolean value</param>
        /// <param name="clientConcurrent">boolean value</param>
        /// <param name="enterpriseClientConcurrent">boolean value</param>
        /// <param name="informationManagementConcurrentClient">boolean value</param>
        IEnumerable<useraccount> GetLoggedInUserInfos(
            long checkIn, long clientWorkstation, long clientNamed,
            long clientConcurrent, long enterpriseClientConcurrent, long informationManagementConcurrentClient);

        /// <summary>
        /// Retrieves user account information and login information for all users who are logged in.
        /// </summary>
        IEnumerable<loggeduser> GetAllLoggedInUsers();

        /// <summary>
        /// Retrieves user information for all user groups assigned to a specified user ID.
        /// </summary>
        /// <param name="ID">The ID of the user.</param>
        IEnumerable<usergroup> GetUserGroupsForUser(long ID);    

        /// <summary>
        /// Inserts a row in UserXUserGroup
        /// </summary>
        /// <param name="uxg">UserXUserGroup object having all required data for insertion</param>
        /// <returns>Returns true for successfull execution; else false.</returns>
        bool InsertUserGroup(userxusergroup uxg);   
        
        /// <summary>
        /// Removes a user group assignment
        /// </summary>
        /// <param name="userID">ID associated with user</param>
        /// <param name="userGroupID">ID associated with user group</param>
        long RemoveUserGroup(long userID, long userGroupID);

        /// <summary>
        /// Retrieves Single Sign On Default User Group records.
        /// </summary>
        IEnumerable<ssodefaultusergroup> SsoDefaultUserGroup();

        /// <summary>
        /// Inserts a row in PasswordHistory
        /// </summary>
        /// <param name="ph">PasswordHistory object having all required data for insertion</param>
        /// <returns>Returns true for successfull execution; else false.</returns>
        bool InsertPasswordHistory(passwordhistory ph);

        /// <summary>
        /// Inserts a row in PINHistory
        /// </summary>
        /// <param name="ph">PinHistory object having all required data for insertion</param>
        /// <returns>Returns true for successfull execution; else false.</returns>
        bool InsertPinHistory(pinhistory ph);

        /// <summary>
        /// Gets array of UserAccount records/rows by Insitution ID and UserType.
        /// </summary>
        /// <param name="userType">User type</param>
        IEnumerable<useraccount> GetAllOnBaseUsersByTypeOrderedByUserName(long userType);

        /// <summary>
        /// Gets array of UserAccount records/rows by Insitution ID and UserType without any filter
        /// </summary>
        /// <param name="userType">User type</param>
        IEnumerable<useraccount> GetAllUsersByTypeOrderedByUserName(long userType);


        /// <summary>
        /// Gets list of Common Users by given userid
        /// </summary>
        /// <param name="currentUserID">userid</param>
        DataTable GetCommonUsers(long currentUserID);

        /// <summary>
        /// Gets data for account information up to but not including the encrypted password for all users
        /// </summary>
        IEnumerable<useraccount> GetLimitedInfoUsersOrderedByUserName();

        /// <summary>
        /// Gets list of Limited info users by given userid
        /// </summary>
        /// <param name="currentUserID">userid</param>
        DataTable GetLimitedCommonUsers(long currentUserID);

        /// <summary>
        /// Gets list of common users by given userid with limited info
        /// </summary>
        /// <param name="currentUserID">userid</param>
        IEnumerable<useraccount> GetLimitedUGAAccessibleUsers(long currentUserID);

        /// <summary>
        /// retrieves datetime from database
        /// </summary>
        DateTime GetDatabaseDateTime();

        /// <summary>
        /// retrieves UGA groups
        /// </summary>
        /// <param name="currentUserID">userid</param>
        IEnumerable<useraccount> GetUGAAccessibleUsers(long currentUserID);


        /// <summary>
        /// Retrieves list of Accessible groups using the UGA by given userid.
        /// </summary>
        /// <param name="currentUserID">user id</param>
        IEnumerable<usergroup> GetUGAAccessibleGroups(long currentUserID);

        /// <summary>
        /// Checks for ugagroupReistrictions count.
        /// </summary>
        long? CheckForUGAGroupRestrictionsCount();



        /// <summary>
        /// Gets UserAccount information by user name, institution ID and user type
        /// </summary>
        /// <param name="name">User Name</param>
        /// <param name="institutionID">Institution Id</param>
        /// <param name="userType">User Type</param>
        useraccount GetOnBaseUserByNameWithInstitutionQueryUserType(string name, long institutionID, long userType);



        /// <summary>
        /// Gets a user using the logical OR of the fields in the where clause.
        /// </summary>
        /// <param name="name">User Name</param>
        /// <param name="institutionID">Institution Id</param>
        /// <param name="userType">User Type</param>
        useraccount GetUserByNameWithInstitution(string name, long institutionID, long userType);



        /// <summary>
        /// Retrieves UserInfo with the given insitution and user code and User Type
        /// </summary>
        /// <param name="institutionID">Institution Id</param>
        /// <param name="userCode">Usercode</param>
        /// <param name="userType">User Type</param>
        useraccount GetUsersByInsitutionWithUsercodeQueryUserTypeOnBase(long institutionID, string userCode, long userType);



        /// <summary>
        /// Retrieves UserInfo with the given insitution and long user code and User Type
        /// </summary>
        /// <param name="institutionID">Institution Id</param>
        /// <param name="longUserCode">Long user code</param>
        /// <param name="userType">User Type</param>
        useraccount GetUsersByInsitutionWithLongUsercodeQueryUserTypeOnBase(
            long institutionID, string longUserCode, long userType);



        /// <summary>
        /// Retrieves UserInfo for the given insitution and SID and User Type
        /// </summary>
        /// <param name="sid">SID</param>
        /// <param name="userType">User Type</param>
        /// <param name="institutionID">Institution Id</param>
        useraccount GetOnBaseUserBySIDWithInstitutionQueryUserType(string sid, long userType, long institutionID);



        /// <summary>
        /// Retrieves UserInfo for the given insitution and SID
        /// </summary>
        /// <param name="sid">Sid</param>
        /// <param name="userType">User Type</param>
        /// <param name="institutionID">Institution Id</param>
        useraccount GetUserBySIDWithInstitution(string sid, long userType, long institutionID);



        /// <summary>
        /// Gets UserInfo for the requested SID
        /// </summary>
        /// <param name="sid">Sid</param>
        /// <param name="userType">User Type</param>
        useraccount GetOnBaseUserBySIDQueryUserType(string sid, long userType);



        /// <summary>
        /// UserInfo for the RequestedSID
        /// </summary>
        /// <param name="sid">Sid</param>
        /// <param name="userType">User Type</param>
        useraccount GetUserBySIDQuery(string sid, long userType);



        /// <summary>
        /// Returns all users for the requested name
        /// </summary>
        /// <param name="userName">User Name</param>
        /// <param name="userType">User Type</param>
        IEnumerable<useraccount> GetOnBaseUserByNameQueryUserType(string userName, long userType);



        /// <summary>
        /// Returns all the Users For the requested Name
        /// </summary>
        /// <param name="userName">User Name</param>
        /// <param name="userType">User Type</param>
        IEnumerable<useraccount> GetUserByNameQuery(string userName, long userType);



        /// <summary>
        /// Gets list of UserAccounts by Name, User Type and ExteranlClientNumber
        /// </summary>
        /// <param name="userName">short user name</param>
        /// <param name="userType">User Type</param>
        /// <param name="externalClientNum">Client user account</param>
        IEnumerable<useraccount> GetExternalUsersByName(string userName, long userType, long externalClientNum);



        /// <summary>
        /// Returns record count for a given userid and groupid
        /// </summary>
        /// <param name="id">User Id</param>
        /// <param name="gid">Group Id</param>
        /// <returns>returns record count for a given userid and groupid</returns>
        long GetUserToUserGroupMappingCount(long id, long gid);

        /// <summary>
        /// Insert into Userxusergroup
        /// </summary>
        /// <param name="uug">User x User group schema object</param>
        bool InsertUserxUserGroup(FenteLor.userxusergroup uug);

        #region foldernoteandkeywordaccess
        /// <summary>
        /// Gets Sustained Connection
        /// </summary>
        IDisposable ObtainSustainedConnection();

        /// <summary>
        /// Returns list of user folder types
        /// </summary>
        /// <param name="userId">user Id</param>
        IEnumerable<foldertype> GetUserFolderTypes(long userId);

        /// <summary>
        /// Returns list of user group folder types
        /// </summary>
        /// <param name="userId">userid</param>
        IEnumerable<AggregateDataObject> GetUserGroupFolderTypes(long userId);

        /// <summary>
        /// Returns list of user group note types
        /// </summary>
        /// <param name="userID">user id</param>
        IEnumerable<AggregateDataObject> GetUserGroupNoteTypes(long userID);

        /// <summary>
        /// Returns list of user group keysets
        /// </summary>
        /// <param name="userID">User id</param>
        /// <returns></returns>
        IEnumerable<AggregateDataObject> GetUserGroupKeySets(long userID);

        /// <summary>
        /// Returns list of dashboard permissions for given user
        /// </summary>
        /// <param name="userID">user id</param>
        IEnumerable<AggregateDataObject> GetUserDashboardPermissions(long userID);

        /// <summary>
        /// Returns list of all users dashboard permissions
        /// </summary>
        IEnumerable<AggregateDataObject> GetAllUsersDashboardPermissions();

        /// <summary>
        /// Returns list of users folder note types 
        /// </summary>
        /// <param name="userID">userid</param>
        /// <param name="userId">user id</param>
        IEnumerable<foldnotetmplxuser> GetUserFolderNoteTypes(long userID, long userId);

        /// <summary>
        /// Returns the list of Security keywords of a specific type assigned directly to a specific user group.
        /// </summary>
        /// <param name="usergroupId">user group id</param>
        IEnumerable<usergroupseckeys> GetUserGroupSecKeys(long usergroupId);

        /// <summary>
        /// Returns the list of Security Keywords of a specified type assigned to usergroups the user belongs to.  
        /// </summary>
        /// <param name="userID">user id</param> 
        IEnumerable<usergroupseckeys> GetUsergroupSecurityKeywordsForUser(long userID);

        /// <summary>
        /// Returns the list of Security Keywords of a specified type assigned directly to a specific user.
        /// </summary>
        /// <param name="userID">userid</param>
        IEnumerable<useraccountseckeys> GetUserSecurityKeywordsForUser(long userID);

        /// <summary>
        /// Returns the record / count of a existing user security keyword
        /// </summary>
        /// <param name="userNum">usernumber</param>
        /// <param name="keyTypeNum">keytypenum</param>
        /// <param name="keyValueChar">keyvalue</param>
        /// <param name="secKeywordFlag">securitykeyword flag</param>
        long CheckExistingUserSecurityKeywordForUser(long userNum, long keyTypeNum, string keyValueChar, long secKeywordFlag);

        /// <summary>
        /// Returns the record / count of a existing user group security keyword
        /// </summary>
        /// <param name="userGroupNum">user group number</param>
        /// <param name="keyTypeNum">keyetype number</param>
        /// <param name="keyValueChar">keyvalue</param>
        /// <param name="secKeywordFlag">security keyword flag</param>
        long CheckExistingUsergroupSecurityKeywordForUserGroup(long userGroupNum, long keyTypeNum, string keyValueChar, long secKeywordFlag);

        #endregion foldernoteandkeywordaccess

        #region  GetUserTimeOff
        /// <summary>
        /// Returns the userTimeOff count
        /// </summary>
        /// <param name="userNum"></param>
        /// <param name="startDate"></param>
        /// <param name="wStartTime"></param>
        /// <param name="endDate"></param>
        /// <param name="wEndTime"></param>
        /// <returns></returns>
        usertimeoff GetUserTimeOff(long userNum, DateTime startDate, long wStartTime, DateTime endDate, long wEndTime);
        #endregion

        #region InsertUserTimeOff
        /// <summary>
        /// Inserts the userTimeOff count
        /// </summary>
        /// <param name="uto"></param>
        /// <returns></returns>
        bool InsertUserTimeOff(usertimeoff uto);
        #endregion

        #region UpdateUserTimeOff
        /// <summary>
        /// Deletes the userTimeOff count
        /// </summary>
        /// <param name="userNum"></param>
        /// <param name="startDate"></param>
        /// <param name="wStartTime"></param>
        /// <param name="endDate"></param>
        /// <param name="wEndTime"></param>
        /// <returns></returns>
        long DeleteUserTimeOff(long userNum, DateTime startDate, long wStartTime, DateTime endDate, long wEndTime);
        #endregion

        /// <summary>
        /// Updates LicenseFlag2 by taking an ored flag intput and returns the number of affected rows
        /// </summary>
        /// <param name="column2Flags">column2 flags</param>
        /// <param name="userID">user id</param>
        long SetLicenseFlag2(long column2Flags, long userID);

        /// <summary>
        /// Updates LicenseFlag2 by taking an ored flag intput and returns the number of affected rows
        /// </summary>
        /// <param name="column2Flags">column2 flags</param>
        /// <param name="userID">user id</param>
        long ClearLicenseFlag2(long column2Flags, long userID);

        /// <summary>
        /// Returns count of documents that have Deficiency Statuses and have Assigned Physician 
        /// </summary>
        /// <param name="userID">userid</param>
        long GetDocDeficiencyCount(long userID);

        /// <summary>
        /// Returns count of charts marked with Deficiency Statuses and have Assigned Physician.
        /// </summary>
        /// <param name="userID">userid</param>
        long GetChartDeficiencyCount(long userID);

        /// <summary>
        /// Returns count of the deficiency status DocumentS that have PHYSICIAN SENT FOR REVIEW and CLINICIAN STARTED REVIEW
        /// </summary>
        /// <param name="userID">userid</param>
        long GetDocDeficiencyPendingStatusCount(long userID);

        /// <summary>
        /// Returns a record containing the physician name, and the associated contentnum if a user is mapped to a physician.
        /// Returns NULL if the user is not mapped.
        /// </summary>
        /// <param name="userID">userid</param>
        AggregateDataObject GetPhysicianByUserID(long userID);

        /// <summary>
        /// Returns the number of records in UserGrelationship that are tied to the specified UserNum
        /// </summary>
        /// <param name="userID">user id</param>
        long GetUserRelationshipCount(long userID);

        /// <summary>
        /// Returns the usersignature table row for the specified user
        /// </summary>
        /// <param name="userID">user id</param>
        usersignature GetUserSignatureForUser(long userID);

        /// <summary>
        /// Deletes loggedin user by user number from UserXCustomQuery
        /// </summary>
        /// <param name="userNum">user number</param>
        long DeleteUserxCustomQuery(long userNum);

        /// <summary>
        /// Inserts into UserXCustomQuery
        /// </summary>
        /// <param name="userxCustomQuery">schema with data to insert.</param>
        bool InsertUserxCustomQuery(userxcustomquery userxCustomQuery);

        /// <summary>
        /// Retrieves sucheckout on user number
        /// </summary>
        /// <param name="userNum">user number</param>
        usercheckout GetUserCheckOutByUserNum(long userNum);

        /// <summary>
        /// Deletes UserCheckOut by using UserNum
        /// </summary>
        /// <param name="userNum">user number</param>
        long DeleteUserCheckout(long userNum);

        /// <summary>
        /// Inserts into UserCheckOut
        /// </summary>
        /// <param name="userCheckOut">schema with data to insert.</param>
        bool InsertUserCheckOut(usercheckout userCheckOut);

        /// <summary>
        /// Retrieves list of UserGCustomQueries
        /// </summary>
        /// <param name="userNum">user number</param>
        IEnumerable<usergcustomquery> GetUserGCustomQueriesQuery(long userNum);

        /// <summary>
        /// Retrieves list of UserCustomQueryIDs
        /// </summary>
        /// <param name="userNum">user number</param>
        IEnumerable<userxcustomquery> GetUserXCustomQueryIDsOrderBySeqNum(long userNum);

        /// <summary>
        /// Delete user custom query
        /// </summary>
        /// <param name="userNum">user number</param>
        long DeleteUserCustomQuerySeq(long userNum);

        /// <summary>
        /// Inserts into UserXCustomQuery
        /// </summary>
        /// <param name="uxCqList">schema with data to insert.</param>
        bool InsertUserXCustomQuery(IEnumerable<userxcustomquery> uxCqList);

        /// <summary>
        ///  Returns Results for given UserNum and Action UserDefined
        /// </summary>
        /// <param name="userNum">user number</param>
        IEnumerable<systemactions> GetSystemactionsByUserIDQuery(long userNum);

        /// <summary>
        /// Returns users matching requested Viewing capability in given institution using supersaver rentals
        /// </summary>
        /// <param name="folderTypeID">folder type ID</param>
        /// <returns>data source containing users of a requested organization.</returns>
        IEnumerable<AggregateDataObject> GetUsersByInstForFolderTypeViewingAndSuperUser(long folderTypeID,
                                                                                        long institutionID);
        /// <summary>
        /// Returns users matching requested Viewing capability in given institution using
        /// </summary>
        /// <param name="folderTypeID">folder type ID</param>
        /// <returns>data source containing users of a requested organization.</returns>
        IEnumerable<AggregateDataObject> GetUsersByInstForFolderTypeViewing(long folderTypeID, long institutionID);

        /// <summary>
        /// Gets member user for the requested userID. Includes membergroupid and capnum also
        /// </summary>
        /// <param name="userID">user id</param>
        IEnumerable<AggregateDataObject> GetMemberUser(long userID);
        #region table references

        /// <summary>
        /// Deletes user from userXUserGroup
        /// </summary>
        /// <param name="userID">user id</param>
        long DeleteUserXUserGroup(long userID);

        /// <summary>
        /// deletes account info table
        /// </summary>
        /// <param name="userID">userId</param>
        long DeleteUserAccountMail(long userID);

        /// <summary>
        /// Deletes from ItemLCxUser
        /// </summary>
        /// <param name="userID">userid</param>
        long DeleteItemLcxUser(long userID);

        /// <summary>
        /// Deletes from workitemLCxUSER
        /// </summary>
        /// <param name="userID">userid</param>
        long DeleteWorkItemLcxAssignment(long userID);

        /// <summary>
        /// Update WorkitemLC and set assignedUserNum to the original workitem assigned user.
        /// </summary>
        /// <param name="userID">userid</param>
        long DeleteWorkItemLastOwner(long userID);

        /// <summary>
        /// Deletes PHYSMEDGROUPXUSER
        /// </summary>
        /// <param name="userID">userid</param>
        long DeletePhysMedGroupxUser(long userID);

        /// <summary>
        /// Deletes USERXROLE by userid
        /// </summary>
        /// <param name="userID">userid</param>
        long DeleteUserXRole(long userID);

        /// <summary>
        /// Deletes UserCalender
        /// </summary>
        /// <param name="userID">id of the user</param>
        long DeleteUserCalendar(long userID);

        /// <summary>
        /// Deletes User Time off
        /// </summary>
        /// <param name="userID">id of the user</param>
        long DeleteUserTimeOff(long userID);

        /// <summary>
        /// use for updating ItemLC
        /// </summary>
        /// <param name="assignedUser">user to be assigned to item</param>
        /// <param name="userID">id of the user</param>
        long UpdateItemLc(long assignedUser, long userID);

        /// <summary>
        /// Retrieves record from UserSignature for the passed UserNum
        /// </summary>
        /// <param name="userID">id of the user</param>
        usersignature GetUserSignature(long userID);

        /// <summary>
        /// Delete a record from LcStateXUser
        /// </summary>
        /// <param name="statexuser">Schema object with required data</param>
        long DeleteLcStateXUser(lcstatexuser statexuser);

        /// <summary>
        /// Delete a record from UserSignature
        /// </summary>
        /// <param name="userSignature">usersignature Object</param>
        long DeleteUserSignature(usersignature userSignature);
        #endregion
        #region Update records in base

        /// <summary>
        /// Update a record of UserAccount
        /// </summary>
        /// <param name="user">UserAccount object</param>
        long UpdateUserAccount(useraccount user);

        /// <summary>
        /// Update a record of ProductSold
        /// </summary>
        /// <param name="productSold">ProductSold Object</param>
        long UpdateProductSold(productsold productSold);

        /// <summary>
        /// Get the productsold(licenses) information of a logged in user
        /// </summary>
        /// <param name="productType">01 - client, 03 - PtoP, 05 - concurrent</param>
        productsold GetProductSold(long productType);
        /// <summary>
        /// Updates LicenseFlag by taking an ored flag intput and returns the number of affected rows
        /// </summary>
        /// <param name="column1Flags">column1 Flags</param>
        /// <param name="userID">user id</param>
        long SetLicenseFlag(long column1Flags, long userID);



        /// <summary>
        /// Updates LicenseFlag by taking an ored flag intput and returns the number of affected rows
        /// </summary>
        /// <param name="column1Flags">column1 Flags</param>
        /// <param name="userID">user id</param>
        long ClearLicenseFlag(long column1Flags, long userID);




        /// <summary>
        /// Returns an array of all UserGroupSecKeys records
        /// </summary>
        IEnumerable<usergroupseckeys> GetUsergroupSecurityKeywords();


        /// <summary>
        /// Tries to find the certificate information for the userGroup
        /// </summary>
        /// <param name="userGroupIds">list of Group IDs</param>
        IEnumerable<usergroupcertificates> GetUserGroupCerts(IEnumerable<long> userGroupIds);

        /// <summary>
        /// Method to fetch UserMail info for a particular UserNum
        /// </summary>
        /// <param name="userID">user number</param>
        useraccountmail GetUserMailInfoByID(long userID);


        /// <summary>
        /// Method to query Mail info for all users
        /// </summary>
        IEnumerable<useraccountmail> GetAllUserMailInfo();

        /// <summary>
        /// Method to delete the user security keywords of the given types based on the given userid 
        /// </summary>
        /// <param name="userID">userID</param>
        long DeleteAllUserSecurityKeywordsOfType(
            long userID,
            long secKeyRetEqual,
            long secKeyRetNotEqual,
            long secKeyRetUser,
            long secKeyRetUserEqual,
            long secKeyRetUserNotEqual);

        /// <summary>
        /// Method to delete all user security keywords based on the given userid 
        /// </summary>
        /// <param name="userID">userID</param>
        long DeleteAllUserSecurityKeywords(long userID);

        /// <summary>
        /// Method to delete  usergroup securitykeywords based on the given userid 
        /// </summary>
        /// <param name="usergroupID">user group ID</param>
        long DeleteAllUserGroupSecurityKeywordsOfType(
            long usergroupID,
            long secKeyRetEqual,
            long secKeyRetNotEqual,
            long secKeyRetUser,
            long secKeyRetUserEqual,
            long secKeyRetUserNotEqual);

        /// <summary>
        /// Method to delete  usergroup securitykeywords based on the given userid 
        /// </summary>
        /// <param name="usergroupID">user group ID</param>
        long DeleteAllUserGroupSecurityKeywords(long usergroupID);

        /// <summary>
        /// Removes one user security keyword row
        /// </summary>
        long DeleteUserSecurityKeyword(long userNum, long keyTypeNum, string keyValueChar, long secKeywordFlag);

        /// <summary>
        /// Removes one user group security keyword row
        /// </summary>
        long DeleteUsergroupSecurityKeyword(long userGroupNum, long keyTypeNum, string keyValueChar, long secKeywordFlag);



        /// <summary>
        /// Deletes the specified UserGroupSecKeys record
        /// </summary>
        /// <param name="keywordTypeID">keyword type Id</param>
        /// <param name="objectID">content Id</param>
        /// <param name="keyValue">key value</param>
        /// <param name="flag">flag</param>
        long DeleteUserGroupSecKeysByUserName(long keywordTypeID, long objectID, string keyValue, long flag);

        /// <summary>
        /// Deletes the specified UserGroupSecKeys record
        /// </summary>
        /// <param name="keywordTypeID">keyword type Id</param>
        /// <param name="objectID">content Id</param>
        /// <param name="keyValue">key value</param>
        long DeleteUserGroupSecKeys(long keywordTypeID, long objectID, string keyValue);


        /// <summary>
        /// Deletes the specified UserAccountSecKeysByUserName record
        /// </summary>
        /// <param name="keywordTypeID">keyword type Id</param>
        /// <param name="objectID">content Id</param>
        /// <param name="keyValue">key value</param>
        /// <param name="flag">flag</param>
        long DeleteUserAccountSecKeysByUserName(long keywordTypeID, long objectID, string keyValue, long flag);

        /// <summary>
        /// Deletes the specified UserAccountSecKeys record
        /// </summary>
        /// <param name="keywordTypeID">keyword type Id</param>
        /// <param name="objectID">content Id</param>
        /// <param name="keyValue">key value</param>
        long DeleteUserAccountSecKeys(long keywordTypeID, long objectID, string keyValue);
        #endregion
    }
}
