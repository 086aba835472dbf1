/*
 * Registers the apply-XPaths action as a task type and hands out its services. The base
 * constructor receives the fixed action type ID, the localized name and the action kind. Each Get
 * override creates a new service bound to Module. The configuration and report services also
 * receive this instance as their task type service.
 */
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using System.Text;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyXPath
{
	[SupportsWorkItemContentType(WorkItemType.INDEXING)]
	[EISMessagingCategory]
	[TaskTypeOwner(TaskTypeOwner.CoreModule)]

	internal class Service : ServiceBase
	{
		/// <summary>
		/// Passed to the base constructor as this task type's identity.
		/// </summary>
		public const string ActionTypeID = "46091DAE-4E8D-4412-AD73-1AE14BA84A98";
		/// <summary>
		/// Looked up once when the type is initialized, so it keeps the localization active at that
		/// moment.
		/// </summary>
		public static string ActionName = Strings.GetString("STR_WF_APPLY_XPATHS_TO_MSGITEM");

		public Service(ConfigurationModule module)
			: base(
				  module,
				  ActionTypeID,
				  ActionName,
				  TaskType.Action)
		{
		}

		public override long HelpTopicID => 10097;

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

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeLicenseService GetLicenseService()
		{
			return new LicenseService(Module);
		}

		protected override ITaskTypeImportExportService GetImportExportService()
		{
			return new ImportExportService(Module);
		}
	}
}
