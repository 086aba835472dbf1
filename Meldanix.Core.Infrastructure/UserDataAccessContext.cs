using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using Select = Meldanix.Data.StaticQuery.Select;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
	/// <summary>
	/// Contains all DatabaseQueries and access needed in the user, usergroup, and loggeduser objects
	/// </summary>
	public class UserDataAccessContext : IUserDataAccessContext
	{
		private DatabaseContext _context;

		/// <summary>
		/// Institution value matched in the superuser folder-type query besides the requested
		/// institution.
		/// </summary>
		private static long level2SuperUser = 99;

		/// <summary>
		/// DFCYSTATUS values used by the deficiency count queries.
		/// </summary>
		private const long USER_DEFSTATUS_PENDING = 1;
		
		private const long USER_DEFSTATUS_COMPLETED = 2;

		private const long USER_DEFSTATUS_REJECTED = 5;

		private const long USER_DEFSTATUS_INTERMEDIATEPENDING = 6;

		private const long USERTYPE_EXTERNAL = 3;

		private const int USERGROUPNUM = 0;

		private const int UGACCESS = 1;

		/// <summary>
		/// Internal, so callers obtain instances through Create.
		/// </summary>
		internal UserDataAccessContext(DatabaseContext context)
		{
			_context = context;
		}

		/// <summary>
		/// Creates a UserContext accessible object
		/// </summary>
		/// <param name="dataSourceName">Name of the connection in the web config</param>
		/// <returns></returns>
		public static IUserDataAccessContext Create(string dataSourceName)
		{
			// Builds a new DatabaseContext from the named connection. Each call gets its own
			// context.
			return UserDataAccessContext.Create(new DatabaseContext(dataSourceName));
		}
		
		/// <summary>
		/// Creates a UserDataContext accessible object
		/// </summary>
		/// <param name="context">Database context to be used</param>
		/// <returns></returns>
		public static IUserDataAccessContext Create(DatabaseContext context)
		{
			return new UserDataAccessContext(context);
		}


		private static IModifierQuery _deleteAuthTokenRowsForUser =
			Delete<authtoken>.Where
				.Column(authtoken.Columns.USERNUM).Equals.Value
				.EndQuery;

		public long DeleteAuthTokenRowsForUser(long userId)
		{
			return _context.Execute(_deleteAuthTokenRowsForUser, userId);
		}

		/// <summary>
		/// Shared subquery: the users of one group, minus the excluded ids. It has two
		/// placeholders, the group number and the NOT IN list, in that order.
		/// </summary>
		private static ISubQuery _getUserIDsForGroup =
			Select.Columns(userxusergroup.Columns.USERNUM)
				.From<userxusergroup>()
				.Where.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Value
				.And.Column(userxusergroup.Columns.USERNUM).NotIn.Values
				.EndQuery;

		/// <summary>
		/// Reuses _getUserIDsForGroup, so the call takes the group number and then the excluded id
		/// list.
		/// </summary>
		private static IModifierQuery _deleteAuthTokenRowsForUsersInUserGroup =
			Delete<authtoken>.Where
				.Column(authtoken.Columns.USERNUM).InQuery(_getUserIDsForGroup)
				.EndQuery;

		/// <summary>
		/// Deletes the authtoken rows for users that are in the usergroup and not in the excluded userids
		/// </summary>
		/// <param name="userGroupId"></param>
		/// <param name="excludedUserIDs"></param>
		/// <returns>Rows deleted</returns>
		public long DeleteAuthTokenRowsForUsersInUserGroup(long userGroupId, InClauseList excludedUserIDs)
		{
			// The excluded ids fill the NOT IN list of the subquery, so those members keep their
			// tokens while the rest of the group's members lose theirs.
			return _context.Execute(_deleteAuthTokenRowsForUsersInUserGroup, userGroupId, excludedUserIDs);
		}

		private static IModifierQuery _deleteCoreAccessTokenRowsForUser =
			Delete<coreaccesstoken>.Where
				.Column(coreaccesstoken.Columns.USERNUM).Equals.Value
				.EndQuery;

		public long DeleteCoreAccessTokenRowsForUser(long userId)
		{
			return _context.Execute(_deleteCoreAccessTokenRowsForUser, userId);
		}

		/// <summary>
		/// Reuses _getUserIDsForGroup, so the call takes the group number and then the excluded id
		/// list.
		/// </summary>
		private static IModifierQuery _deleteCoreAccessTokenRowsForUsersInUserGroup =
			Delete<coreaccesstoken>.Where
				.Column(coreaccesstoken.Columns.USERNUM).InQuery(_getUserIDsForGroup)
				.EndQuery;

		/// <summary>
		/// Deletes the coreaccesstoken rows for users that are in the usergroup and not in the excluded userids
		/// </summary>
		/// <param name="userGroupId"></param>
		/// <param name="excludedUserIDs"></param>
		/// <returns>Rows deleted</returns>
		public long DeleteCoreAccessTokenRowsForUsersInUserGroup(long userGroupId, InClauseList excludedUserIDs)
		{
			// The excluded ids fill the NOT IN list of the subquery, so those members keep their
			// core access tokens.
			return _context.Execute(_deleteCoreAccessTokenRowsForUsersInUserGroup, userGroupId, excludedUserIDs);
		}

		private static IModifierQuery _deleteLoggedUserRowsForUser =
			Delete<loggeduser>.Where
				.Column(loggeduser.Columns.USERNUM).Equals.Value
				.EndQuery;

		public long DeleteLoggedUserRowsForUser(long userId)
		{
			return _context.Execute(_deleteLoggedUserRowsForUser, userId);
		}

		/// <summary>
		/// Reuses _getUserIDsForGroup, so the call takes the group number and then the excluded id
		/// list.
		/// </summary>
		private static IModifierQuery _deleteLoggedUserRowsForUsersInUserGroup =
			Delete<loggeduser>.Where
				.Column(loggeduser.Columns.USERNUM).InQuery(_getUserIDsForGroup)
				.EndQuery;

		/// <summary>
		/// Deletes the loggeduser rows for users that are in the usergroup and not in the excluded userids
		/// </summary>
		/// <param name="userGroupId"></param>
		/// <param name="excludedUserIDs"></param>
		/// <returns>Rows deleted</returns>
		public long DeleteLoggedUserRowsForUsersInUserGroup(long userGroupId, InClauseList excludedUserIDs)
		{
			// The excluded ids fill the NOT IN list of the subquery, so those members keep their
			// logged-in rows.
			return _context.Execute(_deleteLoggedUserRowsForUsersInUserGroup, userGroupId, excludedUserIDs);
		}

		/// <summary>
		/// Group 0 is excluded by the GreaterThan 0 filter, so the superuser group never appears.
		/// </summary>
		private static IQuery _usergroupQuery =
			Select.From<usergroup>()
				.Where.Column(usergroup.Columns.USERGROUPNUM).GreaterThan.ConstantValue(0)
				.OrderAscendingBy.Column(usergroup.Columns.USERGROUPNAME)
				.EndQuery;

		/// <summary>
		/// Selects all usergroups except superuser group (userGroupnum=0)
		/// </summary>
		public IEnumerable<usergroup> GetAllUserGroup()
		{
			return _context.Execute(_usergroupQuery).Select(x => x.GetDataObject<usergroup>());
		}

		private static IQuery _usergroupsForUserQuery =
			Select.From<usergroup>()
				.InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergroup.Columns.USERGROUPNUM)
				.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
				.OrderAscendingBy.Column(usergroup.Columns.USERGROUPNAME)
				.EndQuery;

		/// <summary>
		/// Selects all usergroups associated to a user
		/// </summary>
		/// <param name="Id">user id to be queried</param>
		public IEnumerable<usergroup> GetUserGroupsForUser(long ID)
		{
			return _context.Execute(_usergroupsForUserQuery, ID).Select(x => x.GetDataObject<usergroup>());
		}

		private static IQuery _usergroupByIDQuery =
			Select.From<usergroup>()
				.Where.Column(usergroup.Columns.USERGROUPNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Selects usergroup associated to a unique usergroup id
		/// </summary>
		/// <param name="userGroupId">usergroup id to be queried</param>
		public usergroup GetUserGroupInfo(long userGroupID)
		{
			// Null is returned when no group has this number.
			return _context.Execute(_usergroupByIDQuery, userGroupID).FirstOrDefault()?.GetDataObject<usergroup>();
		}

		/// <summary>
		/// Returns a collection of usergroupinfo for all of the groups that user belongs to.
		/// </summary>
		/// <param name="Id">user id of user to be queried</param>
		public IEnumerable<usergroup> GetUserGroupInfosForUser(long Id)
		{
			return _context.Execute(_usergroupsForUserQuery, Id).Select(x => x.GetDataObject<usergroup>());
		}

		private static IQuery _getUserByIDQuery =
			Select.From<useraccount>()
				.Where.Column(useraccount.Columns.USERNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Gets an OnBase user by their userID
		/// </summary>
		public useraccount GetUserInfo(long userID)
		{
			// Null is returned when no account has this number.
			return _context.Execute(_getUserByIDQuery, userID).FirstOrDefault()?.GetDataObject<useraccount>();
		}

		/// <summary>
		/// A NULL USERTYPE is accepted as a match, so accounts without a type are treated as the
		/// given type in the "OnBase" lookups.
		/// </summary>
		private static IQuery _getOnBaseUserByNameQueryUserType =
			Select.From<useraccount>()
				.Where.Column(useraccount.Columns.USERNAME).Equals.Value
				.And
				.BeginScope
					.Column(useraccount.Columns.USERTYPE).Equals.Value
					.Or.Column(useraccount.Columns.USERTYPE).Is.Null
					.EndScope
				.EndQuery;

		/// <summary>
		/// Gets an OnBase user by their username with specified user type.  Use this if the user type is
		/// known.  If not, use GetUserByName instead.
		/// </summary>
		public useraccount GetUserInfo(string user, long userType)
		{
			// Only the first matching row is used. Null is returned when nothing matches.
			return _context.Execute(_getOnBaseUserByNameQueryUserType, user, userType).FirstOrDefault()?.GetDataObject<useraccount>();
		}
		
		/// <summary>
		/// Requires an exact USERTYPE match; rows with a NULL type are excluded, unlike
		/// _getOnBaseUserByNameQueryUserType.
		/// </summary>
		private static IQuery _getUserByNameQuery =
			Select.From<useraccount>()
				.Where.Column(useraccount.Columns.USERNAME).Equals.Value
				.And.Column(useraccount.Columns.USERTYPE).Equals.Value
				.EndQuery;

		/// <summary>
		/// Gets a user by their username with specified user type.
		/// </summary>
		public useraccount GetUserByName(string user, long userType)
		{
			return _context.Execute(_getUserByNameQuery, user, userType).FirstOrDefault()?.GetDataObject<useraccount>();
		}

		private static IQuery _getReservedGroupsForUserQuery =
			Select.From<usergxproductsold>()
				.InnerJoin<userxusergroup>().On.Column(usergxproductsold.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
				.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Gets the usergroup info about reserved groups for user
		/// </summary>
		/// <param name="userId"></param>
		public IEnumerable<usergxproductsold> GetReservedGroupsForUser(long userId)
		{
			return _context.Execute(_getReservedGroupsForUserQuery, userId).Select(x=>x.GetDataObject<usergxproductsold>());
		}

		/// <summary>
		/// Create a new database transaction object
		/// </summary>
		public DatabaseTransaction ObtainDatabaseTransaction()
		{
			// The caller owns the returned transaction and must commit or dispose it.
			return _context.BeginTransaction();
		}
		
		private static IQuery _getOnBaseUsersForUserGroupWithInstitutionQuery =
			Select.From<useraccount>()
				.InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
				.Where.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Value
				.And.Column(useraccount.Columns.INSTITUTION).Equals.Value
				.And
				.BeginScope
					.Column(useraccount.Columns.USERTYPE).Equals.Value
					.Or.Column(useraccount.Columns.USERTYPE).Is.Null
					.EndScope
				.OrderAscendingBy.Column(useraccount.Columns.USERNAME)
				.EndQuery;
		/// <summary>
		/// Gets an OnBase usernames for all users in the userGroup with the same institution ID sorted by username
		/// </summary>
		public IEnumerable<useraccount> GetOnBaseTypeUserAccounts(long userGroupNum, long institutionID, long userType)
		{
			return _context.Execute(_getOnBaseUsersForUserGroupWithInstitutionQuery, userGroupNum, institutionID, userType).Select(x => x.GetDataObject<useraccount>());
		}

		private static IQuery _getUsersForUserGroupWithInstitutionQuery =
			Select.From<useraccount>()
				.InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
				.Where.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Value
				.And.Column(useraccount.Columns.INSTITUTION).Equals.Value
				.And.Column(useraccount.Columns.USERTYPE).Equals.Value
				.OrderAscendingBy.Column(useraccount.Columns.USERNAME)
				.EndQuery;
		/// <summary>
		/// Gets an usernames for all users in the userGroup with the same institution ID sorted by username
		/// </summary>
		public IEnumerable<useraccount> GetAllUserAccounts(long userGroupNum, long institutionID, long userType)
		{
			return _context.Execute(_getUsersForUserGroupWithInstitutionQuery, userGroupNum, institutionID, userType).Select(x => x.GetDataObject<useraccount>());
		}
		
		private static IQuery _getOnBaseUsersForUserGroupQuery =
			Select.From<useraccount>()
				.InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
				.Where.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Value
				.And
				.BeginScope
					.Column(useraccount.Columns.USERTYPE).Equals.Value
					.Or.Column(useraccount.Columns.USERTYPE).Is.Null
					.EndScope
				.OrderAscendingBy.Column(useraccount.Columns.USERNAME)
				.EndQuery;
		/// <summary>
		/// Gets an OnBase user account for a user group by their username sorted by username
		/// </summary>
		public IEnumerable<useraccount> GetOnBaseUsersInUserGroupByType(long userGroupNum, long userType)
		{
			return _context.Execute(_getOnBaseUsersForUserGroupQuery, userGroupNum, userType).Select(x => x.GetDataObject<useraccount>());
		}

		private static IQuery _getUsersForUserGroupQuery =
			Select.From<useraccount>()
				.InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
				.Where.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Value
				.And.Column(useraccount.Columns.USERTYPE).Equals.Value
				.OrderAscendingBy.Column(useraccount.Columns.USERNAME)
				.EndQuery;
		/// <summary>
		/// Gets an OnBase user account for a user group by their username sorted by username
		/// </summary>
		public IEnumerable<useraccount> GetUsersInUserGroupByType(long userGroupNum, long userType)
		{
			return _context.Execute(_getUsersForUserGroupQuery, userGroupNum, userType).Select(x => x.GetDataObject<useraccount>());
		}
		
		private static IQuery _getAllUsersOrderedByUserNameQuery =
			Select.From<useraccount>()
				.OrderAscendingBy.Column(useraccount.Columns.USERNAME)
				.EndQuery;
		/// <summary>
		/// Gets all the users sorted by username
		/// </summary>
		public IEnumerable<useraccount> GetAllUserInfoOrderByUserName()
		{
			return _context.Execute(_getAllUsersOrderedByUserNameQuery).Select(x => x.GetDataObject<useraccount>());
		}

		private static IQuery _getAllUsersOrderedByIDQuery =
			Select.From<useraccount>()
				.OrderAscendingBy.Column(useraccount.Columns.USERNUM)
				.EndQuery;

		/// <summary>
		/// Gets all the users sorted by user id
		/// </summary>
		public IEnumerable<useraccount> GetAllUserInfoOrderedByID()
		{
			return _context.Execute(_getAllUsersOrderedByIDQuery).Select(x => x.GetDataObject<useraccount>());
		}

		/// <summary>
		/// One check-in value is excluded and five product types are OR-ed together. The six
		/// arguments bind in that order.
		/// </summary>
		private static IQuery _getLoggedInUsersInfoQuery =
			Select.From<useraccount>()
				.InnerJoin<loggeduser>().On.Column(loggeduser.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
				.Where.Column(loggeduser.Columns.CHECKIN).NotEquals.Value
				.And.BeginScope
					.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value
					.Or.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value
					.Or.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value
					.Or.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value
					.Or.Column(loggeduser.Columns.PRODUCTTYPE).Equals.Value
					.EndScope
				.EndQuery;
		/// <summary>
		/// Gets the info for on base users that are logged in
		/// </summary>
		/// <param name="checkIn"></param>
		/// <param name="clientWorkstation"></param>
		/// <param name="clientNamed"></param>
		/// <param name="clientConcurrent"></param>
		/// <param name="enterpriseClientConcurrent"></param>
		/// <param name="informationManagementConcurrentClient"></param>
		public IEnumerable<useraccount> GetLoggedInUserInfos(long checkIn, long clientWorkstation, long clientNamed, long clientConcurrent, long enterpriseClientConcurrent, long informationManagementConcurrentClient)
		{
			// The argument order must follow the query: check-in value first, then the five
			// product types.
			return _context.Execute(_getLoggedInUsersInfoQuery, checkIn, clientWorkstation, clientNamed, clientConcurrent, enterpriseClientConcurrent, informationManagementConcurrentClient).Select(x => x.GetDataObject<useraccount>());
		}

		private static IQuery _getAllLoggedInUsers =
			Select.From<loggeduser>()
				.EndQuery;
		/// <summary>
		/// Gets all the logged in users
		/// </summary>
		public IEnumerable<loggeduser> GetAllLoggedInUsers()
		{
			return _context.Execute(_getAllLoggedInUsers).Select(x => x.GetDataObject<loggeduser>());
		}

		/// <summary>
		/// Inserts a new userxusergroup record
		/// </summary>
		public bool InsertUserGroup(userxusergroup uxg)
		{
			return _context.Insert(uxg);
		}

		/// <summary>
		/// The placeholders are bound in order: group number first, then user number.
		/// </summary>
		private static IModifierQuery _removeUserGroup =
			Delete<userxusergroup>.Where
				.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Value.And
				.Column(userxusergroup.Columns.USERNUM).Equals.Value
				.EndQuery;
		/// <summary>
		/// Removes a userxusergroup for the user
		/// </summary>
		/// <param name="userID"></param>
		/// <param name="userGroupID"></param>
		public long RemoveUserGroup(long userID, long userGroupID)
		{
			// The arguments are passed group first, then user, to match the order of the
			// placeholders in _removeUserGroup, not the order of this method's parameters.
			return _context.Execute(_removeUserGroup, userGroupID, userID);
		}

		/// <summary>
		/// The lower bound is a placeholder. SsoDefaultUserGroup binds it to 0, so only rows with a
		/// group number above 0 are returned.
		/// </summary>
		private static IQuery _ssoDefaultUserGroupQuery =
			Select.From<ssodefaultusergroup>()
				.Where.Column(ssodefaultusergroup.Columns.USERGROUPNUM).GreaterThan.Value
				.OrderAscendingBy.Column(ssodefaultusergroup.Columns.USERGROUPNUM)
				.EndQuery;
		/// <summary>
		/// Gets the default user group for a SSO user which are set to be greater then 0.
		/// </summary>
		public IEnumerable<ssodefaultusergroup> SsoDefaultUserGroup()
		{
			return _context.Execute(_ssoDefaultUserGroupQuery, 0).Select(x => x.GetDataObject<ssodefaultusergroup>());
		}

		/// <summary>s
		/// Inserts a new passwordhistory record
		/// </summary>
		public bool InsertPasswordHistory(passwordhistory ph)
		{
			return _context.Insert(ph);
		}

		/// <summary>
		/// Inserts a new pinhistory record
		/// </summary>
		public bool InsertPinHistory(pinhistory ph)
		{
			return _context.Insert(ph);
		}

		private static IQuery _getAllOnBaseUsersByTypeOrderedByUserNameQuery = 
			Select.From<useraccount>()
			.Where.Column(useraccount.Columns.USERTYPE).Equals.Value
				.Or.Column(useraccount.Columns.USERTYPE).Is.Null
				.OrderAscendingBy.Column(useraccount.Columns.USERNAME)
				.EndQuery;
		/// <summary>
		/// Gets the user accounts for a onBase user filtered by type, but not group  sorted by username 
		/// </summary>
		public IEnumerable<useraccount> GetAllOnBaseUsersByTypeOrderedByUserName(long userType)
		{
			return _context.Execute(_getAllOnBaseUsersByTypeOrderedByUserNameQuery, userType).Select(x => x.GetDataObject<useraccount>());
		}

		private static IQuery _getAllUsersByTypeOrderedByUserNameQuery = 
			Select.From<useraccount>()
			.Where.Column(useraccount.Columns.USERTYPE).Equals.Value
				.OrderAscendingBy.Column(useraccount.Columns.USERNAME)
				.EndQuery;
		/// <summary>
		/// Gets the user accounts for an onBase user filtered by type, but not group sorted by username 
		/// </summary>
		public IEnumerable<useraccount> GetAllUsersByTypeOrderedByUserName(long userType)
		{
			return _context.Execute(_getAllUsersByTypeOrderedByUserNameQuery, userType).Select(x => x.GetDataObject<useraccount>());
		}

		/// <summary>
		/// A union of two sets: users who share at least one group with the given user, and users
		/// who belong to no group at all. The union is wrapped in a derived table aliased
		/// "commonUsers" so the combined rows can be ordered by user name.
		/// </summary>
		private static IQuery _getCommonUsers =
			Select
				.Columns(DatabaseColumn.Create("commonUsers", useraccount.Columns.All))
				.From(
					Select.From<useraccount>()
					.Where.Column(useraccount.Columns.USERNUM).InQuery(
						Select.Distinct.Columns(useraccount.Columns.USERNUM).From<userxusergroup>()
						.Where.Column(userxusergroup.Columns.USERGROUPNUM).InQuery(
							Select.Columns(userxusergroup.Columns.USERGROUPNUM).From<userxusergroup>()
							.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
							.EndQuery)
					   .EndQuery)
				   .UnionAll(
						Select.From<useraccount>()
						.Where.Column(useraccount.Columns.USERNUM).NotInQuery(
							Select
							.Distinct.Columns(useraccount.Columns.USERNUM).From<userxusergroup>()
							.EndQuery
					).EndQuery)
				.EndQuery,
				"commonUsers")
			.OrderAscendingBy.Column("commonUsers", useraccount.Columns.USERNAME)
			.EndQuery;

		/// <remark>See CommonUsersFactory and UsergroupFactory to determine how useraccounts are retrieved</remark>
		/// <summary>
		/// Returns a DataTable of common users.
		/// </summary>
		/// <param name="currentUserID">user id of user to be queried</param>
		public DataTable GetCommonUsers(long currentUserID)
		{
			// Returns a DataTable rather than data objects because the rows come from the aliased
			// derived table.
			return _context.ExecuteDataTable(_getCommonUsers, currentUserID);
		}

		private static IQuery _getLimitedInfoUsersOrderedByUserNameQuery =
			Select.Columns(useraccount.Columns.USERNUM, useraccount.Columns.USERNAME, useraccount.Columns.REALNAME,
				useraccount.Columns.INSTITUTION, useraccount.Columns.DISABLELOGIN, useraccount.Columns.LICENSEFLAG)
			.From<useraccount>()
			.OrderAscendingBy.Column(useraccount.Columns.USERNAME)
			.EndQuery;
		/// <summary>
		/// Gets the limited info users. Limitation occurs on fields USERNUM, REALNAME, USERNAME, 
		/// DISABLELOGIN, INSTITUTION, and LICENSEFLAG
		/// </summary>
		public IEnumerable<useraccount> GetLimitedInfoUsersOrderedByUserName()
		{
			return _context.Execute(_getLimitedInfoUsersOrderedByUserNameQuery).Select(x => x.GetDataObject<useraccount>());
		}

		/// <summary>
		/// Same shape as _getCommonUsers, but both halves of the union select only six columns, and
		/// the outer select names the same columns through the "limitedCommonUsers" alias.
		/// </summary>
		private static IQuery _getLimitedCommonUsers =
			Select
				.Columns(DatabaseColumn.Create("limitedCommonUsers", 
					useraccount.Columns.USERNUM, useraccount.Columns.USERNAME, useraccount.Columns.DISABLELOGIN, useraccount.Columns.INSTITUTION,
					useraccount.Columns.REALNAME, useraccount.Columns.LICENSEFLAG
					))
				.From(
					Select.Columns(useraccount.Columns.USERNUM, useraccount.Columns.USERNAME, useraccount.Columns.DISABLELOGIN, 
						useraccount.Columns.INSTITUTION, useraccount.Columns.REALNAME, useraccount.Columns.LICENSEFLAG)
					.From<useraccount>()
					.Where.Column(useraccount.Columns.USERNUM).InQuery(
						Select.Distinct.Columns(useraccount.Columns.USERNUM).From<userxusergroup>()
						.Where.Column(userxusergroup.Columns.USERGROUPNUM).InQuery(
							Select.Columns(userxusergroup.Columns.USERGROUPNUM).From<userxusergroup>()
							.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
							.EndQuery)
					   .EndQuery)
				   .UnionAll(
						Select.Columns(useraccount.Columns.USERNUM, useraccount.Columns.USERNAME, useraccount.Columns.DISABLELOGIN,
							useraccount.Columns.INSTITUTION, useraccount.Columns.REALNAME, useraccount.Columns.LICENSEFLAG)
						.From<useraccount>()
						.Where.Column(useraccount.Columns.USERNUM).NotInQuery(
							Select
							.Distinct.Columns(useraccount.Columns.USERNUM).From<userxusergroup>()
							.EndQuery
					).EndQuery)
				.EndQuery,
				"limitedCommonUsers")
			.OrderAscendingBy.Column("limitedCommonUsers", useraccount.Columns.USERNAME)
			.EndQuery;
		/// <summary>
		/// Gets the limited common users. Limitation occurs on fields USERNUM, REALNAME, USERNAME,
		/// DISABLELOGIN, INSTITUTION, and LICENSEFLAG
		/// </summary>
		public DataTable GetLimitedCommonUsers(long currentUserID)
		{
			return _context.ExecuteDataTable(_getLimitedCommonUsers, currentUserID);
		}

		/// <summary>
		/// Accessible users are those in no group, plus users in some group that the current user
		/// may see. A group is hidden when its UGAACCESS is at least UGACCESS and the current user
		/// is not a member, which the left join detects through a null USERNUM.
		/// </summary>
		private static IQuery _getLimitedUGAAccessibleUsersQuery =
			Select.Columns(useraccount.Columns.USERNUM, useraccount.Columns.USERNAME, useraccount.Columns.DISABLELOGIN, 
				useraccount.Columns.INSTITUTION, useraccount.Columns.REALNAME, useraccount.Columns.LICENSEFLAG)
			.From<useraccount>()
			.Where.Column(useraccount.Columns.USERNUM)
			.InQuery(
				Select.Columns(useraccount.Columns.USERNUM).From<useraccount>()
				.Where.Column(useraccount.Columns.USERNUM)
				.NotInQuery( 
					Select.Distinct.Columns(userxusergroup.Columns.USERNUM).From<userxusergroup>()
					.EndQuery)
				.Union( 
					Select.Distinct.Columns(useraccount.Columns.USERNUM).From<useraccount>()
					.InnerJoin<userxusergroup>().On.Column(useraccount.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM)
					.Where.Column(userxusergroup.Columns.USERGROUPNUM)
					.NotInQuery(
						Select.Columns(usergroup.Columns.USERGROUPNUM).From<usergroup>()
						.LeftOuterJoin<userxusergroup>().On.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
						.And.Column(userxusergroup.Columns.USERNUM).Equals.Value
						.Where.Column(usergroup.Columns.UGAACCESS).GreaterThanEquals.ConstantValue(UGACCESS)
						.And.Column(userxusergroup.Columns.USERNUM).Is.Null
						.EndQuery)
						.EndQuery)
				.EndQuery)
			.OrderAscendingBy.Column(useraccount.Columns.USERNAME)
			.EndQuery;
		/// <summary>
		/// Gets the limited users that a user has access to view.  What this means is that the
		/// user has access to all of the groups that the user views.  If a user
		/// has access to 0 groups then the user has access to all of the users
		/// Limitation occurs on fields USERNUM, REALNAME, USERNAME,
		/// DISABLELOGIN, INSTITUTION, and LICENSEFLAG
		/// </summary>
		public IEnumerable<useraccount> GetLimitedUGAAccessibleUsers(long currentUserID)
		{
			return _context.Execute(_getLimitedUGAAccessibleUsersQuery, currentUserID).Select(x => x.GetDataObject<useraccount>());
		}

		/// <summary>
		/// Gets the database datetime.  This is used for token generations because they have an
		/// expiration based on the database clock.  The token generation code is un-testable
		/// because of this.
		/// </summary>
		public DateTime GetDatabaseDateTime()
		{
			// Uses the database clock, not the local one, so token expiry agrees with the server.
			// The offset is dropped.
			return _context.GetDatabaseDateTimeOffset().DateTime;
		}

		/// <summary>
		/// Same filter as _getLimitedUGAAccessibleUsersQuery, but it returns every column of
		/// useraccount.
		/// </summary>
		private static IQuery _getUGAAccessibleUsersQuery =
			Select.From<useraccount>()
			.Where.Column(useraccount.Columns.USERNUM)
			.InQuery(
				Select.Columns(useraccount.Columns.USERNUM).From<useraccount>().Where.Column(useraccount.Columns.USERNUM).NotInQuery( 
					Select.Distinct.Columns(userxusergroup.Columns.USERNUM).From<userxusergroup>()
					.EndQuery)
				.Union( 
					Select.Distinct.Columns(useraccount.Columns.USERNUM).From<useraccount>()
					.InnerJoin<userxusergroup>().On.Column(useraccount.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM)
					.Where.Column(userxusergroup.Columns.USERGROUPNUM)
					.NotInQuery(
						Select.Columns(usergroup.Columns.USERGROUPNUM).From<usergroup>()
						.LeftOuterJoin<userxusergroup>().On.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
						.And.Column(userxusergroup.Columns.USERNUM).Equals.Value
						.Where.Column(usergroup.Columns.UGAACCESS).GreaterThanEquals.ConstantValue(UGACCESS)
						.And.Column(userxusergroup.Columns.USERNUM).Is.Null
						.EndQuery)
						.EndQuery)
				.EndQuery)
			.OrderAscendingBy.Column(useraccount.Columns.USERNAME)
			.EndQuery;
		/// <summary>
		/// Gets the users that a user has access to view.  What this means is that the user has
		/// access to all of the groups that the user views.	If a user has access to 0 groups then the user has
		/// access to all of the users
		/// </summary>
		public IEnumerable<useraccount> GetUGAAccessibleUsers(long currentUserID)
		{
			return _context.Execute(_getUGAAccessibleUsersQuery, currentUserID).Select(x => x.GetDataObject<useraccount>());
		}

		/// <summary>
		/// A group is returned when its UGAACCESS equals zero (the USERGROUPNUM constant) or when
		/// the left join found the current user as a member of it.
		/// </summary>
		private static IQuery _getUGAAccessibleGroupsQuery =
			Select.From<usergroup>()
			.LeftOuterJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergroup.Columns.USERGROUPNUM)
			.And.Column(userxusergroup.Columns.USERNUM).Equals.Value
			.Where.Column(usergroup.Columns.UGAACCESS).Equals.ConstantValue(USERGROUPNUM)
			.Or.Column(userxusergroup.Columns.USERNUM).IsNot.Null
			.EndQuery;
		/// <summary>
		/// Gets the user groups that a user has access to view.
		/// </summary>
		public IEnumerable<usergroup> GetUGAAccessibleGroups(long currentUserID)
		{
			return _context.Execute(_getUGAAccessibleGroupsQuery, currentUserID).Select(x => x.GetDataObject<usergroup>());
		}

		/// <summary>
		/// Counts the groups whose UGAACCESS is at least UGACCESS. Zero means no group is
		/// restricted.
		/// </summary>
		private static IQuery _checkForUGAGroupRestrictions =
			Select.Columns(FunctionExtensions.SQLCountOf(usergroup.Columns.UGAACCESS)).From<usergroup>()
			.Where.Column(usergroup.Columns.UGAACCESS).GreaterThanEquals.ConstantValue(UGACCESS)
			.EndQuery;
		/// <summary>
		/// Checks for ugaaccess restricted groups.  Used in
		/// retrieving the users
		/// </summary>
		public long? CheckForUGAGroupRestrictionsCount()
		{
			// Returns null only when the query yields no row at all. An empty table still gives a
			// count row.
			return _context.Execute(_checkForUGAGroupRestrictions).FirstOrDefault()?.GetSqlCount(usergroup.Columns.UGAACCESS);
		}
		
		private static IQuery _getOnBaseUserByNameWithInstitutionQueryUserType =
			Select.From<useraccount>()
				.Where.Column(useraccount.Columns.USERNAME).Equals.Value
				.And.Column(useraccount.Columns.INSTITUTION).Equals.Value
				.And.
				BeginScope
					.Column(useraccount.Columns.USERTYPE).Equals.Value
					.Or.Column(useraccount.Columns.USERTYPE).Is.Null
					.EndScope
				.EndQuery;
		
		/// <summary>
		/// Gets a useraccount in a specific institution by their username and type
		/// </summary>
		public useraccount GetOnBaseUserByNameWithInstitutionQueryUserType(string name, long institutionID, long userType)
		{
			return _context.Execute(_getOnBaseUserByNameWithInstitutionQueryUserType, name, institutionID, userType)
				.FirstOrDefault()
				?.GetDataObject<useraccount>();
		}
		

		private static IQuery _getUserByNameWithInstitutionQuery =
			Select.From<useraccount>()
				.Where.Column(useraccount.Columns.USERNAME).Equals.Value
				.And.Column(useraccount.Columns.INSTITUTION).Equals.Value
				.And.Column(useraccount.Columns.USERTYPE).Equals.Value
				.EndQuery;
		/// <summary>
		/// Gets a user by name and type within a specified institution
		/// </summary>
		public useraccount GetUserByNameWithInstitution(string name, long institutionID, long userType)
		{
			return _context.Execute(_getUserByNameWithInstitutionQuery, name, institutionID, userType).FirstOrDefault()?.GetDataObject<useraccount>();
		}

		private static IQuery _getUsersByInsitutionWithUsercodeQueryUserTypeOnBase =
			Select.From<useraccount>()
				.Where.Column(useraccount.Columns.INSTITUTION).Equals.Value
				.And.Column(useraccount.Columns.USERCODE).Equals.Value
				.And.
				BeginScope
					.Column(useraccount.Columns.USERTYPE).Equals.Value
					.Or.Column(useraccount.Columns.USERTYPE).Is.Null
					.EndScope
				.EndQuery;
		/// <summary>
		/// Gets an OnBase user in a specific institution by their usercode and type
		/// </summary>
		public useraccount GetUsersByInsitutionWithUsercodeQueryUserTypeOnBase(long institutionID, string userCode, long userType)
		{
			return _context.Execute(_getUsersByInsitutionWithUsercodeQueryUserTypeOnBase, institutionID, userCode, userType)
				.FirstOrDefault()
				?.GetDataObject<useraccount>();
		}

		private static IQuery _getUsersByInsitutionWithLongUsercodeQueryUserTypeOnBase =
			Select.From<useraccount>()
				.Where.Column(useraccount.Columns.INSTITUTION).Equals.Value
				.And.Column(useraccount.Columns.LONGUSERCODE).Equals.Value
				.And.
				BeginScope
					.Column(useraccount.Columns.USERTYPE).Equals.Value
					.Or.Column(useraccount.Columns.USERTYPE).Is.Null
					.EndScope
				.EndQuery;
		/// <summary>
		/// Gets an OnBase user in a specific institution by their LongUsercode and type
		/// </summary>
		public useraccount GetUsersByInsitutionWithLongUsercodeQueryUserTypeOnBase(long institutionID, string longUserCode, long userType)
		{
			return _context.Execute(_getUsersByInsitutionWithLongUsercodeQueryUserTypeOnBase, institutionID, longUserCode, userType)
				.FirstOrDefault()
				?.GetDataObject<useraccount>();
		}

		/// <summary>
		/// Only accounts with DISABLELOGIN equal to 0 are matched, so disabled logins are never
		/// returned by SID.
		/// </summary>
		private static IQuery _getOnBaseUserBySIDWithInstitutionQueryUserType =
			Select.From<useraccount>()
			.Where.Column(useraccount.Columns.SECURITYID).Equals.Value
			.And.Column(useraccount.Columns.INSTITUTION).Equals.Value
			.And.
				BeginScope
					.Column(useraccount.Columns.USERTYPE).Equals.Value
					.Or.Column(useraccount.Columns.USERTYPE).Is.Null
					.EndScope
			.And.Column(useraccount.Columns.DISABLELOGIN).Equals.ConstantValue(0)
			.EndQuery;
		/// <summary>
		/// Gets an OnBase user account by the user's SID and type within a specific institution id 
		/// </summary>
		public useraccount GetOnBaseUserBySIDWithInstitutionQueryUserType(string sid, long userType, long institutionID)
		{
			// The values go in placeholder order (SID, institution, type), which differs from the
			// parameter order of this method.
			return _context.Execute(_getOnBaseUserBySIDWithInstitutionQueryUserType, sid, institutionID, userType)
				.FirstOrDefault()
				?.GetDataObject<useraccount>();
		}

		/// <summary>
		/// Exact type match, and disabled logins are excluded.
		/// </summary>
		private static IQuery _getUserBySIDWithInstitutionQuery =
			Select.From<useraccount>()
			.Where.Column(useraccount.Columns.SECURITYID).Equals.Value
			.And.Column(useraccount.Columns.INSTITUTION).Equals.Value
			.And.Column(useraccount.Columns.USERTYPE).Equals.Value
			.And.Column(useraccount.Columns.DISABLELOGIN).Equals.ConstantValue(0)
			.EndQuery;

		/// <summary>
		/// Gets a user account by the user's SID and type within a specific institution id 
		/// </summary>
		public useraccount GetUserBySIDWithInstitution(string sid, long userType, long institutionID)
		{
			// The values go in placeholder order (SID, institution, type), which differs from the
			// parameter order of this method.
			return _context.Execute(_getUserBySIDWithInstitutionQuery, sid, institutionID, userType)
				.FirstOrDefault()
				?.GetDataObject<useraccount>();
		}

		/// <summary>
		/// Disabled logins are excluded, and a NULL type counts as a match.
		/// </summary>
		private static IQuery _getOnBaseUserBySIDQueryUserType =
			Select.From<useraccount>()
			.Where.Column(useraccount.Columns.SECURITYID).Equals.Value
			.And.
				BeginScope
					.Column(useraccount.Columns.USERTYPE).Equals.Value
					.Or.Column(useraccount.Columns.USERTYPE).Is.Null
					.EndScope
			.And.Column(useraccount.Columns.DISABLELOGIN).Equals.ConstantValue(0)
			.EndQuery;
		/// <summary>
		/// Gets an OnBase user account by SID and user type 
		/// </summary>
		public useraccount GetOnBaseUserBySIDQueryUserType(string sid, long userType)
		{
			return _context.Execute(_getOnBaseUserBySIDQueryUserType, sid, userType)
				.FirstOrDefault()
				?.GetDataObject<useraccount>();
		}

		/// <summary>
		/// Disabled logins are excluded, and the type must match exactly.
		/// </summary>
		private static IQuery _getUserBySIDQuery =
				Select.From<useraccount>()
				.Where.Column(useraccount.Columns.SECURITYID).Equals.Value
				.And.Column(useraccount.Columns.USERTYPE).Equals.Value
				.And.Column(useraccount.Columns.DISABLELOGIN).Equals.ConstantValue(0)
				.EndQuery;
		/// <summary>
		/// Gets a user account by SID and user type
		/// </summary>
		public useraccount GetUserBySIDQuery(string sid, long userType)
		{
			return _context.Execute(_getUserBySIDQuery, sid, userType)
				.FirstOrDefault()
				?.GetDataObject<useraccount>();
		}

		/// <summary>
		/// Gets an OnBase user account by username and user type
		/// </summary>
		public IEnumerable<useraccount> GetOnBaseUserByNameQueryUserType(string userName, long userType)
		{
			// Returns every match, including accounts whose USERTYPE is NULL.
			return _context.Execute(_getOnBaseUserByNameQueryUserType, userName, userType).Select(x => x.GetDataObject<useraccount>());
		}

		/// <summary>
		/// Gets a user account by username and user type
		/// </summary>
		public IEnumerable<useraccount> GetUserByNameQuery(string userName, long userType)
		{
			return _context.Execute(_getUserByNameQuery, userName, userType).Select(x => x.GetDataObject<useraccount>());
		}

		private static IQuery _getUserByNameQueryUserTypeExternal = 
			Select.From<useraccount>()
				.InnerJoin<externalxusers>().On.Column(externalxusers.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
				.Where.Column(useraccount.Columns.USERNAME).Equals.Value
				.And.Column(useraccount.Columns.USERTYPE).Equals.Value
				.And.Column(externalxusers.Columns.EXTERNALCLIENTNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Gets the external account for a given user name.
		/// </summary>
		public IEnumerable<useraccount> GetExternalUsersByName(string userName, long userType, long externalClientNum)
		{
			return _context.Execute(_getUserByNameQueryUserTypeExternal, userName, userType, externalClientNum).Select(x => x.GetDataObject<useraccount>());
		}

		private static IQuery _getUserXUserGroupByUserNumAndUserGroupNumQuery =
			Select.From<userxusergroup>()
				.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
				.And.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Value
				.EndQuery;
		/// <summary>
		/// Gets the count of how many userxusergroups are there for a user and usergroup
		/// </summary>
		/// <param name="id">id of user</param>
		/// <param name="gid">gid of user group</param>
		public long GetUserToUserGroupMappingCount(long id, long gid)
		{
			// Returns a count. 0 means the user is not in the group, and more than 1 means
			// duplicate mapping rows.
			return _context.ExecuteCount(_getUserXUserGroupByUserNumAndUserGroupNumQuery, id, gid);
		}

		/// <summary>
		/// Inserts a new userxusergroup record
		/// </summary>
		public bool InsertUserxUserGroup(userxusergroup uug)
		{
			return _context.Insert(uug);
		}

		/// <summary>
		/// Creates a database connection that is sustained for the life of the returned object
		/// </summary>
		public IDisposable ObtainSustainedConnection() => _context.ObtainSustainedConnection();

		/// <summary>
		/// DISTINCT collapses a folder type that the user reaches through several groups into a
		/// single row.
		/// </summary>
		private static IQuery _getUserFolderTypesQuery = 
			Select.Distinct.From<foldertype>()
				.InnerJoin<usergfoldertype>().On.Column(usergfoldertype.Columns.FOLDERTYPENUM).Equals.Column(foldertype.Columns.FOLDERTYPENUM)
					.InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergfoldertype.Columns.USERGROUPNUM)
				.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
				.OrderAscendingBy.Column(foldertype.Columns.FOLDERTYPENAME)
				.EndQuery;

		/// <summary>
		/// Gets all folder types that a user has access to
		/// </summary>
		public IEnumerable<foldertype> GetUserFolderTypes(long userId)
		{
			return _context.Execute(_getUserFolderTypesQuery, userId).Select(x => x.GetDataObject<foldertype>());
		}

		/// <summary>
		/// One row is returned per group and folder type pair, so a folder type shared by two of
		/// the user's groups appears twice.
		/// </summary>
		private static IQuery _getUserGroupFolderTypesQuery =
			Select.From<usergfoldertype>()
				.InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergfoldertype.Columns.USERGROUPNUM)
				.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
				.EndQuery;
		/// <summary>
		/// Gets all folder types that a user has access to
		/// </summary>
		/// <param name="userId"></param>
		public IEnumerable<AggregateDataObject> GetUserGroupFolderTypes(long userId)
		{
			return _context.Execute(_getUserGroupFolderTypesQuery, userId);
		}

		private static IQuery _getUserGroupNoteTypesQuery =
			Select.From<usergnotetype>()
				.InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergnotetype.Columns.USERGROUPNUM)
				.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
				.EndQuery;
		/// <summary>
		/// Gets all note types a user is able to view.
		/// </summary>
		public IEnumerable<AggregateDataObject> GetUserGroupNoteTypes(long userID)
		{
			return _context.Execute(_getUserGroupNoteTypesQuery, userID);
		}

		/// <summary>
		/// Returns the keysets of all the user's groups in one query. Duplicates across groups are
		/// kept.
		/// </summary>
		private static IQuery _getUserGroupKeySetsQuery =
			Select.From<usergroupkeyset>()
				.InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergroupkeyset.Columns.USERGROUPNUM)
				.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Gets all keysets for a user. If a user is in multiple user groups, all keysets for all user
		/// groups are returned. This method is included for speed when building
		/// this cache. Calling GetKeywordSetsForGroup will never contain a keyset that is not returned
		/// from this method because it could result in a query for each user group.
		/// </summary>
		public IEnumerable<AggregateDataObject> GetUserGroupKeySets(long userID)
		{
			return _context.Execute(_getUserGroupKeySetsQuery, userID);
		}

		private static IQuery _getUserDashboardPermissionsQuery =
			Select.From<dashboardprivs>()
				.InnerJoin<userxusergroup>().On.Column(dashboardprivs.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
				.Where
				.Column(userxusergroup.Columns.USERNUM).Equals.Value
				.EndQuery;
		/// <summary>
		/// Gets the users dashboard permissions that they are in
		/// </summary>
		public IEnumerable<AggregateDataObject> GetUserDashboardPermissions(long userID)
		{
			return _context.Execute(_getUserDashboardPermissionsQuery, userID);
		}


		/// <summary>
		/// Only group rows with a PRIVILEGE0 value other than 0 are returned, joined to every
		/// member of those groups.
		/// </summary>
		private static IQuery _getAllUsersDashboardPermissionsQuery =
			Select.Columns(userxusergroup.Columns.All, dashboardprivs.Columns.All).From<dashboardprivs>()
				.InnerJoin<userxusergroup>().On.Column(dashboardprivs.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
				.Where.Column(dashboardprivs.Columns.PRIVILEGE0).NotEquals.ConstantValue(0)
				.EndQuery;
		/// <summary>
		/// Gets all users dashboard permissions for users that have privilege 0 in a usergroup
		/// </summary>
		public IEnumerable<AggregateDataObject> GetAllUsersDashboardPermissions()
		{
			return _context.Execute(_getAllUsersDashboardPermissionsQuery);
		}

		/// <summary>
		/// The join matches a template either through one of the user's groups (ISGROUP 1, USERNUM
		/// holds a group number) or directly to the user (ISGROUP 0, USERNUM holds the user
		/// number).
		/// </summary>
		private static IQuery _getUserFolderNoteTypesQuery =
			Select
				.From<foldnotetmplxuser>()
					.InnerJoin<foldnotetempl>().On.Column(foldnotetmplxuser.Columns.FOLDNOTETPLNUM).Equals.Column(foldnotetempl.Columns.FOLDNOTETPLNUM)
					.InnerJoin<userxusergroup>()
						.On
						.BeginScope // group
							.Column(foldnotetmplxuser.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
								.And.Column(userxusergroup.Columns.USERNUM).Equals.Value
								.And.Column(foldnotetmplxuser.Columns.ISGROUP).Equals.ConstantValue(0x1)
							.EndScope
					.Or // Or User
						.BeginScope
							.Column(userxusergroup.Columns.USERNUM).Equals.Column(foldnotetmplxuser.Columns.USERNUM)
								.And.Column(userxusergroup.Columns.USERNUM).Equals.Value
								.And.Column(foldnotetmplxuser.Columns.ISGROUP).Equals.ConstantValue(0x0)
							.EndScope
				.OrderAscendingBy.Column(foldnotetempl.Columns.FOLDNOTETPLNAME)
			.EndQuery;
		/// <summary>
		/// Gets all folder note templates for a user
		/// </summary>
		public IEnumerable<foldnotetmplxuser> GetUserFolderNoteTypes(long userID, long userId)
		{
			// The query has two placeholders, one in the group branch and one in the user branch
			// of the join, so a user id is supplied for each.
			return _context.Execute(_getUserFolderNoteTypesQuery, userID, userId).Select(x => x.GetDataObject<foldnotetmplxuser>());
		}

		private static IQuery _getUserGroupSecKeysQuery =
			Select.From<usergroupseckeys>()
				.Where.Column(usergroupseckeys.Columns.USERGROUPNUM).Equals.Value
				.EndQuery;
		/// <summary>
		/// Gets all usergroupseckeys for a user group
		/// </summary>
		public IEnumerable<usergroupseckeys> GetUserGroupSecKeys(long usergroupId)
		{
			return _context.Execute(_getUserGroupSecKeysQuery, usergroupId).Select(x => x.GetDataObject<usergroupseckeys>());
		}

		private static IQuery _getUsergroupSecurityKeywordsForUserQuery = 
			Select.From<usergroupseckeys>()
				.InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergroupseckeys.Columns.USERGROUPNUM)
				.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
				.EndQuery;
		/// <summary>
		/// Gets usergroup security keywords for a user
		/// </summary>
		public IEnumerable<usergroupseckeys> GetUsergroupSecurityKeywordsForUser(long userID)
		{
			return _context.Execute(_getUsergroupSecurityKeywordsForUserQuery, userID).Select(x => x.GetDataObject<usergroupseckeys>());
		}

		private static IQuery _getUserSecurityKeywordsForUserQuery = 
			Select.From<useraccountseckeys>()
                .Where.Column(useraccountseckeys.Columns.USERNUM).Equals.Value
                .EndQuery;

		/// <summary>
		/// Gets all useraccountseckeys for a user
		/// </summary>
		public IEnumerable<useraccountseckeys> GetUserSecurityKeywordsForUser(long userID)
		{
			return _context.Execute(_getUserSecurityKeywordsForUserQuery, userID).Select(x => x.GetDataObject<useraccountseckeys>());
		}

		/// <summary>
		/// The result is a count, so 0 means the keyword row is absent and a value above 0 means at
		/// least one exact match exists.
		/// </summary>
		private static IQuery _checkExistingUserSecurityKeywordForUserQuery =
			Select
				 .Columns(FunctionExtensions.SQLCountOf(useraccountseckeys.Columns.KEYTYPENUM))
				 .From<useraccountseckeys>()
				 .Where.Column(useraccountseckeys.Columns.USERNUM).Equals.Value
				 .And.Column(useraccountseckeys.Columns.KEYTYPENUM).Equals.Value
				 .And.Column(useraccountseckeys.Columns.KEYVALUECHAR).Equals.Value
				 .And.Column(useraccountseckeys.Columns.SECKEYWORDFLAG).Equals.Value
				 .EndQuery;

		/// <summary>
		/// Determines if a user security keyword exists for a user
		/// </summary>
		public long CheckExistingUserSecurityKeywordForUser(long userNum, long keyTypeNum, string keyValueChar, long secKeywordFlag)
		{
			return _context.ExecuteCount(_checkExistingUserSecurityKeywordForUserQuery, userNum, keyTypeNum, keyValueChar, secKeywordFlag);
		}

		/// <summary>
		/// The result is a count, so 0 means absent and a value above 0 means present.
		/// </summary>
		private static IQuery _checkExistingUsergroupSecurityKeywordForUserGroupQuery =
			Select
				 .Columns(FunctionExtensions.SQLCountOf(usergroupseckeys.Columns.KEYTYPENUM))
				 .From<usergroupseckeys>()
				 .Where.Column(usergroupseckeys.Columns.USERGROUPNUM).Equals.Value
				 .And.Column(usergroupseckeys.Columns.KEYTYPENUM).Equals.Value
				 .And.Column(usergroupseckeys.Columns.KEYVALUECHAR).Equals.Value
				 .And.Column(usergroupseckeys.Columns.SECKEYWORDFLAG).Equals.Value
				 .EndQuery;

		/// <summary>
		/// Determines if a usergroup security keywords exists for a usergroup
		/// </summary>
		public long CheckExistingUsergroupSecurityKeywordForUserGroup(long userGroupNum, long keyTypeNum, string keyValueChar, long secKeywordFlag)
		{
			return _context.ExecuteCount(_checkExistingUsergroupSecurityKeywordForUserGroupQuery, userGroupNum, keyTypeNum, keyValueChar, secKeywordFlag);
		}
		
		/// <summary>
		/// All five columns must match exactly, so this finds one specific time-off entry rather
		/// than an overlapping one.
		/// </summary>
		private static IQuery _getUserTimeOffByUserNumStartDateWStartTimeEndDateAndWEndTimeQuery =
			Select.From<usertimeoff>()
			.Where.Column(usertimeoff.Columns.USERNUM).Equals.Value
			.And.Column(usertimeoff.Columns.STARTDATE).Equals.Value
			.And.Column(usertimeoff.Columns.WSTARTTIME).Equals.Value
			.And.Column(usertimeoff.Columns.ENDDATE).Equals.Value
			.And.Column(usertimeoff.Columns.WENDTIME).Equals.Value
			.EndQuery;
		/// <summary>
		/// Gets a usertimeoff for the user at a given start date, start time, end date and end time
		/// </summary>
		/// <param name="userNum"></param>
		/// <param name="startDate"></param>
		/// <param name="wStartTime"></param>
		/// <param name="endDate"></param>
		/// <param name="wEndTime"></param>
		public usertimeoff GetUserTimeOff(long userNum, DateTime startDate, long wStartTime, DateTime endDate, long wEndTime)
		{
			return _context.Execute(_getUserTimeOffByUserNumStartDateWStartTimeEndDateAndWEndTimeQuery, userNum, startDate, wStartTime, endDate, wEndTime)
				.FirstOrDefault()
				?.GetDataObject<usertimeoff>();
		}

		/// <summary>
		/// Inserts a new usertimeoff record
		/// </summary>
		public bool InsertUserTimeOff(usertimeoff uto)
		{
			return _context.Insert(uto);
		}

		/// <summary>
		/// All five columns must match exactly. Only that exact entry is removed.
		/// </summary>
		private static IModifierQuery _deleteUserTimeOffByUserNumStartDateWStartTimeEndDateAndWEndTimeQuery = 
			Delete<usertimeoff>.Where
			.Column(usertimeoff.Columns.USERNUM).Equals.Value
			.And.Column(usertimeoff.Columns.STARTDATE).Equals.Value
			.And.Column(usertimeoff.Columns.WSTARTTIME).Equals.Value
			.And.Column(usertimeoff.Columns.ENDDATE).Equals.Value
			.And.Column(usertimeoff.Columns.WENDTIME).Equals.Value
			.EndQuery;
		/// <summary>
		/// Deletes a user timeoff by a userNum, startDate, and wStartTime
		/// </summary>
		/// <param name="userNum"></param>
		/// <param name="startDate"></param>
		/// <param name="wStartTime"></param>
		/// <param name="endDate"></param>
		/// <param name="wEndTime"></param>
		public long DeleteUserTimeOff(long userNum, DateTime startDate, long wStartTime, DateTime endDate, long wEndTime)
		{
			// Returns the number of rows deleted. Zero means no exact match was found.
			return _context.Execute(_deleteUserTimeOffByUserNumStartDateWStartTimeEndDateAndWEndTimeQuery, userNum, startDate, wStartTime, endDate, wEndTime);
		}

		/// <summary>
		/// Sets the licenseflag2 on the olUser record to the value defined in
		/// column2Flags.
		/// </summary>
		/// <returns>The number of affected rows.</returns>
		public long SetLicenseFlag2(long column2Flags, long userID)
		{
			// Built on each call because the flag mask is inlined as a constant. SetFlag turns on
			// the bits in column2Flags and leaves the other bits of LICENSEFLAG2 as they are.
			IModifierQuery facilityMatchesUserInstitutionQuery =
				Update<useraccount>.Set
					.Column(useraccount.Columns.LICENSEFLAG2).SetFlag.ConstantValue(column2Flags)
				.Where.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;

			return _context.Execute(facilityMatchesUserInstitutionQuery, userID);
		}

		/// <summary>
		/// Clears the flags found in column2Flags on the olUser record
		/// </summary>
		/// <returns>The number of affected rows.</returns>
		public long ClearLicenseFlag2(long column2Flags, long userID)
		{
			// Built on each call because the mask is inlined. ClearFlag turns off only the bits in
			// column2Flags.
			IModifierQuery facilityNotMatchesUserInstitutionQuery =
				Update<useraccount>.Set
					.Column(useraccount.Columns.LICENSEFLAG2).ClearFlag.ConstantValue(column2Flags)
				.Where.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;

			return _context.Execute(facilityNotMatchesUserInstitutionQuery, userID);
		}

		/// <summary>
		/// Counts deficiencies assigned to the user whose status is completed, pending, rejected or
		/// intermediate pending. Any other status is not counted.
		/// </summary>
		private static IQuery _getDocDeficiencyByPhysAssignedNumAndDfcyStatusQuery =
			Select.From<docdeficiency>()
			.Where.Column(docdeficiency.Columns.PHYSASSIGNEDNUM).Equals.Value
			.And
			.BeginScope
				.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(USER_DEFSTATUS_COMPLETED)
				.Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(USER_DEFSTATUS_PENDING)
				.Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(USER_DEFSTATUS_REJECTED)
				.Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(USER_DEFSTATUS_INTERMEDIATEPENDING)
				.EndScope
			.EndQuery;
		/// <summary>
		/// Gets the count of how many deficiencies are associated with the user
		/// </summary>
		public long GetDocDeficiencyCount(long userID)
		{
			return _context.ExecuteCount(_getDocDeficiencyByPhysAssignedNumAndDfcyStatusQuery, userID);
		}

		private static IQuery _getChartDeficiencyByPhysAssignedNumAndDfcyStatusQuery =
			Select.From<chartdeficiency>()
			.Where.Column(chartdeficiency.Columns.PHYSASSIGNEDNUM).Equals.Value
			.And
			.BeginScope
				.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(USER_DEFSTATUS_COMPLETED)
				.Or.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(USER_DEFSTATUS_PENDING)
				.Or.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(USER_DEFSTATUS_REJECTED)
				.Or.Column(chartdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(USER_DEFSTATUS_INTERMEDIATEPENDING)
				.EndScope
			.EndQuery;
		/// <summary>
		/// Gets the count of how many chart deficiencies are associated with the user
		/// </summary>
		public long GetChartDeficiencyCount(long userID)
		{
			return _context.ExecuteCount(_getChartDeficiencyByPhysAssignedNumAndDfcyStatusQuery, userID);
		}

		/// <summary>
		/// Counts only the pending deficiencies where the user is the RESASSIGNEDNUM.
		/// </summary>
		private static IQuery _getDocDeficiencyByReAssignedNumAndDfcyStatusQuery =
			Select.From<docdeficiency>()
			.Where.Column(docdeficiency.Columns.RESASSIGNEDNUM).Equals.Value
			.And.Column(docdeficiency.Columns.DFCYSTATUS).Equals.ConstantValue(USER_DEFSTATUS_PENDING)
			.EndQuery;

		/// <summary>
		/// Gets the count of how many reassigned pending deficiencies a user has assigned
		/// </summary>
		public long GetDocDeficiencyPendingStatusCount(long userID)
		{
			return _context.ExecuteCount(_getDocDeficiencyByReAssignedNumAndDfcyStatusQuery, userID);
		}

		/// <summary>
		/// Users whose type is USERTYPE_EXTERNAL are excluded, so such users get null here even if
		/// a physicianinfo row exists.
		/// </summary>
		private static IQuery _getPhysicianByUserID =
			Select.Columns(useraccount.Columns.All, physicianinfo.Columns.All)
			.From<physicianinfo>()
			.InnerJoin<useraccount>().On.Column(physicianinfo.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
			.Where.Column(physicianinfo.Columns.USERNUM).Equals.Value
			.And.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(USERTYPE_EXTERNAL)
			.EndQuery;
		/// <summary>
		/// Gets physician info for a user
		/// </summary>
		public AggregateDataObject GetPhysicianByUserID(long userID)
		{
			// Returns the raw aggregate because the row spans two tables. Null is returned when
			// nothing matches.
			return _context.Execute(_getPhysicianByUserID, userID).FirstOrDefault();
		}

		private static IQuery _getUseRelationshipByUserNumAndRelatedUserQuery =
			Select.From<userrelationship>()
			.Where.Column(userrelationship.Columns.USERNUM).Equals.Value
			.Or.Column(userrelationship.Columns.RELATEDUSER).Equals.Value
			.EndQuery;
		/// <summary>
		/// Gets the count of how many userrelationships are there with this user
		/// </summary>
		public long GetUserRelationshipCount(long userID)
		{
			// The same id is passed twice because the query matches the user on either side of a
			// relationship.
			return _context.ExecuteCount(_getUseRelationshipByUserNumAndRelatedUserQuery, userID, userID);
		}

		private static IQuery _getUserSignatureForUser =
			Select.From<usersignature>()
			.Where.Column(usersignature.Columns.USERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Gets the usersignature record for a specified user
		/// </summary>
		/// <param name="userID"></param>
		public usersignature GetUserSignatureForUser(long userID)
		{
			// Only the first signature row is returned. Null is returned when none exists.
			return _context.Execute(_getUserSignatureForUser, userID).FirstOrDefault()?.GetDataObject<usersignature>();
		}
		
		/// <summary>
		/// Deletes a record from lcstatexuser table
		/// </summary>
		public long DeleteLcStateXUser(lcstatexuser statexuser)
		{
			return _context.Delete(statexuser);
		}

		/// <summary>
		/// Deletes a record from usersignature table
		/// </summary>
		public long DeleteUserSignature(usersignature userSignature)
		{
			return _context.Delete(userSignature);
		}
		
		private static IQuery _memberUserQuery =
			Select.Columns(lcstate.Columns.All, lcstatexuser.Columns.All).From<lcstatexuser>()
				.InnerJoin<lcstate>().On.Column(lcstatexuser.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
				.Where.Column(lcstatexuser.Columns.USERNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Gets all lcstates and lcstatexuser for the user who is a member
		/// </summary>
		/// <param name="userID"></param>
		public IEnumerable<AggregateDataObject> GetMemberUser(long userID)
		{
			return _context.Execute(_memberUserQuery, userID);
		}

		/// <summary>
		/// The column is referenced through useraccount.Columns but is applied to userxusergroup by
		/// the name USERNUM.
		/// </summary>
		private static IModifierQuery _deleteUserXUserGroup =
			Delete<userxusergroup>.Where
			.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Deletes all userxusergroup for the user
		/// </summary>
		/// <param name="userID"></param>
		public long DeleteUserXUserGroup(long userID)
		{
			return _context.Execute(_deleteUserXUserGroup, userID);
		}

		private static IModifierQuery _deleteUserAccountMail =
			Delete<useraccountmail>.Where
			.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Deletes from UseAccountMail table
		/// </summary>
		/// <param name="userID"></param>
		public long DeleteUserAccountMail(long userID)
		{
			return _context.Execute(_deleteUserAccountMail, userID);
		}

		private static IModifierQuery _deleteItemLcxUser =
			Delete<itemlcxuser>.Where
			.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Deletes from item life cycle x user table
		/// </summary>
		/// <param name="userID"></param>
		public long DeleteItemLcxUser(long userID)
		{
			return _context.Execute(_deleteItemLcxUser, userID);
		}

		/// <summary>
		/// Only rows with ASSIGNMENTTYPE 1 are removed, and the user id is matched against
		/// ASSIGNMENTNUM.
		/// </summary>
		private static IModifierQuery _deleteWorkItemLcxAssignment =
			Delete<workitemlcxassignment>.Where
			.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM).Equals.Value
			.And.Column(workitemlcxassignment.Columns.ASSIGNMENTTYPE).Equals.ConstantValue(1)
			.EndQuery;
		/// <summary>
		/// Deletes from work item life cyele x assignment table
		/// </summary>
		/// <param name="userID"></param>
		public long DeleteWorkItemLcxAssignment(long userID)
		{
			return _context.Execute(_deleteWorkItemLcxAssignment, userID);
		}

		private static IModifierQuery _deleteWorkItemLastOwner =
			Delete<workitemlastowner>.Where
			.Column(workitemlastowner.Columns.OWNERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Deletes from work item last owner table
		/// </summary>
		/// <param name="userID"></param>
		public long DeleteWorkItemLastOwner(long userID)
		{
			return _context.Execute(_deleteWorkItemLastOwner, userID);
		}

		private static IModifierQuery _deletePhysMedGroupxUser =
			Delete<physmedgroupxuser>.Where
			.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Deletes from physician med group x user table
		/// </summary>
		/// <param name="userID"></param>
		public long DeletePhysMedGroupxUser(long userID)
		{
			return _context.Execute(_deletePhysMedGroupxUser, userID);
		}

		private static IModifierQuery _deleteUserXRole =
			Delete<userxrole>.Where
			.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Deletes from user x role table
		/// </summary>
		/// <param name="userID"></param>
		public long DeleteUserXRole(long userID)
		{
			return _context.Execute(_deleteUserXRole, userID);
		}

		private static IModifierQuery _deleteUserCalendar =
			Delete<usercalendar>.Where
			.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Deletes from user calendar table
		/// </summary>
		/// <param name="userID"></param>
		public long DeleteUserCalendar(long userID)
		{
			return _context.Execute(_deleteUserCalendar, userID);
		}

		/// <summary>
		/// Removes every time-off row for the user, unlike the five-key overload.
		/// </summary>
		private static IModifierQuery _deleteUserTimeOff =
			Delete<usertimeoff>.Where
			.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Deletes from user time off table
		/// </summary>
		/// <param name="userID"></param>
		public long DeleteUserTimeOff(long userID)
		{
			return _context.Execute(_deleteUserTimeOff, userID);
		}

		private static IQuery _getUserSignatureQuery =
			Select.From<usersignature>()
			.Where.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Gets a user's current signature, if any exists
		/// </summary>
		public usersignature GetUserSignature(long userID)
		{
			return _context.Execute(_getUserSignatureQuery, userID).FirstOrDefault()?.GetDataObject<usersignature>();
		}

		private static IQuery _getProductSoldQuery =
			Select.From<productsold>()
			.Where.Column(productsold.Columns.PRODUCTTYPE).Equals.Value
			.EndQuery;
		/// <summary>
		/// Gets product sold table for a given product type
		/// </summary>
		/// <param name="productType"></param>
		public productsold GetProductSold(long productType)
		{
			// Only the first row for the product type is used. Null is returned when none exists.
			return _context.Execute(_getProductSoldQuery, productType).FirstOrDefault()?.GetDataObject<productsold>();
		}

		/// <summary>
		/// Moves every item lifecycle row from userID to assignedUser. The SET value is bound first
		/// and the WHERE value second.
		/// </summary>
		private static IModifierQuery _updateItemLc =
			Update<itemlc>.Set
			.Column(itemlc.Columns.ASSIGNEDTOUSER).Equals.Value
			.Where.Column(itemlc.Columns.ASSIGNEDTOUSER).Equals.Value
			.EndQuery;
		/// <summary>
		/// Updates the assigend to user column in an item life cycle
		/// </summary>
		public long UpdateItemLc(long assignedUser, long userID)
		{
			// The argument order follows the query: the new owner, then the current owner.
			return _context.Execute(_updateItemLc, assignedUser, userID);
		}
		
		/// <summary>
		/// Sets the licenseflag on the olUser record to the value defined in
		/// column1Flags.
		/// </summary>
		/// <returns>The number of affected rows.</returns>
		public long SetLicenseFlag(long column1Flags, long userID)
		{
			// Built on each call because the mask is inlined. The bits in column1Flags are turned
			// on in LICENSEFLAG.
			IModifierQuery facilityMatchesUserInstitutionQuery =
				Update<useraccount>.Set
				.Column(useraccount.Columns.LICENSEFLAG).SetFlag.ConstantValue(column1Flags)
				.Where.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;

			return _context.Execute(facilityMatchesUserInstitutionQuery, userID);
		}

		/// <summary>
		/// Clears the flags found in column1Flags on the olUser record
		/// </summary>
		/// <returns>The number of affected rows.</returns>
		public long ClearLicenseFlag(long column1Flags, long userID)
		{
			// Built on each call because the mask is inlined. Only the bits in column1Flags are
			// turned off in LICENSEFLAG.
			IModifierQuery facilityNotMatchesUserInstitutionQuery =
				Update<useraccount>.Set
				.Column(useraccount.Columns.LICENSEFLAG).ClearFlag.ConstantValue(column1Flags)
				.Where.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;

			return _context.Execute(facilityNotMatchesUserInstitutionQuery, userID);
		}

		/// <summary>
		/// Update the useraccount table.
		/// </summary>
		public long UpdateUserAccount(useraccount user)
		{
			return _context.Update(user);
		}
		
		/// <summary>
		/// Updates the product sold table.
		/// </summary>
		/// <param name="productSold"></param>
		public long UpdateProductSold(productsold productSold)
		{
			return _context.Update(productSold);
		}

		private static IQuery _getUsergroupSecurityKeywordsQuery =
		Select
			.From<usergroupseckeys>()
			.OrderAscendingBy.Column(usergroupseckeys.Columns.USERGROUPNUM)
			.EndQuery;
		/// <summary>
		/// Gets all security keywords assigned to user groups
		/// </summary>
		public IEnumerable<usergroupseckeys> GetUsergroupSecurityKeywords()
		{
			return _context.Execute(_getUsergroupSecurityKeywordsQuery).Select(x => x.GetDataObject<usergroupseckeys>());
		}

		/// <summary>
		/// The column is referenced through usertimeoff.Columns but is matched by the name USERNUM
		/// on userxcustomquery.
		/// </summary>
		private static IModifierQuery _deleteUserxCustomQuery =
			Delete<userxcustomquery>.Where
			.Column(usertimeoff.Columns.USERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Deletes from user x custom query table
		/// </summary>
		/// <param name="userNum"></param>
		public long DeleteUserxCustomQuery(long userNum)
		{
			return _context.Execute(_deleteUserxCustomQuery, userNum);
		}

		/// <summary>
		/// Inserts a new userxcustomquery record
		/// </summary>
		/// <param name="userxCustomQuery"></param>
		public bool InsertUserxCustomQuery(userxcustomquery userxCustomQuery)
		{
			return _context.Insert(userxCustomQuery);
		}

		/// <summary>
		/// Inserts a new record into usercheckout table
		/// </summary>
		public bool InsertUserCheckOut(usercheckout userCheckOut)
		{
			return _context.Insert(userCheckOut);
		}

		/// <summary>
		/// Declared with the typed interface, so Execute needs the cast to IModifierQuery below.
		/// </summary>
		private static IModifierQuery<usercheckout> _deleteUserCheckout =
			Delete<usercheckout>.Where
			.Column(usercheckout.Columns.USERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Deletes a timeout exception for a user from the server a user is logged in at
		/// </summary>
		/// <param name="userNum">User number.</param>
		public long DeleteUserCheckout(long userNum)
		{
			// The cast selects the non-generic Execute overload that returns a row count.
			return _context.Execute((IModifierQuery)_deleteUserCheckout, userNum);
		}

		private static IQuery _getUserCheckOutByUserNum =
			Select.From<usercheckout>()
			.Where.Column(usercheckout.Columns.USERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Gets the usercheckout record for a user. If the user doesn't have a usercheckout record,
		/// null is returned.
		/// </summary>
		/// <param name="userNum">The user number of the user to get the timeout message for.</param>
		public usercheckout GetUserCheckOutByUserNum(long userNum)
		{
			// Null is returned when the user has no checkout row. When there are several, only the
			// first is used.
			return _context.Execute(_getUserCheckOutByUserNum, userNum).FirstOrDefault()?.GetDataObject<usercheckout>();
		}

		private static IQuery _getUserGCustomQueriesQuery =
		Select.From<usergcustomquery>()
			.InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergcustomquery.Columns.USERGROUPNUM)
			.InnerJoin<useraccount>().On.Column(useraccount.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM)
			.Where.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Gets the user's custom queries
		/// </summary>
		public IEnumerable<usergcustomquery> GetUserGCustomQueriesQuery(long userNum)
		{
			return _context.Execute(_getUserGCustomQueriesQuery, userNum).Select(x => x.GetDataObject<usergcustomquery>());
		}

		private static IQuery _getUserCustomQueryIDsOrderBySeqNumQuery = 
			Select.From<userxcustomquery>()
			.Where.Column(userxcustomquery.Columns.USERNUM).Equals.Value
			.OrderAscendingBy.Column(userxcustomquery.Columns.SEQNUM)
			.EndQuery;
		/// <summary>
		/// Gets all user x dashboard custom queries based on a user num
		/// </summary>
		/// <param name="userNum"></param>
		public IEnumerable<userxcustomquery> GetUserXCustomQueryIDsOrderBySeqNum(long userNum)
		{
			return _context.Execute(_getUserCustomQueryIDsOrderBySeqNumQuery, userNum).Select(x => x.GetDataObject<userxcustomquery>());
		}

		/// <summary>
		/// Deletes the user's entire custom query sequence. It is usually followed by the bulk
		/// insert to write a new order.
		/// </summary>
		private static IModifierQuery _deleteUserCustomQuerySeq = 
			Delete<userxcustomquery>.Where
			.Column(userxcustomquery.Columns.USERNUM).Equals.Value
			.EndQuery;
		/// <summary>
		/// Deletes all of user x custom query
		/// </summary>
		/// <param name="userNum"></param>
		public long DeleteUserCustomQuerySeq(long userNum)
		{
			return _context.Execute(_deleteUserCustomQuerySeq, userNum);
		}

		/// <summary>
		/// Bulk Inserts
		/// </summary>
		/// <param name="uxCqList"></param>
		public bool InsertUserXCustomQuery(IEnumerable<userxcustomquery> uxCqList)
		{
			// Inserts all records in one bulk call. The boolean result is passed on from the
			// context.
			return _context.BulkInsert(uxCqList);
		}

		/// <summary>
		/// DISTINCT prevents duplicates when several of the user's groups grant the same action.
		/// The results are ordered by SEQNUM.
		/// </summary>
		private static IQuery _systemactionsByUserIDQuery =
			Select.Distinct.From<systemactions>()
				.InnerJoin<usergsystemactions>().On.Column(systemactions.Columns.SYSACTIONNUM).Equals.Column(usergsystemactions.Columns.SYSACTIONNUM)
				.InnerJoin<userxusergroup>().On.Column(usergsystemactions.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM)
				.InnerJoin<useraccount>().On.Column(userxusergroup.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
				.Where.Column(useraccount.Columns.USERNUM).Equals.Value
				.OrderAscendingBy.Column(systemactions.Columns.SEQNUM)
				.EndQuery;
		/// <summary>
		/// Gets all rows in systemactions table for usergroups that a user is in
		/// </summary>
		/// <param name="userNum"></param>
		public IEnumerable<systemactions> GetSystemactionsByUserIDQuery(long userNum)
		{
			return _context.Execute(_systemactionsByUserIDQuery, userNum).Select(x => x.GetDataObject<systemactions>());
		}



		/// <summary>
		/// Users of the given institution, or of the institution equal to level2SuperUser, who
		/// belong to a group that has the folder type. The folder type number is bound first, in
		/// the join, and the institution second, in the WHERE.
		/// </summary>
		private static IQuery _superuserGetUsersByInstForFolderTypeViewing =
			Select.Columns(usergfoldertype.Columns.PRIVOVERRIDES, usergroup.Columns.USERPRIVILEGE0, useraccount.Columns.All)
				.From<useraccount>()
				.InnerJoin<userxusergroup>().On.Column(useraccount.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM)
				.InnerJoin<usergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergroup.Columns.USERGROUPNUM)
				.InnerJoin<usergfoldertype>().On.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(usergfoldertype.Columns.USERGROUPNUM)
				.And.Column(usergfoldertype.Columns.FOLDERTYPENUM).Equals.Value
				.Where
				.Column(useraccount.Columns.INSTITUTION).Equals.Value
					.Or.Column(useraccount.Columns.INSTITUTION).Equals.ConstantValue(level2SuperUser)
				.EndQuery;
		
		/// <summary>
		/// Same query without the level2SuperUser branch. The binding order is still folder type
		/// first, then institution.
		/// </summary>
		private static IQuery _getUsersByInstForFolderTypeViewing =
			Select.Columns(usergfoldertype.Columns.PRIVOVERRIDES, usergroup.Columns.USERPRIVILEGE0, useraccount.Columns.All)
				.From<useraccount>()
				.InnerJoin<userxusergroup>().On.Column(useraccount.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM)
				.InnerJoin<usergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergroup.Columns.USERGROUPNUM)
				.InnerJoin<usergfoldertype>().On.Column(usergroup.Columns.USERGROUPNUM).Equals.Column(usergfoldertype.Columns.USERGROUPNUM)
				.And.Column(usergfoldertype.Columns.FOLDERTYPENUM).Equals.Value
				.Where
				.Column(useraccount.Columns.INSTITUTION).Equals.Value
				.EndQuery;
		/// <summary>
		/// Superusers overload: Gets users w/ VIEWING enabled for documents of the folder type (including privilege overrides), instposition
		/// is 0 so super user has access to all instances
		/// </summary>
		public IEnumerable<AggregateDataObject> GetUsersByInstForFolderTypeViewingAndSuperUser(long folderTypeID, long institutionID)
		{
			return _context.Execute(_superuserGetUsersByInstForFolderTypeViewing, folderTypeID, institutionID);
		}

		/// <summary>
		/// Gets users w/ VIEWING enabled for documents of the folder type (including privilege overrides), instposition 
		/// is 0 because the function we call is only called for non-institutioned base users
		/// </summary>
		public IEnumerable<AggregateDataObject> GetUsersByInstForFolderTypeViewing(long folderTypeID, long institutionID)
		{
			return _context.Execute(_getUsersByInstForFolderTypeViewing, folderTypeID, institutionID);
		}

		/// <summary>
		/// Returns usergroup certificates based off of a list of usergroups. This method
		/// decreases the amount of database trips to the database instead calling for
		/// each GetUserCertificates(userGroupId) since we can call for a list of usergroups
		/// instead
		/// </summary>
		public IEnumerable<usergroupcertificates> GetUserGroupCerts(IEnumerable<long> userGroupIds)
		{
			// The query is built per call because the number of group ids is only known at run
			// time.
			if (!userGroupIds.Any())
			{
				return Enumerable.Empty<usergroupcertificates>();
			}
			var queryBuilder = new DynamicQuery();
			queryBuilder.Add(Meldanix.Data.DynamicQuery.Select.From<usergroupcertificates>().End);
			// One OR clause is added per id, so a list of n group ids gives a WHERE with n
			// alternatives, all fetched in a single round trip.
			foreach (long userGroupId in userGroupIds)
			{
				// Each group id is inlined as a constant and joined with OR, so the query text
				// changes with the list and cannot be one of the static prebuilt queries.
				queryBuilder.Add(Where.Column(usergroupcertificates.Columns.USERGROUPNUM).Equals.ConstantValue(userGroupId).End, Connector.Or);
			}

			IQuery query = queryBuilder.Compile();
			return _context.Execute(query).Select(x => x.GetDataObject<usergroupcertificates>());
		}
		
		private static IQuery _getUserMailInfoByIDQuery =
			Select.From<useraccountmail>()
				.Where.Column(useraccountmail.Columns.USERNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Gets the user's account mail for a user
		/// </summary>
		public useraccountmail GetUserMailInfoByID(long userID)
		{
			return _context.Execute(_getUserMailInfoByIDQuery, userID).FirstOrDefault()?.GetDataObject<useraccountmail>();
		}

		/// <summary>
		/// The USERNUM above 0 filter leaves out user 0.
		/// </summary>
		private static IQuery _getAllUserMailInfoQuery =
			Select.From<useraccountmail>()
				.Where.Column(useraccountmail.Columns.USERNUM).GreaterThan.ConstantValue(0)
				.OrderAscendingBy.Column(useraccountmail.Columns.USERNUM)
					.EndQuery;

		/// <summary>
		/// Gets all of the useraccountmail for users who are not superusers
		/// </summary>
		public IEnumerable<useraccountmail> GetAllUserMailInfo()
		{
			return _context.Execute(_getAllUserMailInfoQuery).Select(x => x.GetDataObject<useraccountmail>());
		}

		/// <summary>
		/// Removes the user's keywords whose flag is one of five given values. All five
		/// placeholders must be supplied; repeating a value narrows the set.
		/// </summary>
		private static IModifierQuery _deleteAllUserSecurityKeywordsQueryOfType =
			Delete<useraccountseckeys>
				.Where.Column(useraccountseckeys.Columns.USERNUM).Equals.Value
				.And
				.BeginScope
					.Column(useraccountseckeys.Columns.SECKEYWORDFLAG).Equals.Value
					.Or.Column(useraccountseckeys.Columns.SECKEYWORDFLAG).Equals.Value
					.Or.Column(useraccountseckeys.Columns.SECKEYWORDFLAG).Equals.Value
					.Or.Column(useraccountseckeys.Columns.SECKEYWORDFLAG).Equals.Value
					.Or.Column(useraccountseckeys.Columns.SECKEYWORDFLAG).Equals.Value
					.EndScope
			.EndQuery;

		private static IModifierQuery _deleteAllUserSecurityKeywordsQuery =
			Delete<useraccountseckeys>
				.Where.Column(useraccountseckeys.Columns.USERNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Removes all user security keywords based on type
		/// </summary>
		public long DeleteAllUserSecurityKeywordsOfType(long userID, long secKeyRetEqual, long secKeyRetNotEqual, long secKeyRetUser, long secKeyRetUserEqual, long secKeyRetUserNotEqual)
		{
			// The five flag values fill the OR list in the order given.
			return _context.Execute(_deleteAllUserSecurityKeywordsQueryOfType, userID, secKeyRetEqual, secKeyRetNotEqual, secKeyRetUser, secKeyRetUserEqual, secKeyRetUserNotEqual);
		}

		/// <summary>
		/// Removes all user security keywords
		/// </summary>
		public long DeleteAllUserSecurityKeywords(long userID)
		{
			return _context.Execute(_deleteAllUserSecurityKeywordsQuery, userID);
		}

		/// <summary>
		/// Same as the user version, but it works on group keywords. The flag column is referenced
		/// through useraccountseckeys.
		/// </summary>
		private static IModifierQuery _deleteAllUsergroupSecurityKeywordsQueryOfType =
			Delete<usergroupseckeys>
				.Where.Column(usergroupseckeys.Columns.USERGROUPNUM).Equals.Value
				.And
				.BeginScope
					.Column(useraccountseckeys.Columns.SECKEYWORDFLAG).Equals.Value
					.Or.Column(useraccountseckeys.Columns.SECKEYWORDFLAG).Equals.Value
					.Or.Column(useraccountseckeys.Columns.SECKEYWORDFLAG).Equals.Value
					.Or.Column(useraccountseckeys.Columns.SECKEYWORDFLAG).Equals.Value
					.Or.Column(useraccountseckeys.Columns.SECKEYWORDFLAG).Equals.Value
					.EndScope
				.EndQuery;

		private static IModifierQuery _deleteAllUsergroupSecurityKeywordsQuery =
			Delete<usergroupseckeys>
				.Where.Column(usergroupseckeys.Columns.USERGROUPNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Removes all user group security keywords based on type
		/// </summary>
		public long DeleteAllUserGroupSecurityKeywordsOfType(long usergroupID, long secKeyRetEqual, long secKeyRetNotEqual, long secKeyRetUser, long secKeyRetUserEqual, long secKeyRetUserNotEqual)
		{
			// The five flag values fill the OR list in the order given.
			return _context.Execute(_deleteAllUsergroupSecurityKeywordsQueryOfType, usergroupID, secKeyRetEqual, secKeyRetNotEqual, secKeyRetUser, secKeyRetUserEqual, secKeyRetUserNotEqual);
		}

		/// <summary>
		/// Removes all user group security keywords
		/// </summary>
		public long DeleteAllUserGroupSecurityKeywords(long usergroupID)
		{
			return _context.Execute(_deleteAllUsergroupSecurityKeywordsQuery, usergroupID);
		}

		private static IModifierQuery _deleteUserSecurityKeywordQuery =
			Delete<useraccountseckeys>
				.Where.Column(useraccountseckeys.Columns.USERNUM).Equals.Value
				.And.Column(useraccountseckeys.Columns.KEYTYPENUM).Equals.Value
				.And.Column(useraccountseckeys.Columns.KEYVALUECHAR).Equals.Value
				.And.Column(useraccountseckeys.Columns.SECKEYWORDFLAG).Equals.Value
			.EndQuery;

		/// <summary>
		/// Removes one user security keyword, matched as CheckExistingUserSecurityKeywordForUser matches it
		/// </summary>
		public long DeleteUserSecurityKeyword(long userNum, long keyTypeNum, string keyValueChar, long secKeywordFlag)
		{
			return _context.Execute(_deleteUserSecurityKeywordQuery, userNum, keyTypeNum, keyValueChar, secKeywordFlag);
		}

		private static IModifierQuery _deleteUsergroupSecurityKeywordQuery =
			Delete<usergroupseckeys>
				.Where.Column(usergroupseckeys.Columns.USERGROUPNUM).Equals.Value
				.And.Column(usergroupseckeys.Columns.KEYTYPENUM).Equals.Value
				.And.Column(usergroupseckeys.Columns.KEYVALUECHAR).Equals.Value
				.And.Column(usergroupseckeys.Columns.SECKEYWORDFLAG).Equals.Value
			.EndQuery;

		/// <summary>
		/// Removes one user group security keyword, matched as CheckExistingUsergroupSecurityKeywordForUserGroup matches it
		/// </summary>
		public long DeleteUsergroupSecurityKeyword(long userGroupNum, long keyTypeNum, string keyValueChar, long secKeywordFlag)
		{
			return _context.Execute(_deleteUsergroupSecurityKeywordQuery, userGroupNum, keyTypeNum, keyValueChar, secKeywordFlag);
		}

		/// <summary>
		/// Matches on the flag as well as key type, group and value. _deleteUserGroupSecKeys
		/// ignores the flag and removes every flag variant.
		/// </summary>
		private static IModifierQuery _deleteUserGroupSecKeysByUserName =
			Delete<usergroupseckeys>
				.Where.Column(usergroupseckeys.Columns.KEYTYPENUM).Equals.Value
				.And.Column(usergroupseckeys.Columns.USERGROUPNUM).Equals.Value
				.And.Column(usergroupseckeys.Columns.KEYVALUECHAR).Equals.Value
				.And.Column(usergroupseckeys.Columns.SECKEYWORDFLAG).Equals.Value
			.EndQuery;

		/// <summary>
		/// Deletes a usergroupseckeys
		/// </summary>
		public long DeleteUserGroupSecKeysByUserName(long keywordTypeID, long objectID, string keyValue, long flag)
		{
			return _context.Execute(_deleteUserGroupSecKeysByUserName, keywordTypeID, objectID, keyValue, flag);
		}

		/// <summary>
		/// Without the flag filter, every row for this key type, group and value is deleted.
		/// </summary>
		private static IModifierQuery _deleteUserGroupSecKeys =
			Delete<usergroupseckeys>
				.Where.Column(usergroupseckeys.Columns.KEYTYPENUM).Equals.Value
				.And.Column(usergroupseckeys.Columns.USERGROUPNUM).Equals.Value
				.And.Column(usergroupseckeys.Columns.KEYVALUECHAR).Equals.Value
			.EndQuery;

		/// <summary>
		/// Deletes a usergroupseckeys
		/// </summary>
		public long DeleteUserGroupSecKeys(long keywordTypeID, long objectID, string keyValue)
		{
			return _context.Execute(_deleteUserGroupSecKeys, keywordTypeID, objectID, keyValue);
		}

		/// <summary>
		/// Matches on the flag as well. _deleteUserAccountSecKeys deletes across all flags.
		/// </summary>
		private static IModifierQuery _deleteUserAccountSecKeysByUserName =
			Delete<useraccountseckeys>
				.Where.Column(useraccountseckeys.Columns.KEYTYPENUM).Equals.Value
				.And.Column(useraccountseckeys.Columns.USERNUM).Equals.Value
				.And.Column(useraccountseckeys.Columns.KEYVALUECHAR).Equals.Value
				.And.Column(useraccountseckeys.Columns.SECKEYWORDFLAG).Equals.Value
			.EndQuery;

		/// <summary>
		/// Deletes a useraccountseckeys
		/// </summary>
		public long DeleteUserAccountSecKeysByUserName(long keywordTypeID, long objectID, string keyValue, long flag)
		{
			return _context.Execute(_deleteUserAccountSecKeysByUserName, keywordTypeID, objectID, keyValue, flag);
		}

		private static IModifierQuery _deleteUserAccountSecKeys =
			Delete<useraccountseckeys>
				.Where.Column(useraccountseckeys.Columns.KEYTYPENUM).Equals.Value
				.And.Column(useraccountseckeys.Columns.USERNUM).Equals.Value
				.And.Column(useraccountseckeys.Columns.KEYVALUECHAR).Equals.Value
			.EndQuery;

		/// <summary>
		/// Deletes a useraccountseckeys
		/// </summary>
		public long DeleteUserAccountSecKeys(long keywordTypeID, long objectID, string keyValue)
		{
			return _context.Execute(_deleteUserAccountSecKeys, keywordTypeID, objectID, keyValue);
		}
	}
}
