/*
 * Declares organizational chart reads for a named data source. The ID lookups for assistants,
 * managers, direct reports and all chart users share one shape: a bool result with a List<long>
 * out parameter, scoped by an org chart ID. Manager lookups for a single user return a long
 * directly. GetOrganizationalChart resolves a chart from a lifecycle ID and an institution ID and
 * may return null.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Scheduler;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.WFLogs;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Canvas;
using Meldanix.Workflow.Internal;

#nullable enable

namespace Meldanix.Workflow.Data
{
	public interface IOrganizationalChartDataAccess
	{
		ICoreObjectList<IOrganizationalChart> GetAllOrganizationalCharts(string dataSourceName);

		bool GetIdsOfAssistantsForUser(string dataSourceName, long orgchartid, long userid, out List<long> assistantids);

		bool GetIdsOfUsersForAssistant(string dataSourceName, long orgchartid, long assistantid, out List<long> userids);

		bool GetIdsOfAllUsersWithAdHocManagers(string dataSourceName, long orgchartid, out List<long> userids);

		bool GetIdsOfUsersForManager(string dataSourceName, long orgchartid, long managerid, out List<long> userids);

		bool GetIdsOfDirectReportsForManager(string dataSourceName, long orgchartid, long managerid, out List<long> userids);

		bool GetAllUserIdsForOrgChart(string dataSourceName, long orgchartid, out List<long> userids);

		/// <summary>
		/// Returns a single long with no success flag, so a user without a manager can show only
		/// through the value returned.
		/// </summary>
		long GetIdOfUsersManager(string dataSourceName, long orgChartID, long userID);

		long GetIdOfUsersAdHocManager(string dataSourceName, long orgChartID, long userID);

		IOrganizationalChart? GetOrganizationalChart(string dataSourceName, long lifeCycleID, long institutionID);
	}
}
