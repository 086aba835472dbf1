/*
 * Defines the keyword-based queue date action as a task type and supplies its configuration,
 * validation, dependency and report services. Each getter builds a new service on the shared
 * Module. The configuration and report services also take this instance as their task type
 * service, while the validation and dependency services need only the module.
 */
using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsKeyword;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateSameAsKeyword
{
	/// <summary>
	/// Accepts Item and Document content types through two separate attributes.
	/// </summary>
	[TaskTypeKeywordCategory]
	[SupportsWorkItemContentType(WorkItemType.Item)]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	[TaskTypeOwner(TaskTypeOwner.Meldanix)]
	internal class Service : ServiceBase
	{
		#region Static Fields

		/// <summary>
		/// Derived once from the enum value and handed to the base constructor as the task type's
		/// identity.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(
			ActionType.SetEntryToQueueDateSameAsKeyword);

		#endregion /Static Fields

		#region Constructors

		/// <summary>
		/// The localized name is fetched when each Service is constructed.
		/// </summary>
		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_SET_ENTRY_TO_QUEUE_SAME_AS_KEYWORD"), TaskType.Action)
		{ }

		#endregion /Constructors

		#region Public Properties

		/// <summary>
		/// Help topic 1088.
		/// </summary>
		public override long HelpTopicID { get { return 1088; } }

		#endregion /Public Properties

		#region Protected Methods

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		/// <summary>
		/// Overridden here, unlike in the autofill action, because this action can take its keyword
		/// type from a property.
		/// </summary>
		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}
		#endregion /Protected Methods
	}
}
