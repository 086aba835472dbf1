/*
 * Picks which active users may work a medical-records chart, by privilege, by facility access and,
 * where licensed, by workflow queue membership. Role lists (analysts, reanalysts, coders, review
 * users) are built from the data source's cached active users and kept per session through static
 * loaders or the session cache. The chart methods take such a list and keep only users whose
 * authorized facilities include the chart's facility. The workflow path resolves the queue, builds
 * a work item for the chart, expands the queue's roles, users or groups into users, and intersects
 * them with the privileged role list. HasChartAccess chains the queue check and the facility
 * check.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System.Collections.Generic;
using System;
using Meldanix.Workflow;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.License;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
	#region Using directives

	#endregion

    /// <summary>
    /// Every member is static; the class adds role and chart-access lookups to UserInfo and keeps
    /// no instance state.
    /// </summary>
    public class MedicalUserInfo : UserInfo
    {
	    #region Private static members

	    /// <summary>
	    /// The loaders are created once per process and handed to CoreUtility.GetSessionCollection
	    /// together with a cache key, so each role list is built by its load method and then reused
	    /// under that key.
	    /// </summary>
	    private static readonly SessionLoader<UserInfoList> _analystsLoader = new SessionLoader<UserInfoList>(loadAnalysts);
	    private static readonly SessionLoader<UserInfoList> _reanalystsLoader = new SessionLoader<UserInfoList>(loadReanalysts);
	    private static readonly SessionLoader<UserInfoList> _codersLoader = new SessionLoader<UserInfoList>(loadCoders);
	    private static readonly SessionLoader<UserInfoList> _reviewUsersLoader = new SessionLoader<UserInfoList>(loadReviewUsers);

	    #endregion

	    #region Public static methods

        /// <summary>
        /// Gets the activate analyst users for a given chart that has access to the chart.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartId"></param>
        public static UserInfoList GetAnalystUsers(Session session, long chartId)
        {
            UserInfoList analystUsers = new UserInfoList();
            // The chart's facility ID is the value each analyst's authorized-facility list is
            // searched for.
            long facilityId = Chart.FromId(session, chartId).Facility.ID;

            foreach (UserInfo analyst in GetActiveAnalysts(session))
            {
                // Authorized facilities are fetched once per candidate user; a non-null Find
                // result means the user may work charts of that facility.
                if (MedicalFacility.GetAuthorizedFacilities(session, analyst.ID).Find(facilityId) != null)
                {
                    analystUsers.Add(analyst);
                }
            }
            return analystUsers;
        }

        /// <summary>
        /// Gets the activate analyst users for a given chart that has access to the chart and has 
        /// been assigned to the given workflow queue..
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartId"></param>
        /// <param name="workflowQueueId"></param>
        public static UserInfoList GetWorkflowAnalystUsers(Session session, long chartID, long workflowQueueID)
        {
            UserInfoList allUsersForQueue = new UserInfoList();
            UserInfoList users = new UserInfoList();
            long facilityId = Chart.FromId(session, chartID).FacilityNumber;

            // Without the Workflow license this returns an empty list, whereas
            // GetMrmXWorkflowUsersForChart would throw, so the check turns a missing license into
            // "no users".
            if (LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensePresent(ServerProductCode.Workflow))
            {
                // The queue lookup already limits users to those holding the Analyst privilege;
                // the loop adds the chart-facility filter on top.
                foreach (UserInfo analyst in GetMrmXWorkflowUsersForChart(session, MedicalRecordsPrivilegeType.Analyst, workflowQueueID, chartID))
                {
                    if (MedicalFacility.GetAuthorizedFacilities(session, analyst.ID).Find(facilityId) != null)
                    {
                        users.Add(analyst);
                    }
                }
            }

            return users;
        }

        /// <summary>
        /// Gets the activate reanalyst users for a given chart that has access to the chart.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartId"></param>
        public static UserInfoList GetReanalystUsers(Session session, long chartId)
        {
            UserInfoList reanalystUsers = new UserInfoList();
            long facilityId = Chart.FromId(session, chartId).Facility.ID;

            foreach (UserInfo reanalyst in GetActiveReanalysts(session))
            {
                if (MedicalFacility.GetAuthorizedFacilities(session, reanalyst.ID).Find(facilityId) != null)
                {
                    reanalystUsers.Add(reanalyst);
                }
            }
            return reanalystUsers;
        }

        /// <summary>
        /// Gets assigned workflow Coding Users.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartId"></param>
        /// <param name="workflowQueueId"></param>
        public static UserInfoList GetWorkflowCodingUsers(Session session, long chartID, long workflowQueueID)
        {
            UserInfoList users = new UserInfoList();
            UserInfoList allUsersForQueue = new UserInfoList();
            long facilityId = Chart.FromId(session, chartID).FacilityNumber;

            // Same license guard as the analyst variant: no Workflow license yields an empty list
            // rather than an exception.
            if (LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensePresent(ServerProductCode.Workflow))
            {
                foreach (UserInfo coder in GetMrmXWorkflowUsersForChart(session, MedicalRecordsPrivilegeType.Coder, workflowQueueID, chartID))
                {
                    if (MedicalFacility.GetAuthorizedFacilities(session, coder.ID).Find(facilityId) != null)
                    {
                        users.Add(coder);
                    }
                }
            }

            return users;
        }

        /// <summary>
        /// Gets the activate coder users for a given chart that has access to the chart.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartId"></param>
		/// <param name="codingQueueID">The default queue id of the chart; if queue id = 100 then no filtering will take place</param>
        public static UserInfoList GetCodingUsers(Session session, long chartID, long codingQueueID)
        {
            UserInfoList allUsersForQueue = new UserInfoList();
            UserInfoList users = new UserInfoList();
            UserInfoList returnUsers = new UserInfoList();
            // Active coders come from the session-cached list, sorted by display name.
            UserInfoList activeCoders = GetActiveCoders(session);

            long facilityId = Chart.FromId(session, chartID).FacilityNumber;

            foreach (UserInfo coder in activeCoders)
            {
                if (MedicalFacility.GetAuthorizedFacilities(session, coder.ID).Find(facilityId) != null)
                {
                    users.Add(coder);
                }
            }

			// With a real queue the result follows the order of the queue's user rows, not
			// display-name order, and keeps only facility-authorized coders found there.
			if (codingQueueID != 100)
			{
				foreach (CodingQueueXUser cQXUser in CodingQueueXUser.GetCodingQueueXUsers(session, codingQueueID))
				{
					// Find matches by user ID, so queue members who lack facility access or the
					// Coder privilege are dropped silently.
					UserInfo user = users.Find(a => a.ID == cQXUser.UserID);
					if (user != null)
					{
						returnUsers.Add(user);
					}
				}
				return returnUsers;
			}
			else
			{
				return users;
			}
        }

        /// <summary>
        /// Filter workflow users to only contain users with authorized facilities to the chart
        /// </summary>
        private static UserInfoList FilterWorkflowForUnauthorizedFacilities(Session session, long chartID, long workflowQueueID, UserInfoList users)
        {
            UserInfoList filteredUsers = new UserInfoList();
            // Without the Workflow license the result is empty, which HasChartAccess reads as no
            // access.
            if (LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensePresent(ServerProductCode.Workflow))
            {
                // Uses the chart's FacilityNumber, the same value the workflow user methods
                // compare against.
                long facilityId = Chart.FromId(session, chartID).FacilityNumber;

                foreach (UserInfo user in users)
                {
                    if (MedicalFacility.GetAuthorizedFacilities(session, user.ID).Find(facilityId) != null)
                    {
                        filteredUsers.Add(user);
                    }
                }
            }

            return filteredUsers;
        }

        /// <summary>
        /// Filter workflow queues to only contain queues with assigned user and device
        /// </summary>
        private static UserInfoList FilterWorkflowForUnauthorizedQueues(Session session, MedicalRecordsPrivilegeType medicalRecordsPrivilegeType, long workflowQueueId, long chartId, long userId)
        {
            // Wraps the single user in a list so the Server load-balancing branch tests only that
            // user's privilege and queue membership.
            UserInfoList userToCheckAccess = new UserInfoList();
            userToCheckAccess.Add(UserInfo.FromID(session, userId));
            return GetMrmXWorkflowUsersForChart(session, medicalRecordsPrivilegeType, workflowQueueId, chartId, userToCheckAccess);
        }

        /// <summary>
        /// Gets users for a specific queue and chart they have access to.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="medicalRecordsPrivilegeType">type Privilege.</param>
        /// <param name="workflowQueueId">The queue ID.</param>
        /// <param name="chartId">The chart ID.</param>
        private static UserInfoList GetMrmXWorkflowUsersForChart(Session session, MedicalRecordsPrivilegeType medicalRecordsPrivilegeType, long workflowQueueId, long chartId, UserInfoList userList = null)
        {
            // Unlike the public workflow methods, this throws when the license is missing, so
            // callers check the license first.
            if (!LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensePresent(ServerProductCode.Workflow))
            {
                throw new InvalidOperationException("Workflow license required to perform this action");
            }

            // The queue provider is resolved from the service container per call; an unknown queue
            // ID gives a null queue and an ArgumentException.
            var iQueue = ServiceProvider.GetRequiredService<global::Meldanix.Workflow.Providers.IQueueProvider>().GetQueue(session.DataSourceName, workflowQueueId);
            if (iQueue == null)
            {
                throw new ArgumentException("Invalid workflow Queue ID.");
            }

            Chart readChart = Chart.FromId(session, chartId);
            if (readChart == null)
            {
                throw new ArgumentException("Invalid Chart ID");
            }

            // The work item must match the queue's item type so the queue can decide which roles,
            // users or groups are assigned to it.
            IWorkItem workItem = null;
            switch (iQueue.WorkItemType)
            {
                case WorkItemType.Chart:
                    workItem = readChart.CreateChartWorkItem();
                    break;
                case WorkItemType.Document:
                    // A document queue that is not a legacy queue, or any other work item type,
                    // leaves workItem null before the Guard check.
                    if (iQueue is ILegacyQueue)
                    {
                        workItem = readChart.GetVirtualEForm();
                    }
                    else
                    {
                        workItem = null;
                    }
                    break;
            }

            Guard.VerifyArgumentNotNull(workItem, "WorkItem");

            var loadBalanceTypes = iQueue.LoadBalanceMemberType;
            UserInfoList workflowUsers = null;
            // The queue's load-balancing member type decides how assigned members are expanded
            // into individual users.
            switch (loadBalanceTypes)
            {
                // Users from several roles are appended in turn, so one user can appear more than
                // once here; the final intersection reduces that to one entry.
                case LoadBalanceMemberType.Roles:
                    workflowUsers = new UserInfoList();
                    var roles = iQueue.GetRolesAssignedToWorkItem(session, workItem);
                    foreach (var role in roles)
                    {
                        workflowUsers.AddRange(role.GetUsersInfo().Cast<UserInfo>());
                    }
                    break;
                case LoadBalanceMemberType.Users:
                    // Directly assigned users are taken as they are, cast to UserInfo.
                    workflowUsers = new UserInfoList(iQueue.GetUsersAssignedToWorkItem(session, workItem).Cast<UserInfo>());
                    break;
                case LoadBalanceMemberType.Groups:
                    {
                        workflowUsers = new UserInfoList();
                        var userGroups = iQueue.GetUserGroupsAssignedToWorkItem(session, workItem);
                        // Group IDs from the queue are looked up in the data source's group list;
                        // IDs with no matching group add no users.
                        var userGroupList = UserGroup.GetUserGroups(session.DataSourceName);
                        foreach (var group in userGroups)
                        {
                            UserGroup userGroup = userGroupList.Find(group.ID);
                            if (userGroup != null)
                            {
                                UserInfoList users = userGroup.GetUsersInfo(session);
                                workflowUsers.AddRange(users);
                            }
                        }
                    }
                    break;
                // Server-balanced queues return straight from here and skip the privilege
                // intersection below, because the queue receives only privileged users as its
                // candidates.
                case LoadBalanceMemberType.Server:
                    {
                        // With no user list the candidates are the whole active role list, which
                        // is null for privilege types other than Analyst, Coder and Reanalyst.
                        if (userList == null)
                        {
                            return iQueue.GetMRMSUsersForQueue(session, GetMedicalRecordsUsers(session, medicalRecordsPrivilegeType));
                        }
                        else
                        {
                            // Given users are kept only if HasPrivilege confirms the requested
                            // privilege before the queue filters them.
                            var authorizedUsers =
                                from user in userList
                                where Privilege.HasPrivilege(session, user.ID, medicalRecordsPrivilegeType)
                                select user;
                            return iQueue.GetMRMSUsersForQueue(session, new UserInfoList(authorizedUsers.ToList()));
                        }
                    }
                default:
                    throw new InvalidOperationException("Invalid Workflow Configuration");
            }
            // The result follows the privileged list's display-name order and holds each matching
            // user once; for example roles yielding users 5, 9, 5 against active analysts 9 and 5
            // give two entries.
            var filteredUsers = new UserInfoList();
            //only those filtered workflow users that have the appropriate privileges are returned
            foreach (UserInfo user in GetMedicalRecordsUsers(session, medicalRecordsPrivilegeType))
            {
                // Find by ID returns the workflow list's own UserInfo object, so that instance is
                // the one returned.
                UserInfo tempUser = workflowUsers.Find(user.ID);
                if (tempUser != null)
                {
                    filteredUsers.Add(tempUser);
                }
            }

            return filteredUsers;
        }

        /// <summary>
        /// Returns userinfo list of applicable users for chart correction based on the users privileges.
        /// </summary>
        internal static UserInfoList GetCorrectionUsers(Session session)
        {
            // A user qualifies by holding any one of the four correction privileges; HasPrivilege
            // is called per user, stopping at the first match.
            return new UserInfoList(UserInfoList.GetCachedUserInfo(session.DataSourceName).ActiveUsers.Where(user =>
                Privilege.HasPrivilege(session, user.ID, MedicalRecordsPrivilegeType.AnalystCorrections) ||
                Privilege.HasPrivilege(session, user.ID, MedicalRecordsPrivilegeType.ReanalystCorrections) ||
                Privilege.HasPrivilege(session, user.ID, MedicalRecordsPrivilegeType.CoderCorrections) ||
                Privilege.HasPrivilege(session, user.ID, MedicalRecordsPrivilegeType.CDICorrections)).ToList());
        }

        /// <summary>
        /// Gets users eligible to send internal mail to and from.
        /// </summary>
        public static UserInfoList GetInternalMailUsers(Session session)
        {
            // Only the InternalMail privilege is tested; this list is rebuilt on every call and
            // not cached.
            return new UserInfoList(UserInfoList.GetCachedUserInfo(session.DataSourceName).ActiveUsers.Where(user =>
                Privilege.HasPrivilege(session, user.ID, MedicalRecordsPrivilegeType.InternalMail)).ToList());
        }

		/// <summary>
		/// Get Users eligible to send external email from
		/// </summary>
		public static UserInfoList GetExternalMailUsers(Session session)
		{
			// No privilege is checked here; any active user whose email address is neither null
			// nor empty is included.
			return new UserInfoList(UserInfoList.GetCachedUserInfo(session.DataSourceName).ActiveUsers.Where(user =>
				!StringUtils.IsNullOrEmpty(user.EmailAddress)).ToList());
		}

		/// <summary>
		/// Gets active MedRec users configured as Analysts.
		/// </summary>
		public static UserInfoList GetActiveAnalysts(Session session)
        {
            // Built by loadAnalysts on first request for the session's ActiveAnalysts key and
            // returned from there afterwards.
            return CoreUtility.GetSessionCollection(session, _analystsLoader, CacheKey.ActiveAnalysts);
        }

        private static UserInfoList loadAnalysts(Session session)
        {
            // Uses Privilege.CheckPrivilege and sorts by display name, unlike GetAnalysts, which
            // uses HasPrivilege and keeps the source order.
            return new UserInfoList(UserInfoList.GetCachedUserInfo(session.DataSourceName).ActiveUsers
                .Where(user => Privilege.CheckPrivilege(session, user.ID, MedicalRecordsPrivilegeType.Analyst))
                .OrderBy(user => user.DisplayName).ToList());
        }

        /// <summary>
        /// Gets active MedRec users configured as Reanalysts.
        /// </summary>
        public static UserInfoList GetActiveReanalysts(Session session)
        {
            return CoreUtility.GetSessionCollection(session, _reanalystsLoader, CacheKey.ActiveReanalysts);
        }

        private static UserInfoList loadReanalysts(Session session)
        {
            return new UserInfoList(UserInfoList.GetCachedUserInfo(session.DataSourceName).ActiveUsers
                .Where(user => Privilege.CheckPrivilege(session, user.ID, MedicalRecordsPrivilegeType.Reanalyst))
                .OrderBy(user => user.DisplayName).ToList());
        }

        /// <summary>
        /// Gets active MedRec users configured as Coders.
        /// </summary>
        public static UserInfoList GetActiveCoders(Session session)
        {
            return CoreUtility.GetSessionCollection(session, _codersLoader, CacheKey.ActiveCoders);
        }

        private static UserInfoList loadCoders(Session session)
        {
            return new UserInfoList(UserInfoList.GetCachedUserInfo(session.DataSourceName).ActiveUsers
                .Where(user => Privilege.CheckPrivilege(session, user.ID, MedicalRecordsPrivilegeType.Coder))
                .OrderBy(user => user.DisplayName).ToList());
        }

        /// <summary>
        /// Gets active users configured as candidates for review queues.
        /// </summary>
        public static UserInfoList GetActiveReviewQueueUsers(Session session)
        {
            return CoreUtility.GetSessionCollection(session, _reviewUsersLoader, CacheKey.ActiveReviewQueueUsers);
        }

        private static UserInfoList loadReviewUsers(Session session)
        {
            return new UserInfoList(UserInfoList.GetCachedUserInfo(session.DataSourceName).ActiveUsers
                .Where(user => Privilege.CheckPrivilege(session, user.ID, MedicalRecordsPrivilegeType.ReviewQueue))
                .OrderBy(user => user.DisplayName).ToList());
        }

        /// <summary>
        /// Gets active users configured as specific role users.
        /// </summary>
        private static UserInfoList GetMedicalRecordsUsers(Session session, MedicalRecordsPrivilegeType medicalRecordsPrivilegeType)
        {
            var users = new UserInfoList();
            // Only Analyst, Coder and Reanalyst map to a cached role list; the empty list created
            // above is always replaced.
            switch (medicalRecordsPrivilegeType)
            {
                case MedicalRecordsPrivilegeType.Analyst:
                    users = GetActiveAnalysts(session);
                    break;
                case MedicalRecordsPrivilegeType.Coder:
                    users = GetActiveCoders(session);
                    break;
                case MedicalRecordsPrivilegeType.Reanalyst:
                    users = GetActiveReanalysts(session);
                    break;
                default:
                    // Any other privilege type gives null, which the Server branch passes on to
                    // the queue as its candidate list.
                    users = null;
                    break;
            }
            return users;
        }

        /// <summary>
        /// Gets active MedRec users configured as Analysts.
        /// </summary>
        public static UserInfoList GetAnalysts(Session session)
        {
            // Builds the list once per session under CacheKey.Analysts; later calls read it from
            // session.Cache without checking privileges again.
            if (!session.Cache.ContainsKey(CacheKey.Analysts))
            {
                var analysts = new UserInfoList();
                foreach (UserInfo user in UserInfoList.GetCachedUserInfo(session.DataSourceName).ActiveUsers)
                {
                    // HasPrivilege is the test here, so the result can differ from
                    // GetActiveAnalysts, which uses CheckPrivilege.
                    if (Privilege.HasPrivilege(session, user.ID, MedicalRecordsPrivilegeType.Analyst))
                        analysts.Add(user);
                }
                session.Cache.AddItem(CacheKey.Analysts, analysts);
            }

            // Returned through an "as" cast, so a value of another type stored under this key
            // would come back as null.
            return session.Cache.GetItem(CacheKey.Analysts) as UserInfoList;
        }

        /// <summary>
        /// Gets active MedRec users configured as Reanalysts.
        /// </summary>
        public static UserInfoList GetReanalysts(Session session)
        {
            // Same per-session caching pattern as GetAnalysts, under CacheKey.Reanalysts.
            if (!session.Cache.ContainsKey(CacheKey.Reanalysts))
            {
                var reanalysts = new UserInfoList();
                foreach (UserInfo user in UserInfoList.GetCachedUserInfo(session.DataSourceName).ActiveUsers)
                {
                    if (Privilege.HasPrivilege(session, user.ID, MedicalRecordsPrivilegeType.Reanalyst))
                        reanalysts.Add(user);
                }
                session.Cache.AddItem(CacheKey.Reanalysts, reanalysts);
            }

            return session.Cache.GetItem(CacheKey.Reanalysts) as UserInfoList;
        }

        /// <summary>
        /// Gets the specified user is authorized for medical records system as a phsyician.
        /// </summary>
        /// <param name="datasourceName">The datasourceName</param>
        /// <param name="userName">The userName.</param>
        /// <returns>Return true if the user is a physician, false if they are not.</returns>
        public static bool IsPhysician(string datasourceName, string userName)
        {
            bool isPhysician = false;
            // A new DataAccess is created for each call; the user counts as a physician when a
            // physician record exists for that user name.
            DataAccess db = new DataAccess(datasourceName);
            if (db.GetPhysicianByUserName(userName) != null)
            {
                isPhysician = true;
            }

            return isPhysician;
        }

        public static bool HasChartAccess(Session session, MedicalRecordsPrivilegeType privilege, long workflowQueueId, long chartID, long userID)
        {
			// Checked here as well as inside the queue lookup, so a missing license raises this
			// exception before any queue or chart work.
			if (!LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensePresent(ServerProductCode.Workflow))
			{
				throw new InvalidOperationException("Workflow license required to perform this action");
			}

			bool hasChartAccess = false;

            // First step: the queue lookup, with the user's privilege checked, must yield at least
            // one user.
            UserInfoList filteredUsers = MedicalUserInfo.FilterWorkflowForUnauthorizedQueues(session, privilege, workflowQueueId, chartID, userID);
            if (!filteredUsers.IsEmpty)
            {
                // Second step: at least one user from that result must be authorized for the
                // chart's facility; both steps are needed for true.
                UserInfoList userList = MedicalUserInfo.FilterWorkflowForUnauthorizedFacilities(session, chartID, workflowQueueId, filteredUsers);
                if (!userList.IsEmpty)
                {
                    hasChartAccess = true;
                }
            }
            return hasChartAccess;
        }

        #endregion
    }
}
