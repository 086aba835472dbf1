/*
 * Registers the create-eForm-child-work-items action for document work items, with AvailableIn set
 * to TempQueue and with configuration, report and validation services.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateEFormChildWorkItems
{
	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType(global::Meldanix.Workflow.WorkItemType.Document)]
	[TaskTypeOwner(TaskTypeOwner.Workflow)]
	internal class Service : ServiceBase
	{
		public const string ActionTypeID = "303E5F8A-9FFE-493e-A342-FA5CC578AABF";
		/// <summary>
		/// Resolved once when the type loads, so the localized name stays fixed afterwards.
		/// </summary>
		public static readonly string ActionName = Strings.GetString("STR_WFACTION_CREATEEFORMCHILDWORKITEMS");

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, ActionName, TaskType.Action)
		{

		}

		public override TaskTypeAvailableIn AvailableIn => TaskTypeAvailableIn.TempQueue;

		public override long HelpTopicID => 1145;

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}
	}
}
