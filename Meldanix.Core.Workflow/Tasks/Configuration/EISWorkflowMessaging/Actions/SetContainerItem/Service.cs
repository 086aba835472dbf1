/*
 * Registers the set-container-item action as an EIS-owned action for message work items. It hands
 * out the configuration, report, validation and license services that handle the action's
 * settings.
 */
using System;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetContainerItem
{
	[SupportsWorkItemContentType(WorkItemType.Message)]
	[EISMessagingCategory]
	[TaskTypeOwner(TaskTypeOwner.EIS)]
	internal class Service : ServiceBase
	{
		#region Fields
		/// <summary>
		/// Fixed type identifier passed to the base class as this action's ID.
		/// </summary>
		public const string ActionTypeID = "60FE9CA6-8951-461B-90ED-4599CC18DBE2";

		/// <summary>
		/// Resolved once, when the type is initialized, so the localized name reflects the culture
		/// in effect at that time.
		/// </summary>
		public static string ActionName = Strings.GetString("STR_RC_SET_ACTIVECONTAINERITEM");
		#endregion

		#region Constructors
		public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
		{
		}
		#endregion

		#region Properties
		public override long HelpTopicID
		{
			get
			{
				return 10103;
			}
		}
		#endregion

		#region Overridden Methods
		/// <summary>
		/// Each call builds a new service bound to this module and action; none of them are cached
		/// here.
		/// </summary>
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
		protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
		{
			return new LicenseService(Module);
		}
		#endregion
	}
}
