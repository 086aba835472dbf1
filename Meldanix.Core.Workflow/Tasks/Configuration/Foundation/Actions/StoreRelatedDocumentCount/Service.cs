/*
 * Registers the action that stores a related-document count in a keyword, and hands out the
 * services that configure, validate and report on it. The constructor passes the type ID, a
 * localized display name and TaskType.Action to the base class. The overrides then supply the help
 * topic, the related-configuration info and factories for the configuration, validation and report
 * services. Each factory builds a new instance from the shared Module.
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


namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StoreRelatedDocumentCount
{
	/// <summary>
	/// Keyword-category action for documents only; related configuration is ignored for its content
	/// types.
	/// </summary>
	[TaskTypeKeywordCategory]
	[SupportsWorkItemContentType(WorkItemType.DOCUMENT)]
	[TaskTypeOwner(TaskTypeOwner.FOUNDATION)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Derived from the action-type enum member through WorkflowUtils, and computed once per
		/// type because it is static readonly.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.KEY_STORE_RELATED_DOCUMENT_COUNT);

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_STORE_RELATED_DOCUMENT_COUNT_IN_KEYWORD"), TaskType.Action)
		{
		}

		public override long HelpTopicID
		{
			get { return 1103; }
		}

		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
		{
			get
			{
				return TaskTypeRelatedConfigurationInfo.Create(
					TaskTypeRelatedConfigurationInfoMode.Ignore, this.SupportedWorkItemContentTypes);
			}
		}

		/// <summary>
		/// The configuration service is given this service so it can refer back to the task type.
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
	}
}
