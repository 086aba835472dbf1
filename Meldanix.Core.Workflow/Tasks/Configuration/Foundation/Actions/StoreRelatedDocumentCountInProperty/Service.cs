/*
 * Registers the action that stores a related-document count in a property, and supplies its
 * configuration, validation, dependency and report services. The static ActionTypeID is looked up
 * once from the action-type enum. It is passed to the base constructor with the localized name and
 * TaskType.Action. Unlike the keyword variant, this service also supplies a dependency service,
 * which reports the same destination property that the validation service checks. Each
 * Get...Service call builds a new instance from the shared Module.
 */
using Meldanix.Common.Core;
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.StoreRelatedDocumentCountInProperty;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StoreRelatedDocumentCountInProperty
{
	/// <summary>
	/// Property-category action for documents, web content and static files.
	/// </summary>
	[TaskTypePropertyCategory]
	[SupportsWorkItemContentType(WorkItemType.DOCUMENT)]
	[SupportsWorkItemContentType(WorkItemType.WEB_CONTENT)]
	[SupportsWorkItemContentType(WorkItemType.STATIC_FILE)]
	[TaskTypeOwner(TaskTypeOwner.FOUNDATION)]
	internal class Service : ServiceBase
	{
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.PROP_STORE_RELATED_DOCUMENT_COUNT_IN_PROPERTY);

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_PROP_STORE_REL_DOC_COUNT_IN_PROP"), TaskType.Action)
		{
		}

		public override long HelpTopicID
		{
			get { return 1104; }
		}

		/// <summary>
		/// Related configuration is ignored for all supported content types.
		/// </summary>
		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
		{
			get
			{
				return TaskTypeRelatedConfigurationInfo.Create(
					TaskTypeRelatedConfigurationInfoMode.Ignore, this.SupportedWorkItemContentTypes);
			}
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		/// <summary>
		/// The dependency and validation services both read
		/// TaskConfiguration.DestProperty_FieldName, so a change to that field affects both.
		/// </summary>
		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}
	}
}
