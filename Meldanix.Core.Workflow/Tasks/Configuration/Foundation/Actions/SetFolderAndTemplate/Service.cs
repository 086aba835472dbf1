/*
 * Defines the set-folder-and-template action type. It registers the action's ID, its localized
 * name and its Action task type with the base class, along with a fixed help topic and
 * availability in workflows only. It also creates the configuration, validation and report
 * services, passing each one the module, plus itself for the two that need the task type service.
 * The class attributes declare both suspended task types, and ValidationService picks one of them
 * for each configuration.
 */
using System;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetFolderAndTemplate;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetFolderAndTemplate
{
	/// <summary>
	/// Both suspended task types are declared because GetSuspendedTaskTypesImplAsync returns either
	/// one depending on the suppress-refresh setting.
	/// </summary>
	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType(WorkItemType.Item)]
	[SuspendedTaskType(SuspendedTaskType.NamesFolder)]
	[SuspendedTaskType(SuspendedTaskType.FolderAndTemplateConfirmation)]
	[TaskTypeOwner(TaskTypeOwner.Meldanix)]
	internal class Service : ServiceBase
	{
		#region Static Fields

		/// <summary>
		/// Computed once per process from the SetFolderAndTemplate action type and shared with the
		/// base constructor.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(
			ActionType.SetFolderAndTemplate);

		#endregion /Static Fields

		#region Constructors

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_SET_FOLDER_AND_TEMPLATE"), TaskType.Action)
		{ }

		#endregion /Constructors

		#region Public Properties

		public override long HelpTopicID { get { return 1090; } }
		public override TaskTypeAvailableIn AvailableIn => TaskTypeAvailableIn.Workflow;

		#endregion /Public Properties

		#region Protected Methods

		/// <summary>
		/// A new service instance is created on each call; the report service below also receives
		/// this object as its task type service.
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
