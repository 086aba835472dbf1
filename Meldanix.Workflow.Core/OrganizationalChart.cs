/*
 * Wraps one org chart record from a data source and answers hierarchy questions about its users:
 * managers, ad hoc managers, reports, assistants and peers. Relationship ids come from the
 * data-access object, scoped by data source name and chart ID. Each id is turned into a user
 * object through the lazily loaded Users list, so ids with no matching chart user are dropped
 * without error. Manager searches try the ad hoc manager first, then climb the direct-manager
 * chain, filtered by an optional role and a caller-supplied list of acceptable users.
 */
using System.Collections.Generic;
using System.Linq;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Data.Legacy;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Providers;

namespace Meldanix.Workflow.Core
{
	internal class OrganizationalChart : CoreDataObjectContainerDataSourceBased<orgchart>, IOrganizationalChart
	{
		/// <summary>
		/// Guards the one-time load of _users; reads after a successful load skip the lock
		/// entirely.
		/// </summary>
		private object _lock = new object();
		/// <summary>
		/// Stays null until a load succeeds; if the data access returns false it stays null, so the
		/// load is tried again on the next read.
		/// </summary>
		private ICoreObjectList<IUserInfo> _users;
		private readonly IOrganizationalChartDataAccess _organizationalChartDataAccess;

		//Properties
		/// <summary>
		/// The unique ID of this Organizational Chart.
		/// </summary>
		public long ID
		{
			get { return dataObject.orgchartnum; }
		}

		/// <summary>
		/// The name of this Organizational Chart.
		/// </summary>
		public string Name
		{
			get { return dataObject.orgchartname; }
		}

		/// <summary>
		/// The ID of the Institution that owns this Organizational Chart.
		/// </summary>
		public long InstitutionID
		{
			get { return dataObject.institution; }
		}

		/// <summary>
		/// Fetches the chart's user ids and resolves each against the cached user list for the data
		/// source, skipping ids the cache does not know. If the id fetch fails, a fresh empty list
		/// is returned and nothing is cached.
		/// </summary>
		public ICoreObjectList<IUserInfo> Users
		{
			get
			{
				if (_users == null)
				{
					lock (_lock)
					{
						List<long> usersID;
						// Checked again inside the lock so a thread that waited does not reload
						// after another thread already filled _users.
						if (_users == null && _organizationalChartDataAccess.GetAllUserIdsForOrgChart(DataSourceName, ID, out usersID))
						{
							CoreObjectList<IUserInfo> foundUsers = new CoreObjectList<IUserInfo>();
							var allUsers = _cachedUserInfoProvider.GetUserInfos(DataSourceName);
							foundUsers.AddRange(usersID.Select((c) =>
							{
								return allUsers.Find(c);
							}).Where(c =>
							{
								return c != null;
							}));
							// Assigned only once the list is fully built, so readers outside the
							// lock never see a partly filled list.
							_users = foundUsers;
						}
					}
				}
				return _users ?? new CoreObjectList<IUserInfo>();
			}
		}

		private readonly ICachedUserInfoProvider _cachedUserInfoProvider;
		private readonly IRoleProvider _roleProvider;

		/// <summary>
		/// Constructs an OrganizationalChart from the supplied orgchart data object.
		/// </summary>
		/// <param name="dsn"></param>
		/// <param name="oc"></param>
		/// <param name="organizationalChartDataAccess"></param>
		/// <param name="cachedUserInfoProvider"></param>
		public OrganizationalChart(string dsn, orgchart oc, IOrganizationalChartDataAccess organizationalChartDataAccess, ICachedUserInfoProvider cachedUserInfoProvider, IRoleProvider roleProvider)
		{
			Guard.StringIsNotNullOrWhitespace(dsn, "dsn");
			Guard.VerifyArgumentNotNull(oc, "oc");
			Guard.VerifyArgumentNotNull(organizationalChartDataAccess, "organizationalChartDataAccess");
			Guard.VerifyArgumentNotNull(cachedUserInfoProvider, "cachedUserInfoProvider");
			Guard.VerifyArgumentNotNull(roleProvider, "roleProvider");

			DataSourceName = dsn;
			dataObject = oc;
			_organizationalChartDataAccess = organizationalChartDataAccess;
			_cachedUserInfoProvider = cachedUserInfoProvider;
			_roleProvider = roleProvider;
		}

		public long GetIdOfUsersManager(long userID)
		{
			Guard.VerifyArgumentGreaterThanZero(userID, "userID");
			return _organizationalChartDataAccess.GetIdOfUsersManager(DataSourceName, ID, userID);
		}

		public long GetIdOfUsersAdHocManager(long userID)
		{
			Guard.VerifyArgumentGreaterThanZero(userID, "userID");

			return _organizationalChartDataAccess.GetIdOfUsersAdHocManager(DataSourceName, ID, userID);
		}

		/// <summary>
		/// The ad hoc manager wins if it passes the role and list checks; otherwise the direct
		/// chain is searched. A reqRoleID of zero or less means no role filter.
		/// </summary>
		public IUserInfo GetAnyManagerForUser(long userID, long reqRoleID, ICoreObjectList<IUserInfo> userstocheck)
		{
			Guard.VerifyArgumentGreaterThanZero(userID, "userID");
			Guard.DoNotVerify(reqRoleID);
			Guard.VerifyArgumentNotNull(userstocheck, "userstocheck");

			IUserInfo manager = GetAdHocManagerForUser(userID, reqRoleID, userstocheck);
			if (manager == null)
				manager = GetDirectManagerForUser(userID, reqRoleID, userstocheck);

			return manager;
		}

		/// <summary>
		/// Returns true only if at least one id resolved to a chart user; users is set to a list,
		/// never null, even when the lookup fails.
		/// </summary>
		public bool GetUsersForManager(long managerid, out ICoreObjectList<IUserInfo> users)
		{
			Guard.VerifyArgumentGreaterThanZero(managerid, "managerid");

			CoreObjectList<IUserInfo> foundUsers = new CoreObjectList<IUserInfo>();
			List<long> usersID;

			if (_organizationalChartDataAccess.GetIdsOfUsersForManager(DataSourceName, ID, managerid, out usersID))
			{
				foreach (long Id in usersID)
				{
					IUserInfo tu = Users.Find(Id);
					if (tu != null)
						foundUsers.Add(tu);
				}
			}

			users = foundUsers;
			return (users.Count > 0);
		}

		/// <summary>
		/// Same shape as GetUsersForManager but uses the direct-reports query; which users count as
		/// direct is decided by the data access.
		/// </summary>
		public bool GetDirectReportsForManager(long managerid, out ICoreObjectList<IUserInfo> directReports)
		{
			Guard.VerifyArgumentGreaterThanZero(managerid, "managerid");

			CoreObjectList<IUserInfo> foundUsers = new CoreObjectList<IUserInfo>();
			List<long> usersID;

			if (_organizationalChartDataAccess.GetIdsOfDirectReportsForManager(DataSourceName, ID, managerid, out usersID))
			{
				foreach (long Id in usersID)
				{
					IUserInfo tu = Users.Find(Id);
					if (tu != null)
						foundUsers.Add(tu);
				}
			}

			directReports = foundUsers;
			return (directReports.Count > 0);
		}

		protected IUserInfo GetAdHocManagerForUser(long userID)
		{
			Guard.VerifyArgumentGreaterThanZero(userID, "userID");

			IUserInfo manager = null;
			long managerid = GetIdOfUsersAdHocManager(userID);
			if (managerid > 0)
				manager = Users.Find(managerid);

			// A missing manager gives null here, which never equals the chart's institution, so
			// this one test rejects both a not-found manager and one from another institution.
			if (manager?.InstitutionID != InstitutionID)
				return null;

			return manager;
		}

		protected IUserInfo GetAdHocManagerForUser(long userID, long reqRoleID, ICoreObjectList<IUserInfo> userstocheck)
		{
			Guard.VerifyArgumentGreaterThanZero(userID, "userID");
			Guard.DoNotVerify(reqRoleID);
			Guard.VerifyArgumentNotNull(userstocheck, "userstocheck");

			IUserInfo manager = GetAdHocManagerForUser(userID);
			if (manager != null)
			{
				//check role
				if (reqRoleID > 0)
				{
					IRole role = _roleProvider.GetRole(DataSourceName, reqRoleID);
					if (role != null)
					{
						ICoreObjectList<IUser> roleUsers = role.GetUsers();
						// A role id that resolves to no role leaves the manager unfiltered; a
						// found role rejects the manager when it has no user list or lacks the
						// manager.
						if (roleUsers == null || roleUsers.Find(manager.ID) == null)
							manager = null;
					}
				}
				//check if in userlist
				if (manager != null && userstocheck.Find(manager.ID) == null)
					manager = null;
			}
			return manager;
		}

		protected IUserInfo GetDirectManagerForUser(long userID)
		{
			Guard.VerifyArgumentGreaterThanZero(userID, "userID");

			IUserInfo manager = null;
			long managerid = GetIdOfUsersManager(userID);
			if (managerid > 0)
				manager = Users.Find(managerid);

			if (manager?.InstitutionID != InstitutionID)
				return null;

			return manager;
		}

		protected IUserInfo GetDirectManagerForUser(long userID, long reqRoleID, ICoreObjectList<IUserInfo> userstocheck)
		{
			Guard.VerifyArgumentGreaterThanZero(userID, "userID");
			Guard.DoNotVerify(reqRoleID);
			Guard.VerifyArgumentNotNull(userstocheck, "userstocheck");

			// Stays null when no role is required or the role is not found, which turns off the
			// role test in the loop below.
			ICoreObjectList<IUser> roleUsers = null;
			//get role
			if (reqRoleID > 0)
			{
				IRole role = _roleProvider.GetRole(DataSourceName, reqRoleID);
				if (role != null)
				{
					roleUsers = role.GetUsers();
				}
			}

			//look up chart for manager and loop
			long loopCheck = userID;
			IUserInfo manager = null;
			// Climbs one level per pass from the current user to their direct manager. Managers
			// lacking the role are skipped and the climb continues above them; the first manager
			// with the role that is also in userstocheck is returned. Example: user 5 → 8 (not in
			// role) → 12 (in role, not in list) → 20 (in role and list) returns 20. The loop ends
			// with null when a level yields no manager in this chart and institution.
			while (true)
			{
				IUserInfo checkmanager = GetDirectManagerForUser(loopCheck);
				if (checkmanager == null)
					break;

				if (roleUsers != null)  //if had role and not in list
				{
					if (roleUsers.Find(checkmanager.ID) == null)
					{
						loopCheck = checkmanager.ID;
						continue;
					}
				}

				if (userstocheck.Find(checkmanager.ID) != null)
				{
					manager = checkmanager;
					break;
				}
				loopCheck = checkmanager.ID;
			}

			return manager;
		}

		/// <summary>
		/// Returns true only when at least one assistant id resolves to a user in this chart.
		/// </summary>
		public bool GetAssistantsForUser(long userid, out ICoreObjectList<IUserInfo> assistants)
		{
			Guard.VerifyArgumentGreaterThanZero(userid, "userid");

			CoreObjectList<IUserInfo> founduser = new CoreObjectList<IUserInfo>();
			List<long> ids;

			if (_organizationalChartDataAccess.GetIdsOfAssistantsForUser(DataSourceName, ID, userid, out ids))
			{
				foreach (long Id in ids)
				{
					IUserInfo tu = Users.Find(Id);
					if (tu != null)
						founduser.Add(tu);
				}
			}

			assistants = founduser;
			return (assistants.Count > 0);
		}

		/// <summary>
		/// Reverse of GetAssistantsForUser: lists the users that the given assistant serves,
		/// filtered to chart users.
		/// </summary>
		public bool GetUsersForAssistant(long assistantid, out ICoreObjectList<IUserInfo> users)
		{
			Guard.VerifyArgumentGreaterThanZero(assistantid, "assistantid");

			CoreObjectList<IUserInfo> founduser = new CoreObjectList<IUserInfo>();
			List<long> ids;

			if (_organizationalChartDataAccess.GetIdsOfUsersForAssistant(DataSourceName, ID, assistantid, out ids))
			{
				foreach (long Id in ids)
				{
					IUserInfo tu = Users.Find(Id);
					if (tu != null)
						founduser.Add(tu);
				}
			}

			users = founduser;
			return (users.Count > 0);
		}

		public bool IsUserInOrgChart(long userid)
		{
			// Any id is accepted; zero or negative ids are simply not found.
			Guard.DoNotVerify(userid);
			return (Users.Find(userid) != null);

		}

		public bool GetPeersForUser(long userid, out ICoreObjectList<IUserInfo> peers)
		{
			Guard.VerifyArgumentGreaterThanZero(userid, "userid");

			long managerid = GetIdOfUsersManager(userid);
			// A user with no manager (id 0) is their own only peer, and true is returned even when
			// the user is not in the chart and the list is empty.
			if (managerid == 0)
			{
				CoreObjectList<IUserInfo> foundUsers = new CoreObjectList<IUserInfo>();
				IUserInfo self = Users.Find(userid);
				if (self != null)
				{
					foundUsers.Add(self);
				}
				peers = foundUsers;
				return true;
			}

			// Peers are everyone the data access lists under the same manager, so the user appears
			// among them if that query returns them.
			return GetUsersForManager(managerid, out peers);
		}
	}
}
