/*
 * Defines the autofill-based queue date action as a task type and supplies its configuration,
 * validation and report services. Each getter constructs a fresh service on the shared Module.
 * Only the configuration and report services also receive this instance as their task type
 * service.
 */
using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateEqualToAutoFillValue;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateEqualToAutoFillValue
{
	/// <summary>
	/// Accepts only the Item content type.
	/// </summary>
	[TaskTypeKeywordCategory]
	[SupportsWorkItemContentType(WorkItemType.Item)]
	[TaskTypeOwner(TaskTypeOwner.Meldanix)]
	internal class Service : ServiceBase
	{
		#region Static Fields

		/// <summary>
		/// Computed once from the enum value and passed to the base constructor as this task type's
		/// identity.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(
			ActionType.SetEntryToQueueDateEqualToAutoFillValue);

		#endregion /Static Fields

		#region Constructors

		/// <summary>
		/// The display name is localized through Strings each time a Service is constructed.
		/// </summary>
		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEYSET_SET_ENTRYDATE_EQUAL_TO_AUTOFILL_VALUE"), TaskType.Action)
		{ }

		#endregion /Constructors

		#region Public Properties

		/// <summary>
		/// Help topic 1087.
		/// </summary>
		public override long HelpTopicID { get { return 1087; } }

		#endregion /Public Properties

		#region Protected Methods

		/// <summary>
		/// Returns a new instance on every call rather than caching one.
		/// </summary>
		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		#endregion /Protected Methods
	}
}
