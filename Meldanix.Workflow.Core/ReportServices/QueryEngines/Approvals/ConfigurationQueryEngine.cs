using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.Workflow;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
namespace Meldanix.Workflow.Core.ReportServices.QueryEngines.Approvals
{
	/// <summary>
	/// Provides the data for the approval configuration report and Dashboards
	/// </summary>
	public class ConfigurationQueryEngine : WAMQueryEngineBase
	{
		/// <summary>
		/// Fixed identifier for this query engine; reports and dashboards that use it depend on
		/// this value, so it must not change.
		/// </summary>
		public static readonly Guid QUERY_ENGINE_ID = new Guid("6520F3C9-D949-4327-80DF-0D07B703D31B");

		/// <inheritdoc />
		public ConfigurationQueryEngine() : base(QUERY_ENGINE_ID)
		{
			// The order of these calls sets the column order of the report, and each column ID
			// must match a name in ColumnIds.
			AddColumnUnlocalized(InputDataType.IntegerNumber, ColumnIds.ProcessID, "STR_RC_PROCESS_ID");
			AddColumnUnlocalized(InputDataType.String, ColumnIds.ProcessName, "STR_RC_PROCESS_NAME");
			AddColumnUnlocalized(InputDataType.IntegerNumber, ColumnIds.PathPriority, "STR_RC_PATH_PRIORITY");
			AddColumnUnlocalized(InputDataType.IntegerNumber, ColumnIds.PathID, "STR_RC_PATH_ID");
			AddColumnUnlocalized(InputDataType.String, ColumnIds.PathName, "STR_RC_PATH_NAME");
			AddColumnUnlocalized(InputDataType.IntegerNumber, ColumnIds.LevelID, "STR_RC_LEVEL_ID");
			AddColumnUnlocalized(InputDataType.IntegerNumber, ColumnIds.LevelNumber, "STR_RC_LEVEL_NUMBER");
			AddColumnUnlocalized(InputDataType.String, ColumnIds.LevelName, "STR_RC_LEVEL_NAME");
			AddColumnUnlocalized(InputDataType.IntegerNumber, ColumnIds.UserRuleID, "STR_RC_USER_RULE_ID");
			AddColumnUnlocalized(InputDataType.String, ColumnIds.UserRuleName, "STR_RC_USER_RULE_NAME");
			AddColumnUnlocalized(InputDataType.Boolean, ColumnIds.AllMustApprove, "STR_RC_ALL_MUST_APPROVE");
			AddColumnUnlocalized(InputDataType.IntegerNumber, ColumnIds.ApproverID, "STR_RC_APPROVER_ID");
			AddColumnUnlocalized(InputDataType.String, ColumnIds.ApproverName, "STR_RC_APPROVER_NAME");
			AddColumnUnlocalized(InputDataType.Boolean, ColumnIds.IsApprovalRole, "STR_RC_IS_APPROVAL_ROLE");
		}

		/// <inheritdoc />
		public override string Name => Strings.GetString("STR_RC_WF_APPROVAL_CONFIG");

		/// <inheritdoc />
		public override string HelpText => Strings.GetString("STR_RC_WF_APPROVAL_CONFIG_DESC");
		
		/// <inheritdoc />
		protected override IEnumerable<InputDefinition> GetInputDefinitionsImpl(ISession session, IConfigurationPropertyBag propBag)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(propBag);

			// A process input appears only when the report is configured to select the process at
			// run time; otherwise no input is offered.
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

			var datasource = session.DataSourceName;
			var procsToSearch = GetApprovalProcessIDsToIncludeInQuery(args);

			// With no processes to search, the report yields no rows and no providers or data
			// access are touched.
			if (!procsToSearch.Any())
			{
				yield break;
			}
			var userInfoProv = Meldanix.Core.CachedUserInfoProvider.GetCachedUserInfo(datasource);
			var approvalRoleProvider = ServiceProvider.GetRequiredService<IApprovalRoleProvider>();
			var approvalRoleList = approvalRoleProvider.GetApprovalRoles(datasource);
			var approvalsDataAccess = ServiceProvider.GetRequiredService<IApprovalsDataAccess>();
			IApprovalProcess lastProcess = null;
			ICoreObjectList<IApprovalRule> pathRuleList = null;
			ICoreObjectList<IApprovalRule> levelRuleList = null;
			ICoreObjectList<IApprovalRule> userRuleList = null;
			// Both of these variable below are used to track rows that don't have any users on the process, to determine whether or not
			// we should insert our "empty" row.  These variables are to be used together; a level could have a null user on one row, and
			// a valid user on another row, and if so we don't want to insert a null row, we just want to continue to the next row
			var approcessWithoutLevels = new Dictionary<long, IRDDataRow>();
			var levelsWithNulls = new Dictionary<long, IRDDataRow>();
			// These two lists work in tandem with the preceding Dictionary variables; these two Lists are used to track processes and levels that HAVE users.
			// After we've gone through all the data rows, we will then have a data structure that we can use to remove any rows in the two dictionaries above,
			// that have actually already been inserted into the result set.  By using a List for this, we are able to do a Contains check against the List for whether or not a
			// level or process exists in that list, and then we can remove that key/pair from the dictionary if it exists.  This allows us to only include
			// the empty rows as intended, and not result in duplicates for rows that already exist with users.
			var approcessesWithLevels = new List<long>();
			var levelsWithData = new List<long>();

			var rowDataList = approvalsDataAccess.GetConfigurationForReport(datasource, procsToSearch).ToList();
			// Sorting puts rows of the same process next to each other, so the process and its
			// rule lists are loaded once per run of rows rather than once per row.
			rowDataList.Sort();
			var approvalProcProvider = ServiceProvider.GetRequiredService<IApprovalProcessProvider>();

			foreach (var rowData in rowDataList)
			{
				// Since we are sorting by Process, we can reuse the same approval process object to optimize loading, as well as 
				// reusing the rules for paths, and levels
				if (lastProcess == null || lastProcess.ID != (rowData.ApprovalProcess?.ID ?? 0))
				{
					// Only here are the path, level and user rule lists replaced, so they always
					// belong to lastProcess when the fields below are filled.
					lastProcess = approvalProcProvider.GetApprovalProcess(args.ReportingDataSource, rowData.ApprovalProcess?.ID ?? 0);
					if (lastProcess == null)
					{
						// lastProcess stays null, so the next row tries the load again even if it
						// has the same process ID.
						continue;
					}
					pathRuleList = lastProcess.GetApprovalRules(ApprovalRuleType.Path);
					levelRuleList = lastProcess.GetApprovalRules(ApprovalRuleType.Level);
					userRuleList = lastProcess.GetApprovalRules(ApprovalRuleType.User);
				}

				var dataRow = NewDataRow(session, args);
				dataRow.TrySetColumnValue(ColumnIds.ProcessID, rowData.ApprovalProcess.ID);
				dataRow.TrySetColumnValue(ColumnIds.ProcessName, rowData.ApprovalProcess.Name);

				if (rowData.ApprovalPath != null)
				{
					dataRow.TrySetColumnValue(ColumnIds.PathID, rowData.ApprovalPath.ID);
					// Make the priority 1 based
					dataRow.TrySetColumnValue(ColumnIds.PathPriority, rowData.ApprovalPath.Sequence + 1);
					var rule = pathRuleList.Find(rowData.ApprovalPath.ApprovalRuleID);
					// A rule ID that is not in the process's rule list yields an empty name
					// instead of an error.
					dataRow.TrySetColumnValue(ColumnIds.PathName, rule != null ? rule.Name : string.Empty);
				}

				if (rowData.ApprovalLevel != null)
				{
					dataRow.TrySetColumnValue(ColumnIds.LevelID, rowData.ApprovalLevel.ID);
					// Make the level 1 based
					dataRow.TrySetColumnValue(ColumnIds.LevelNumber, rowData.ApprovalLevel.Sequence + 1);
					dataRow.TrySetColumnValue(ColumnIds.AllMustApprove, rowData.ApprovalLevel.ApprovalType == ApprovalType.AllMustApprove);

					// A sequence of 0 is the level that always applies, so it gets a fixed
					// localized name instead of a rule name.
					if (rowData.ApprovalLevel.Sequence == 0)
					{
						dataRow.TrySetColumnValue(ColumnIds.LevelName, Strings.GetString("STR_RC_ALWAYS_USE_THIS_LVL"));
					}
					else
					{
						var rule = levelRuleList.Find(rowData.ApprovalLevel.ApprovalRuleID);
						dataRow.TrySetColumnValue(ColumnIds.LevelName, rule != null ? rule.Name : string.Empty);
					}

					// User rows come first; a level approver is used only when this is not a user
					// row with a user rule.
					if (rowData.Type == ConfigurationReportDataRowType.User && rowData.ApprovalUserRule != null)
					{
						dataRow.TrySetColumnValue(ColumnIds.UserRuleID, rowData.ApprovalUserRule.ID);
						var rule = userRuleList.Find(rowData.ApprovalUserRule.ApprovalRuleID);
						dataRow.TrySetColumnValue(ColumnIds.UserRuleName, rule != null ? rule.Name : string.Empty);

						// A zero approver rule ID means the user rule has no approver, so the
						// approver columns stay unset.
						if (rowData.AssignedUserRuleApproverRuleID != 0)
						{
							long approverId = 0;
							string approverName;
							var isRole = false;
							// A user ID wins over a role ID; if neither is positive, the ID stays
							// 0 and the name is empty.
							if (rowData.AssignedUserRuleApproverUserID > 0)
							{
								approverId = rowData.AssignedUserRuleApproverUserID;
								var user = userInfoProv.Find(rowData.AssignedUserRuleApproverUserID);
								approverName = user != null ? user.DisplayName : string.Empty;
							}
							else if (rowData.AssignedUserRuleApproverRoleID > 0)
							{
								approverId = rowData.AssignedUserRuleApproverRoleID;
								var role = approvalRoleList.Find(rowData.AssignedUserRuleApproverRoleID);
								approverName = role != null ? role.Name : string.Empty;
								isRole = true;
							}
							else
							{
								approverName = string.Empty;
							}
							dataRow.TrySetColumnValue(ColumnIds.ApproverID, approverId);
							dataRow.TrySetColumnValue(ColumnIds.ApproverName, approverName);
							dataRow.TrySetColumnValue(ColumnIds.IsApprovalRole, isRole);
						}

						// If there is already a null approver for this level remove it. This scenario can occur when you have a recursive level and the first line is blank
						if (levelsWithNulls.ContainsKey(rowData.ApprovalLevel.ID))
						{
							levelsWithNulls.Remove(rowData.ApprovalLevel.ID);
						}

						// track that the level has users so that we can discard null rows if we need to
						if (!levelsWithData.Contains(rowData.ApprovalLevel.ID))
						{
							levelsWithData.Add(rowData.ApprovalLevel.ID);
						}

						yield return dataRow;
					}
					else if (rowData.AssignedLevelApproverLevelID != 0)
					{
						dataRow.TrySetColumnValue(ColumnIds.ApproverID, rowData.AssignedLevelApproverUserID);
						string approverName;
						switch (rowData.AssignedLevelApprovalUserType)
						{
							case ApprovalUserType.User:
								var user = userInfoProv.Find(rowData.AssignedLevelApproverUserID);
								approverName = user != null ? user.DisplayName : string.Empty;
								break;
							case ApprovalUserType.Role:
								var approvalRole = approvalRoleList.Find(rowData.AssignedLevelApproverUserID);
								approverName = approvalRole != null ? approvalRole.Name : string.Empty;
								break;
							default:
								approverName = string.Empty;
								break;
						}
						dataRow.TrySetColumnValue(ColumnIds.ApproverName, approverName);
						dataRow.TrySetColumnValue(ColumnIds.IsApprovalRole, rowData.AssignedLevelApprovalUserType == ApprovalUserType.Role);

						// If there is already a null approver for this level remove it. This scenario can occur when you have a recursive level and the first line is blank
						if (levelsWithNulls.ContainsKey(rowData.ApprovalLevel.ID))
						{
							levelsWithNulls.Remove(rowData.ApprovalLevel.ID);
						}

						// track that the level has users so that we can discard null rows if we need to
						if (!levelsWithData.Contains(rowData.ApprovalLevel.ID))
						{
							levelsWithData.Add(rowData.ApprovalLevel.ID);
						}

						yield return dataRow;
					}
					else if (!levelsWithNulls.ContainsKey(rowData.ApprovalLevel.ID) && !levelsWithData.Contains(rowData.ApprovalLevel.ID))
					{
						// There should only be a single row per level with no assigned users on it
						levelsWithNulls[rowData.ApprovalLevel.ID] = dataRow;

					}

					// If a level has a user and that row is rendered, then remove the process and level rows returned without since that combination now has data.
					if (approcessWithoutLevels.ContainsKey(rowData.ApprovalProcess.ID))
					{
						approcessWithoutLevels.Remove(rowData.ApprovalProcess.ID);
					}
					// If the process already had another level with users, make a note of it so we don't add it to the dictionary if another row shows back up
					else if (!approcessesWithLevels.Contains(rowData.ApprovalProcess.ID))
					{
						approcessesWithLevels.Add(rowData.ApprovalProcess.ID);
					}
				}
				// If the process has no prior levels, keep this row so an empty row can be returned for it
				else if (!approcessesWithLevels.Contains(rowData.ApprovalProcess.ID))
				{
					approcessWithoutLevels[rowData.ApprovalProcess.ID] = dataRow;
				}
			}

			// Fill in blank space for processes that don't have levels
			foreach(var approcess in approcessWithoutLevels.Values)
			{
				yield return approcess;
			}

			// fill in blank space for levels that don't have users
			foreach(var level in levelsWithNulls.Values)
			{
				yield return level;
			}
		}

		#region Columns
		/// <summary>
		/// Constant class for column ids
		/// </summary>
		private class ColumnIds
		{
			/// <summary>
			/// These strings are the column keys used when columns are added and values are set;
			/// renaming one changes the report column key.
			/// </summary>
			public static readonly string ProcessID = "ProcessID";
			public static readonly string ProcessName = "ProcessName";
			public static readonly string PathPriority = "PathPriority";
			public static readonly string PathID = "PathID";
			public static readonly string PathName = "PathName";
			public static readonly string LevelID = "LevelID";
			public static readonly string LevelNumber = "LevelNumber";
			public static readonly string LevelName = "LevelName";
			public static readonly string UserRuleID = "UserRuleID";
			public static readonly string UserRuleName = "UserRuleName";
			public static readonly string AllMustApprove = "AllMustApprove";
			public static readonly string ApproverID = "ApproverID";
			public static readonly string ApproverName = "ApproverName";
			public static readonly string IsApprovalRole = "IsApprovalRole";
		}
		#endregion
	}
}
