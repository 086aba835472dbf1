/*
 * Registers the send-notification workflow action: its type ID, localized display name and help
 * topic. It also supplies the services that configure, validate, report on and list dependencies
 * of its settings. Each Get...Service call builds a new service instance bound to the same module.
 * The configuration and report services also receive this type as their ITaskTypeService.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using ClientStrings = Meldanix.Localization.Strings;
using Meldanix.Common.Core;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SendNotification {
	[TaskTypeSystemCategory, SupportsWorkItemContentType( WorkItemType.All ), TaskTypeOwner (TaskTypeOwner.MeldanixCore)]
	internal class Service : ServiceBase {
		/// <summary>
		/// Computed once when the type is first used and passed to the base constructor, so every
		/// instance shares the same action type ID.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID (ActionType.SendNotification);
		
		public Service (ConfigurationModule module) : base (module, ActionTypeID, ClientStrings.GetString ("STR_RC_WFACTION_NOTIFY_SEND"), TaskType.Action) { 
		}

		public override long HelpTopicID {
			get { return (long)HelpTopicIDs.Action_SendNotification; }
		}

		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo {
			get { return TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.IncludeWorkItemTypes, SupportedWorkItemContentTypes); }
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService () {
			return new ConfigurationService (Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService () {
			return new ValidationService(Module);
		}
		/// <summary>
		/// The iterator runs again on each enumeration and always produces the same three
		/// evaluate-action IDs, in this order.
		/// </summary>
		protected override IEnumerable<Guid> GetRelatedTaskTypes () {
			yield return WorkflowUtils.GetActionTypeID (ActionType.EvaluateBatch);
			yield return WorkflowUtils.GetActionTypeID (ActionType.EvaluateDocument);
			yield return WorkflowUtils.GetActionTypeID (ActionType.EvaluatePropertyValue);
		}

		protected override ITaskTypeDependencyService GetDependencyService () {
			return new DependencyService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService () {
			return new ConfigurationReportService (Module, this);
		}
	}
}
