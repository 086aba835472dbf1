/*
 * Looks up the users assigned to one work item in a queue by three routes: directly by user,
 * through user-group membership, or through role membership. Each public method checks its
 * arguments, runs its prebuilt static query on a new database context for the named data source,
 * and passes the joined rows to a shared helper. The helper turns each row's user number into a
 * user info from the cached provider. It keeps each user once and skips numbers the provider does
 * not resolve. The class is registered as a singleton and holds only the provider and the static
 * queries.
 */
using System.Collections.Generic;
using Meldanix.Data;
using Schema = FenteLor;
using Meldanix.Data.StaticQuery;
using Meldanix.Common.Core;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;
using UserQueryClassifier = Meldanix.UserType;

namespace Meldanix.Workflow.Core.Data; 

[DependencyInjected(ServiceLifetime.Singleton, typeof(IUnityQueueDataAccess))]
internal class UnityQueueDataAccess : DataAccessBase, IUnityQueueDataAccess {
	
	/// <summary>
	/// The four Value placeholders are filled by position from the arguments given to Execute:
	/// state number, content number, content class number, then content type. Callers therefore
	/// pass the queue ID as the STATENUM value. Accounts whose USERTYPE equals the aliased reader
	/// classifier constant are left out.
	/// </summary>
	private static readonly IQuery _getUsersAssignedToItemInLoadBalancedUnityQueueByUser =
		Select.From<useraccount>().InnerJoin<workitemlcxassignment>()
			.On.Column(useraccount.Columns.USERNUM).Equals.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM)
			.Where.Column(workitemlcxassignment.Columns.STATENUM).Equals.Value
			.And.Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
			.And.Column(workitemlcxassignment.Columns.CONTENTCLASSNUM).Equals.Value
			.And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
			.And.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserQueryClassifier.readerqueryclassifier)
			.EndQuery;

	/// <summary>
	/// Applies the same filters as the by-user query, but matches the assignment number to a group
	/// the user belongs to. A user in several matching groups therefore comes back as several rows.
	/// </summary>
	private static readonly IQuery _getUsersAssignedToItemInLoadBalancedUnityQueueByUserGroup =
		Select.From<useraccount>().InnerJoin<userxusergroup>()
			.On.Column(useraccount.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM)
			.InnerJoin<workitemlcxassignment>().On.Column(userxusergroup.Columns.USERGROUPNUM)
			.Equals.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM)
			.Where.Column(workitemlcxassignment.Columns.STATENUM).Equals.Value
			.And.Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
			.And.Column(workitemlcxassignment.Columns.CONTENTCLASSNUM).Equals.Value
			.And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
			.And.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserQueryClassifier.readerqueryclassifier)
			.EndQuery;

	/// <summary>
	/// Matches the assignment number to a role the user holds. As with the group query, one user
	/// can appear in more than one row.
	/// </summary>
	private static readonly IQuery _getUsersAssignedToItemInLoadBalancedUnityQueueByRole =
		Select.From<useraccount>().InnerJoin<userxrole>().On.Column(useraccount.Columns.USERNUM).Equals
			.Column(userxrole.Columns.USERNUM)
			.InnerJoin<workitemlcxassignment>().On.Column(userxrole.Columns.ROLENUM).Equals
			.Column(workitemlcxassignment.Columns.ASSIGNMENTNUM)
			.Where.Column(workitemlcxassignment.Columns.STATENUM).Equals.Value
			.And.Column(workitemlcxassignment.Columns.CONTENTNUM).Equals.Value
			.And.Column(workitemlcxassignment.Columns.CONTENTCLASSNUM).Equals.Value
			.And.Column(workitemlcxassignment.Columns.WFCONTENTTYPE).Equals.Value
			.And.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserQueryClassifier.readerqueryclassifier)
			.EndQuery;

	private readonly ICachedUserInfoProvider _cachedUserInfoProvider;

	public UnityQueueDataAccess(ICachedUserInfoProvider cachedUserInfoProvider) {
		Guard.VerifyArgumentNotNull(cachedUserInfoProvider, nameof(cachedUserInfoProvider));

		_cachedUserInfoProvider = cachedUserInfoProvider;
	}

	#region IUnityQueueDataAccess Members

	/// <summary>
	/// The order of the arguments passed to Execute must match the order of the placeholders in the
	/// query. queueID is checked to be above zero and workItemID only to be nonzero.
	/// workItemClassID is not checked.
	/// </summary>
	public ICoreObjectList<IUserInfo> GetUsersAssignedToItemInLoadBalancedUnityQueueByUser(string dataSourceName,
		long queueID, long workItemID, long workItemClassID, WorkItemType workItemType) {
		Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
		Guard.VerifyArgumentGreaterThanZero(queueID, nameof(queueID));
		Guard.VerifyArgumentNotZero(workItemID, nameof(workItemID));
		Guard.DoNotVerify(workItemClassID);

		// A context is created on each call, since the singleton keeps no context field.
		IDatabaseContext context = NewDatabaseContext(dataSourceName);
		IEnumerable<AggregateDataObject> adoList =
			context.Execute(_getUsersAssignedToItemInLoadBalancedUnityQueueByUser, queueID, workItemID, workItemClassID,
				workItemType);
		return GetUserInfoListFromUserAccountDataObjectList(dataSourceName, adoList);
	}

	public ICoreObjectList<IUserInfo>
		GetUsersAssignedToItemInLoadBalancedUnityQueueByUserGroup(string dataSourceName, long queueID, long workItemID,
			long workItemClassID, WorkItemType workItemType) {
		Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
		Guard.VerifyArgumentGreaterThanZero(queueID, nameof(queueID));
		Guard.VerifyArgumentNotZero(workItemID, nameof(workItemID));
		Guard.DoNotVerify(workItemClassID);

		IDatabaseContext context = NewDatabaseContext(dataSourceName);
		IEnumerable<AggregateDataObject> adoList =
			context.Execute(_getUsersAssignedToItemInLoadBalancedUnityQueueByUserGroup, queueID, workItemID,
				workItemClassID, workItemType);
		return GetUserInfoListFromUserAccountDataObjectList(dataSourceName, adoList);
	}

	public ICoreObjectList<IUserInfo>
		GetUsersAssignedToItemInLoadBalancedUnityQueueByRole(string dataSourceName, long queueID, long workItemID,
			long workItemClassID, WorkItemType workItemType) {
		Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
		Guard.VerifyArgumentGreaterThanZero(queueID, nameof(queueID));
		Guard.VerifyArgumentNotZero(workItemID, nameof(workItemID));
		Guard.DoNotVerify(workItemClassID);

		IDatabaseContext context = NewDatabaseContext(dataSourceName);
		IEnumerable<AggregateDataObject> adoList =
			context.Execute(_getUsersAssignedToItemInLoadBalancedUnityQueueByRole, queueID, workItemID, workItemClassID,
				workItemType);
		return GetUserInfoListFromUserAccountDataObjectList(dataSourceName, adoList);
	}

	/// <summary>
	/// Builds the result in row order. For example, rows for users 7, 9 and 7 give a list of 7 and
	/// 9; if the provider returns null for 9, only 7 remains. An empty row set gives an empty list,
	/// not null.
	/// </summary>
	private CoreObjectList<IUserInfo> GetUserInfoListFromUserAccountDataObjectList(string dataSourceName,
		IEnumerable<AggregateDataObject> adoList) {
		Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
		Guard.VerifyArgumentNotNull(adoList, nameof(adoList));

		var userInfoList = new CoreObjectList<IUserInfo>();

		foreach (AggregateDataObject ado in adoList) {
			var userAccount = ado.GetDataObject<useraccount>();
			// Skips a row when Find already returns an entry for its user number, so the provider
			// is not asked again for that user.
			if (userInfoList.Find(userAccount.usernum) != null) {
				continue;
			}

			IUserInfo userInfo = _cachedUserInfoProvider.GetUserInfo(dataSourceName, userAccount.usernum);
			// Users the provider cannot resolve are dropped without failing the call.
			if (userInfo != null) {
				userInfoList.Add(userInfo);
			}
		}

		return userInfoList;
	}

	#endregion
}
