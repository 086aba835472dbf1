/*
 * Registers the custom log entry action and builds its helper services, each from the shared
 * module, with each Get method constructing a new instance. All four helpers work from the single
 * "CustomLogText" setting. The configuration service turns on property bags. The dependency
 * service gets items and property names from tokens in that text. Validation warns when the text
 * is blank, and the report prints it. Each class spells out the key string itself, so a rename
 * must touch every occurrence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.Tasks.Actions.CustomLogEntry;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CustomLogEntry
{
	/// <summary>
	/// A task type that logs a custom message to the Workflow log.
	/// </summary>
	[TaskTypeSystemCategory]
	[SupportsWorkItemContentType(WorkItemType.Any)]
	[TaskTypeOwner(TaskTypeOwner.Workflow)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Computed once when the type initialises, from the CustomLogText action type through
		/// WorkflowUtils, rather than written as a fixed GUID string.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.CustomLogText);

		/// <summary>
		/// The base receives the ID, a localised display name and the Action task type, which
		/// together identify this step.
		/// </summary>
		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_CUSTOM_LOG_ENTRY"), TaskType.Action)
		{
		}

		public override long HelpTopicID => 1035;

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			// Passes this Service as the task type service, so the configuration service is tied
			// to this action type.
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			// Like the configuration service, the report service is handed this Service as its
			// task type service.
			return new ConfigurationReportService(Module, this);
		}
	}

	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		/// <summary>
		/// Property bags let the log text reference property tokens.
		/// </summary>
		public override bool SupportsPropertyBags => true;
	}

	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module)
		{
		}

		public override System.Threading.Tasks.Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
		{
			// Dependencies are read from tokens in the log text; no text means none.
			if (configuration.TryGetValue("CustomLogText", out string customLogText))
			{
				// The token parsing lives in the base class, so the dependencies follow whatever
				// tokens the current text contains.
				return System.Threading.Tasks.Task.FromResult(GetDependenciesFromTokens(customLogText));
			}

			return System.Threading.Tasks.Task.FromResult(Enumerable.Empty<ItemID>());
		}

		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			if (configuration.TryGetValue("CustomLogText", out string customLogText))
			{
				// Uses the same text as the dependency lookup above, so property names and
				// dependencies always come from one source.
				return GetPropertyNamesFromTokens(customLogText);
			}

			// A missing key gives an empty array, so callers can enumerate without a null check.
			return new string[0];
		}
	}

	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		public override System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();

			// The found or not-found result is ignored; only the content of the text decides
			// whether the warning is added.
			args.Configuration.TryGetValue("CustomLogText", out string customLogText);
			// Missing or whitespace text only warns, so an empty log entry can still be saved.
			if (String.IsNullOrWhiteSpace(customLogText))
			{
				// The issue is tied to the "CustomLogText" key, so it points at that field.
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_NO_LOG_TEXT_WAS_CONFIGURED"),
					Meldanix.Common.Core.Repository.ValidationIssueSeverity.Warning, "CustomLogText");
			}
			// The work is synchronous and the cancellation token is not consulted; the result
			// comes back in an already completed task.
			return System.Threading.Tasks.Task.FromResult(result);
		}
	}

	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		/// <summary>
		/// Exactly one row is yielded, labelled with the localised log text caption.
		/// </summary>
		public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
		{
			args.Configuration.TryGetValue("CustomLogText", out string customLogText);
			// A missing log text is passed on as null here, unlike the trace message report, which
			// substitutes an empty string.
			yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_LOG_TEXT"), customLogText);
		}
	}
}
