/*
 * Defines the add-approver workflow action: Service registers it as a WAM approvals action for
 * documents and hands out configuration, validation, report and license services built on the same
 * module. The settings ProcessID, ApproverType, UserID, RoleID and PromptUserOnly tie them
 * together: ConfigurationService writes defaults, ValidationService checks that the process and
 * the user or role the approver type needs are set, and the report lists them. ApproverType is
 * stored as a long and cast to ApproverSourceType wherever it is read.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.AddApprover;
namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.AddApprover
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		/// <summary>
		/// Rows come in a fixed order: the process first, then the approver rows for the stored
		/// ApproverType; without an ApproverType only the process row appears.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
		{
			List<ConfigReportSetting> list = new List<ConfigReportSetting>();
			// The return value is ignored, so a missing "ProcessID" still produces a process row,
			// built from the default value left in processId.
			TaskConfigurationExtensionMethods.TryGetValue(args.Configuration, "ProcessID", out ItemID processId);
			list.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_APPROVAL_PROCESS"), args.Repository, processId));
			if (args.Configuration.TryGetValue("ApproverType", out long approverType))
			{
				// The long is narrowed to int before the enum cast; a value matching none of the
				// three cases adds no approver rows.
				switch ((ApproverSourceType)(int)approverType)
				{
				case ApproverSourceType.Prompt:
					list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_APPROVER"), Strings.GetString("STR_OS_PROMPT_FOR_APPROVER")));
					// A missing "PromptUserOnly" leaves promptUserOnly false, so the check box is
					// reported unchecked.
					args.Configuration.TryGetValue("PromptUserOnly", out bool promptUserOnly);
					list.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_APPROVAL_USER_ONLY"), promptUserOnly));
					break;
				case ApproverSourceType.User:
					// For User and Role the row is left out when the ID setting is missing,
					// whereas the Prompt case always adds two rows.
					if (TaskConfigurationExtensionMethods.TryGetValue(args.Configuration, "UserID", out ItemID userId))
					{
						list.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_APPROVAL_USER"), args.Repository, userId));
					}
					break;
				case ApproverSourceType.Role:
					if (TaskConfigurationExtensionMethods.TryGetValue(args.Configuration, "RoleID", out ItemID roleId))
					{
						list.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_OS_APPROVAL_ROLE"), args.Repository, roleId));
					}
					break;
				}
			}
			return list;
		}
	}
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override void SetDefaultConfiguration(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
		{
			// The process is copied from the context only when it is set and not ItemID.None;
			// otherwise ProcessID stays absent and validation will raise
			// ApprovalProcessNotConfiguredIssue.
			if (args.Context.ApprovalProcessID != null && args.Context.ApprovalProcessID != ItemID.None)
			{
				args.Configuration.Set("ProcessID", args.Context.ApprovalProcessID);
			}
			// Stored as a long literal so it matches how every reader fetches ApproverType with a
			// long out variable.
			args.Configuration.Set("ApproverType", 0L);
			args.Configuration.Set("PromptUserOnly", true);
		}
	}
	[TaskTypeApprovalsCategory]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	[SuspendedTaskType(SuspendedTaskType.AddApprovalRecord)]
	[TaskTypeOwner(TaskTypeOwner.WAM)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// This ID also appears as a literal in the constructor call below; changing one without
		/// the other gives two different IDs.
		/// </summary>
		public const string ActionTypeID = "511A6562-AB27-40D2-886B-362269F043C4";

		/// <summary>
		/// Resolved once when the type initializes, then used as the action name passed to the base
		/// constructor.
		/// </summary>
		public static string ActionName = Strings.GetString("STR_WFACTION_ADD_APPROVER");

		public override long HelpTopicID => 1119L;

		public Service(ConfigurationModule module)
			: base(module, "511A6562-AB27-40D2-886B-362269F043C4", ActionName, TaskType.Action)
		{
		}

		/// <summary>
		/// Each getter returns a new instance; the configuration and report services receive this
		/// Service as their task type service.
		/// </summary>
		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(base.Module, this);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(base.Module);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(base.Module, this);
		}

		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
		{
			return new WFApprovalEngineLicenseService(base.Module);
		}
	}
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		public override Task<Meldanix.Common.Core.Workflow.Tasks.IValidationResult> ValidateAsync(Meldanix.Common.Core.Repository.ValidationArgs args, System.Threading.CancellationToken cancellation)
		{
			// Runs synchronously and returns an already completed task; the cancellation token is
			// not consulted.
			Meldanix.Common.Core.Workflow.Tasks.IValidationResult validationResult = Create<Meldanix.Common.Core.Workflow.Tasks.IValidationResult>();
			// Only whether the setting can be read is checked; the process ID value itself is
			// discarded.
			if (!TaskConfigurationExtensionMethods.TryGetValue(args.Configuration, "ProcessID", out ItemID _))
			{
				validationResult.AddIssue(new ApprovalProcessNotConfiguredIssue("ProcessID"));
			}
			// Prompt and any other value need no further settings, and a missing ApproverType adds
			// no issue.
			if (args.Configuration.TryGetValue("ApproverType", out long result))
			{
				switch ((ApproverSourceType)(int)result)
				{
				case ApproverSourceType.User:
					if (!TaskConfigurationExtensionMethods.TryGetValue(args.Configuration, "UserID", out ItemID _))
					{
						validationResult.AddIssue(new UserNotConfiguredIssue("UserID"));
					}
					break;
				case ApproverSourceType.Role:
					if (!TaskConfigurationExtensionMethods.TryGetValue(args.Configuration, "RoleID", out ItemID _))
					{
						validationResult.AddIssue(new RoleNotConfiguredIssue("RoleID"));
					}
					break;
				}
			}
			return Task.FromResult((Meldanix.Common.Core.Workflow.Tasks.IValidationResult)validationResult);
		}

		/// <summary>
		/// Returns AddApprovalRecord only for Prompt approvers; a missing ApproverType falls back
		/// to User here, giving an empty list.
		/// </summary>
		public override async Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(Meldanix.Common.Core.Repository.ValidationArgs args, System.Threading.CancellationToken cancellation)
		{
			List<SuspendedTaskType> list = new List<SuspendedTaskType>();
			ApproverSourceType approverSourceType = ApproverSourceType.User;
			if (args.Configuration.TryGetValue("ApproverType", out long result))
			{
				approverSourceType = (ApproverSourceType)(int)result;
			}
			if (approverSourceType == ApproverSourceType.Prompt)
			{
				list.Add(SuspendedTaskType.AddApprovalRecord);
			}
			return list;
		}
	}
}
