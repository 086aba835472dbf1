using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.Tasks.Actions.DeleteAllKeywordsOfCertainType;
using Meldanix.Workflow;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteAllKeywordsOfCertainType
{
	[TaskTypeKeywordCategory]
	[SupportsWorkItemContentType(WorkItemType.Real)]
	[SupportsWorkItemContentType(WorkItemType.ToDo)]
	[TaskTypeOwner(TaskTypeOwner.Workflow)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Derived from the shared action-type enum, not written as a literal GUID.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.KeywordDeleteAll);

		/// <summary>
		/// Passes the type ID, a localized display name and the Action task type to the base class.
		/// </summary>
		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_DELETE_KEYWORDS_OF_CERTAIN_TYPE"), TaskType.Action)
		{
		}

		/// <summary>
		/// Fixed help topic number for this action.
		/// </summary>
		public override Int64 HelpTopicID => 1036;

		/// <summary>
		/// Related types are allowed only within the content types this service declares it
		/// supports.
		/// </summary>
		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(
			Meldanix.Workflow.Tasks.TaskTypeRelatedConfigurationInfoMode.AllowRelatedTypes, SupportedWorkItemContentTypes);

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		/// <summary>
		/// This action is related to exactly one other action type.
		/// </summary>
		protected override IEnumerable<Guid> GetRelatedTaskTypes()
		{
			return WorkflowUtils.GetActionTypeID(ActionType.WhatSteps).AsEnumerable();
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}
	}

	/// <summary>
	/// Reports the workflow property names that a task configuration refers to.
	/// </summary>
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// Only the keyword type property name is reported; it is returned even when the keyword
		/// type is not taken from a property.
		/// </summary>
		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			// The literal key is the same text that nameof(TaskConfiguration.KwtPropertyName)
			// produces in the validator, so both read one setting. A missing, empty or whitespace
			// name yields an empty sequence.
			if (configuration.TryGetValue("KwtPropertyName", out string propName)
					 && !String.IsNullOrWhiteSpace(propName))
			{
				yield return propName;
			}
		}
	}

	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// Adds at most one issue per call. For example, IsKwtFromProp true with KwtPropertyName "
		/// " gives one PropertyNotConfiguredIssue. IsKwtFromProp false with a KeywordTypeID whose
		/// DatabaseID is 5 gives no issue.
		/// </summary>
		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();

			// When the flag is absent it reads as false, so a fixed keyword type is then required.
			args.Configuration.TryGetValue(nameof(TaskConfiguration.IsKwtFromProp), out bool isKwtFromProp);
			if (!isKwtFromProp)
			{
				// A present ID whose database ID is zero is treated the same as a missing one.
				if (args.Configuration.TryGetValue(nameof(TaskConfiguration.KeywordTypeID), out Meldanix.Common.Core.Configuration.ItemID keywordTypeID))
				{
					if (keywordTypeID.DatabaseID == 0L)
					{
						result.AddIssue(new KeywordTypeNotConfiguredIssue(nameof(TaskConfiguration.KeywordTypeID)));
					}
				}
				else
				{
					result.AddIssue(new KeywordTypeNotConfiguredIssue(nameof(TaskConfiguration.KeywordTypeID)));
				}
			}
			else
			{
				// Whitespace-only names count as not configured.
				args.Configuration.TryGetValue(nameof(TaskConfiguration.KwtPropertyName), out string keywordTypeProp);
				if (String.IsNullOrWhiteSpace(keywordTypeProp))
				{
					result.AddIssue(new PropertyNotConfiguredIssue(nameof(TaskConfiguration.KwtPropertyName)));
				}
			}
			// All checks run synchronously, and the finished result is wrapped with
			// Task.FromResult.
			return Task.FromResult(result);
		}
	}

	/// <summary>
	/// Builds the rows shown for this action in the configuration report.
	/// </summary>
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		/// <summary>
		/// Returns exactly one keyword-type row on either branch. Its value text depends on the
		/// same IsKwtFromProp flag the validator branches on.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
		{
			List<ConfigReportSetting> result = new List<ConfigReportSetting>();
			// A missing flag reads as false here too, as in ValidateAsync, so a task the validator
			// checks by KeywordTypeID is also reported by KeywordTypeID.
			args.Configuration.TryGetValue(nameof(TaskConfiguration.IsKwtFromProp), out bool isKwtFromProp);
			if (isKwtFromProp)
			{
				args.Configuration.TryGetValue(nameof(TaskConfiguration.KwtPropertyName), out string propName);
				// The property name is passed as the argument of the localized
				// STR_FROM_PROPERTY_PARAM format string.
				result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"),
						Strings.GetString("STR_FROM_PROPERTY_PARAM", propName)));
			}
			else
			{
				// An unresolved keyword type shows as an empty value rather than failing the
				// report.
				RepositoryItem keywordTypeItem = await GetRepositoryItemFromConfigItemIDAsync(args, nameof(TaskConfiguration.KeywordTypeID));
				// The display name is awaited only when the item resolved. The label is the same
				// STR_RC_KEYWORDTYPE text as in the property branch.
				result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"),
					keywordTypeItem is null ? String.Empty : await keywordTypeItem.GetDisplayNameAsync()));
			}
			return result;
		}
	}
}
