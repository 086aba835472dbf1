/*
 * Produces one report row per approval delegation, listing the delegating user, the user delegated
 * to, and the process it applies to. The constructor registers the column set.
 * GetInputDefinitionsImpl offers a process-selection input only when the property bag asks for it.
 * GenerateExecuteResults resolves which processes to report on, loads the delegating users for
 * them, drops date-ranged delegations not in effect at the database's current time, and fills each
 * row's display names through lookup delegates rather than fixed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WAM.Providers;
using Meldanix.Workflow.WAM.Services;

namespace Meldanix.Workflow.Core.ReportServices.QueryEngines.Approvals
{
	/// <summary>
	/// Provides the data for the approval delegation report and Dashboards
	/// </summary>
	public class DelegationQueryEngine : WAMQueryEngineBase
	{
		/// <summary>
		/// Passed to the base constructor as this engine's identifier.
		/// </summary>
		public static readonly Guid QUERY_ENGINE_ID = new Guid("6C9A91A5-CE5A-41A4-ABB7-4D62468F740F");

		/// <inheritdoc />
		public DelegationQueryEngine() : base(QUERY_ENGINE_ID)
		{
			// Columns are registered with the same ColumnIds keys that GenerateExecuteResults
			// later uses in TrySetColumnValue, so a renamed key must change in both places.
			AddColumnUnlocalized(InputDataType.IntegerNumber, ColumnIds.ProcessID, "STR_RC_PROCESS_ID");
			AddColumnUnlocalized(InputDataType.String, ColumnIds.ProcessName, "STR_RC_PROCESS_NAME");
			AddColumnUnlocalized(InputDataType.IntegerNumber, ColumnIds.UserID, "STR_RC_USER_ID");
			AddColumnUnlocalized(InputDataType.String, ColumnIds.UserName, "STR_RS_USER_NAME");
			AddColumnUnlocalized(InputDataType.IntegerNumber, ColumnIds.DeleToUserID, "STR_RC_DELE_TO_USER_ID");
			AddColumnUnlocalized(InputDataType.String, ColumnIds.DeleToUserName, "STR_RC_DELE_TO_USER_NAME");
			AddColumnUnlocalized(InputDataType.Boolean, ColumnIds.AlwaysDelegating, "STR_RC_ALWAYS_DELEGATING");
			AddColumnUnlocalized(InputDataType.DateTime, ColumnIds.StartDate, "STR_RC_STARTDATE");
			AddColumnUnlocalized(InputDataType.DateTime, ColumnIds.EndDate, "STR_RC_ENDDATE");
		}

		/// <inheritdoc />
		public override string Name => Strings.GetString("STR_RC_WF_APPROVAL_DELEGATION");

		/// <inheritdoc />
		public override string HelpText => Strings.GetString("STR_RC_WF_APPROVAL_DELEGATION_HELPTEXT");
		
		/// <inheritdoc />
		protected override IEnumerable<InputDefinition> GetInputDefinitionsImpl(ISession session, IConfigurationPropertyBag propBag)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(propBag);

			// When the flag is false this yields nothing, so the report runs with no run-time
			// process prompt.
			if (ConfigurationPropertyBagService.Get<bool>(propBag, ApprovalReportConfigPropNames.SelectProcessAtRunTime))
			{
				yield return Utilities.CreateApprovalProcessInputDefinition(session);
			}
		}

		/// <inheritdoc />
		protected override IEnumerable<IRDDataRow> GenerateExecuteResults(ISession session, ExecuteQueryParams args)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(args);

			var approvalProcProvider = ServiceProvider.GetRequiredService<IApprovalProcessProvider>();
			var workflowApprovalService = ServiceProvider.GetRequiredService<IWorkflowApprovalService>();
			var approvalsDataAccess = ServiceProvider.GetRequiredService<IApprovalsDataAccess>();

			var datasource = session.DataSourceName;
			var procsToSearch = GetApprovalProcessIDsToIncludeInQuery(args);

			// With no processes selected the method stops before creating the user cache or
			// querying delegations, and the report is empty.
			if (!procsToSearch.Any())
			{
				yield break;
			}

			var userInfoProv = CachedUserInfoProvider.GetCachedUserInfo(datasource);
			// The current time comes from the database, so the date-range check below compares
			// stored start and end dates against the database clock rather than this machine's.
			DateTime currentDateTime = approvalsDataAccess.GetDatabaseDateTime(datasource);
			foreach (var relatedUser in approvalsDataAccess.GetDelegatingUsersForReport(datasource, procsToSearch))
			{
				// Delegations without a date range are always reported. Ranged ones are reported
				// only when the service says the current time falls within StartDate and EndDate;
				// for example, a delegation whose EndDate has already passed produces no row.
				if (!relatedUser.UseDateRange || 
					workflowApprovalService.IsDateWithinApprovalDelegationDateRange(currentDateTime, relatedUser.StartDate, relatedUser.EndDate))
				{
					var datarow = NewDataRow(session, args);
					datarow.TrySetColumnValue(ColumnIds.ProcessID, relatedUser.ApprovalProcessID);
					// The process is looked up by ID through the provider; if it is not found the
					// name is an empty string rather than null.
					datarow.TrySetColumnValue(ColumnIds.ProcessName, () =>
					{
						var approvalProcess = approvalProcProvider.GetApprovalProcess(args.ReportingDataSource, relatedUser.ApprovalProcessID);
						return approvalProcess == null ? string.Empty : approvalProcess.Name;
					});
					datarow.TrySetColumnValue(ColumnIds.UserID, relatedUser.UserID); 
					// Both user names come from the cached user info, and an unknown user ID gives
					// an empty name.
					datarow.TrySetColumnValue(ColumnIds.UserName, () => 
					{
						var user = userInfoProv.Find(relatedUser.UserID);
						return user == null ? string.Empty : user.DisplayName;
					});
					datarow.TrySetColumnValue(ColumnIds.DeleToUserID, relatedUser.RelatedUserID);
					datarow.TrySetColumnValue(ColumnIds.DeleToUserName, () => 
					{
						var deleUser = userInfoProv.Find(relatedUser.RelatedUserID);
						return deleUser == null ? string.Empty : deleUser.DisplayName;
					});
					// The inverse of UseDateRange, so a row is flagged as always delegating
					// exactly when it has no start and end dates.
					datarow.TrySetColumnValue(ColumnIds.AlwaysDelegating, !relatedUser.UseDateRange);
					// We pass an empty date time here if the value null/invalid, otherwise we will get an error from the db trying to convert an invalid date into something.
					datarow.TrySetColumnValue(ColumnIds.StartDate, relatedUser.UseDateRange ? relatedUser.StartDate : BelviZaEmptyTime.Value);
					datarow.TrySetColumnValue(ColumnIds.EndDate, relatedUser.UseDateRange ? relatedUser.EndDate : BelviZaEmptyTime.Value);

					yield return datarow;
				}
			}
		}
		
		#region Columns
		/// <summary>
		/// Constant class for column ids
		/// </summary>
		private class ColumnIds
		{
			/// <summary>
			/// Keys shared by column registration and row population.
			/// </summary>
			public static readonly string ProcessID = "ProcessID";
			public static readonly string ProcessName = "ProcessName";
			public static readonly string UserID = "UserID";
			public static readonly string UserName = "UserName";
			public static readonly string DeleToUserID = "DeleToUserID";
			public static readonly string DeleToUserName = "DeleToUserName";
			public static readonly string AlwaysDelegating = "AlwaysDelegating";
			public static readonly string StartDate = "StartDate";
			public static readonly string EndDate = "EndDate";
		}
		#endregion
	}
}
