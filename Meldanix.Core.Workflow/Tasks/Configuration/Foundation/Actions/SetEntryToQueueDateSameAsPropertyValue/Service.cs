/*
 * Defines the property-based queue date action as a task type in the property category and
 * supplies its four services. Each getter builds a new service over the shared Module, and the
 * configuration and report services also get this instance as their task type service. The
 * validation rule and the dependency service both skip a blank or missing property name, so an
 * action that fails validation also reports no dependency.
 */
using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsPropertyValue;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateSameAsPropertyValue
{
	/// <summary>
	/// Accepts every work item content type, unlike the keyword-based queue date actions.
	/// </summary>
	[TaskTypePropertyCategory]
	[SupportsWorkItemContentType(WorkItemType.All)]
	[TaskTypeOwner(TaskTypeOwner.Meldanix)]
	internal class Service : ServiceBase
	{
		#region Static Fields

		/// <summary>
		/// Computed once from the enum value and passed to the base constructor.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(
			ActionType.SetEntryToQueueDateSameAsPropertyValue);

		#endregion /Static Fields

		#region Constructors

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_PROP_SET_QUEUE_DATE_SAME_AS_PROPERTY_VALUE"), TaskType.Action)
		{ }

		#endregion /Constructors

		#region Public Properties

		/// <summary>
		/// Help topic 1089.
		/// </summary>
		public override long HelpTopicID { get { return 1089; } }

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
		/// A new DependencyService is built on each call, and it yields at most one name.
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
